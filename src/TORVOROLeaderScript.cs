/*
 * Shows the nearest leaderboard score the player has yet to beat, or the player's own score when
 * none is ahead. initLeaderScript stores the list and the player's score. autoNearestLeaderSearch
 * then searches only when the score has reached the shown target. The search runs as a
 * TORVOROThread job over the list from the end backward, and its completion callback shows the
 * found rival or the player's row. isSearching keeps a second search from starting while one runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SA.Common.Pattern;

public class TORVOROLeaderScript : MonoBehaviour {
	public UILabel tvText;
	public UILabel tvUsername;
	public UI2DSprite playerIco;

	public Sprite defaultIco;
	
	/// <summary>
	/// Score currently shown: the rival's score after a find, or the player's own when no rival is
	/// ahead.
	/// </summary>
	private ulong distanceToBeat;
	private List<UM_Score> leaders;

	private bool isSearching = false;

	public void initLeaderScript(List<UM_Score> newLeaders, ulong userNewHighscore) {
		leaders = newLeaders;
		distanceToBeat = userNewHighscore;
		// Cleared so this search starts even if a previous one is still marked as running.
		isSearching = false;
		autoNearestLeaderSearch(distanceToBeat);
	}

	/** test current highscore and if the distance is shorter than current position from next leader, get new one
	 **/
	public void autoNearestLeaderSearch(ulong userActiveScore) {

		// Searches only once the score has reached the current target: with target 500, a score of
		// 480 returns here and a score of 500 searches.
		if (distanceToBeat > userActiveScore) {
			return;
		}

		distanceToBeat = userActiveScore;
		findNextBetterScoreThan(distanceToBeat);
	}

	/// <summary>
	/// Margin a rival must lead by: with score 500 and margin 20, only a LongScore above 520
	/// counts.
	/// </summary>
	public long minDistanceBetweenUsers = 20;

	protected virtual void foundNewUserBetterThanYou(UM_Score user){}


	private bool isUserHighscore = false;
	private void showUserHighscore() {
		// Keeps the user's own row from being redrawn on every search, only its score follows;
		// cleared again when a rival is shown.
		if (isUserHighscore) {
			if (tvText != null) {
				tvText.text = string.Empty+distanceToBeat;
			}
			return;
		}
		isUserHighscore = true;
		if (distanceToBeat < 0) {
			distanceToBeat = 0;
		}
		showUserPicture();
	}
	
	private bool findNextBetterScoreThan(ulong minBetterScore) {

		if (isSearching) {
			return false;
		}
		
		if (leaders == null) {
			showUserHighscore();
			isSearching = false;
			return false;
		}

		isSearching = true;
		UM_Score userToShow = null;

		TORVOROThread.onStart (TORVORO.instance(), () => {

			// Takes the first entry, counting from the last, that has a player and beats
			// minBetterScore plus the margin; entries without a player are skipped.
			for (int i = leaders.Count-1; i >= 0; i--) {
				userToShow = leaders[i];
				
				if (userToShow == null || userToShow.Player == null) {
					continue;
				}

				if (userToShow.LongScore > (long)minBetterScore+minDistanceBetweenUsers) {
					// Overwritten with the rival's own score when showOtherUserPicture runs.
					distanceToBeat = minBetterScore + (ulong)minDistanceBetweenUsers;
					return;
				}
			}
			// When no entry qualifies, userToShow is left null, which makes the completion
			// callback show the player's own row.
			userToShow = null;

		}, () => {

			if (userToShow != null) {
				showOtherUserPicture(userToShow, true);
			} else {
				showUserHighscore();
			}
			// Cleared only in the completion callback, so a new search can start once this result
			// is shown.
			isSearching = false;

		});
		return true;
	}
	

	private void showOtherUserPicture(UM_Score user, bool autoLoadPhoto) {

		try {

			if (tvUsername != null) {
				if (user.Player != null) {
					tvUsername.text = user.Player.Name;
				} else {
					tvUsername.text = string.Empty;
				}
			}


			distanceToBeat = (ulong)user.LongScore;
			
			if (tvText != null) {
				tvText.text = string.Empty+distanceToBeat;
			}
			isUserHighscore = false;

			foundNewUserBetterThanYou(user);

			// Without a photo on the score entry, the default icon is set and the game service's
			// player record is tried for a photo instead.
			if (user.Player.SmallPhoto == null) {
				playerIco.sprite2D = defaultIco;
				var ourPlayer = UM_GameServiceManager.Instance.GetPlayer(user.Player.PlayerId);
				if (ourPlayer != null && ourPlayer.SmallPhoto != null) {
					playerIco.sprite2D = Sprite.Create(ourPlayer.SmallPhoto, new Rect(0, 0, ourPlayer.SmallPhoto.width, ourPlayer.SmallPhoto.height), new Vector2(0.5f, 0.5f));
				}
			} else {
				playerIco.sprite2D = Sprite.Create(user.Player.SmallPhoto, new Rect(0, 0, user.Player.SmallPhoto.width, user.Player.SmallPhoto.height), new Vector2(0.5f, 0.5f));
			}
		} catch (Exception ex) {

		}
	}

	private void SmallPhotoLoaded (Texture2D photo) {

		if (photo != null) {
			playerIco.sprite2D = Sprite.Create(photo, new Rect(0, 0, photo.width, photo.height), new Vector2(0.5f, 0.5f));

		} else {
			playerIco.sprite2D = defaultIco;
		}
	}

	private void showUserPicture() {

		if (tvUsername != null) {
			tvUsername.text = string.Empty+TORVORO.instance().getUsername();
		}

		if (tvText != null) {
			tvText.text = string.Empty+distanceToBeat;
		}

		try {

			// Username and score are already written, so they show even when no icon or photo is
			// available.
			if (playerIco == null) {
				return;
			}

			if (UM_GameServiceManager.Instance == null || UM_GameServiceManager.Instance.Player == null) {
				TORVOROBaseAbstract.e("Player not connected...");
				return;
			}

			if (UM_GameServiceManager.Instance.Player.SmallPhoto == null) {
				TORVOROBaseAbstract.e("Photo doesn't exist...");
				return;
			}

			playerIco.sprite2D = Sprite.Create(UM_GameServiceManager.Instance.Player.SmallPhoto, new Rect(0, 0, UM_GameServiceManager.Instance.Player.SmallPhoto.width, UM_GameServiceManager.Instance.Player.SmallPhoto.height), new Vector2(0.5f, 0.5f));
		} catch (Exception ex) {

		}
	}
}
