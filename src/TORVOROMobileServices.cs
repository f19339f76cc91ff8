/*
 * Connects the game's service layer to the UM game-service and in-app purchase managers. It
 * handles player sign-in, achievements, leaderboards, score submission, buying, restoring and
 * price lookup. Purchase and restore results arrive through event handlers that addDelegates
 * registers once, from OnEnable. onPurchaseItem keeps the caller's callback in delFinishBuying
 * until the purchase-finished handler reports to it and clears it. submitScoreFor keeps its
 * callback in scoreSendingDelegate until ActionScoreSubmitted fires. The online save and load
 * hooks are empty defaults for subclasses to override.
 */
using UnityEngine;
using SA.Common.Pattern;
using UnityEngine.Advertisements;
using System;

public abstract class TORVOROMobileServices : TORVOROBaseAbstract
{
    /// <summary>
    /// Holds the callback for the purchase in progress, and only one at a time, so a second
    /// onPurchaseItem replaces the first. Every path that reports to it sets it back to null
    /// afterwards.
    /// </summary>
    protected DelegateOnFinishBuying delFinishBuying;

    public DelegateLoadAction delLoadAction = null;
    public DelegateSaveAction delSaveAction = null;

    /// <summary>
    /// Holds the caller's callback for the score submission in flight. HandleActionScoreSubmitted
    /// calls it with true on success and with null otherwise.
    /// </summary>
    private DelegateOnFinishAction scoreSendingDelegate;
    /// <summary>
    /// Stops addDelegates from stacking duplicate handlers when the object is enabled again. The
    /// handlers are lambdas, so they cannot be unsubscribed with -= later.
    /// </summary>
    private bool delegatesWasAdded = false;

	/// <summary>
	/// The callback runs only if one is set, so no listener means no call.
	/// </summary>
	protected void callLoadDelegate (bool state) {
		if (delLoadAction != null) {
			delLoadAction(state);
		}
	}

	protected void callSaveDelegate (bool state) {
		if (delSaveAction != null) {
			delSaveAction(state);
		}
	}

	public virtual void loadOnlineGameState()
    {
        
    }

    public virtual void saveOnlineGameState()
    {
        
    }

	/// <summary>
	/// By default there is no online save and this returns null.
	/// </summary>
	protected virtual byte[] getOnlineSave()
    {
        return null;
    }

	/// <summary>
	/// By default this reports that the save was not applied.
	/// </summary>
	protected virtual bool setOnlineSave(byte[] jsonSave)
    {
        return false;
    }

    void OnEnable()
    {
        addDelegates();
    }

    void OnDisable()
    {
        removeDelegates();
    }

	private void addDelegates ()
    {
        if (delegatesWasAdded) {
            return;
        }

        UM_InAppPurchaseManager.Client.OnPurchaseFinished += (UM_PurchaseResult obj) =>
        {
            try
            {
                // Stops the loading indicator that onPurchaseItem started, whatever the result.
                if (TORVORO.instance() != null) {
                    TORVORO.instance().stopLoadingIAP();
                }

                if (obj.isSuccess)
                {
                    TORVOROBaseAbstract.d("Product " + obj.product.id + " purchase Success");
                    TORVOROAnalyticsUtils.onGameEvent("Purchased: " + obj.product.id, string.Empty);
                    // The product is granted before the caller is told of success.
                    onPurchased(obj.product.id, true);
                    
                    if (delFinishBuying != null) {
                        delFinishBuying(true);
                    }
                }
                else
                {
                    if (delFinishBuying != null) {
                        delFinishBuying(false);
                    }

                    // For response codes -1005 and 1 the caller has already been told of failure;
                    // only the error log is skipped.
                    if (obj.ResponceCode == -1005 || obj.ResponceCode == 1) {
						return;
					}

                    TORVOROBaseAbstract.e("Product " + obj.product.id + " purchase Failed");
                }
            }
            catch
            {
                // If an exception is thrown, failure is still reported so the caller is not left
                // waiting.
                if (delFinishBuying != null) {
                    delFinishBuying(false);
                }
                TORVOROBaseAbstract.e("Error in purchases - OnPurchaseFlowFinishedAction " + obj.ResponceCode);
            }
            
            // Cleared after every outcome so a later purchase event cannot call this callback
            // again.
            delFinishBuying = null;
        };

        // On restore, this handler only stops the indicator that restorePurchase started and logs
        // a failure.
        UM_InAppPurchaseManager.Client.OnRestoreFinished += (UM_BaseResult obj) =>
        {
            if (TORVORO.instance() != null) {
                TORVORO.instance().stopLoadingIAP();
            }

            if (!obj.IsSucceeded)
            {
                TORVOROBaseAbstract.e("Failed to connect");
            }
        };

        UM_InAppPurchaseManager.Client.OnServiceConnected += (UM_BillingConnectionResult obj) =>
        {
            if (obj.isSuccess)
            {
                // In release builds nothing is logged; otherwise the loaded product catalogue is
                // printed.
                if (TORVOROConst.isRelease) {
					return;
				}

                Debug.Log("Connected OnBillingConnectFinishedAction");

                foreach (UM_InAppProduct product in UM_InAppPurchaseManager.InAppProducts)
                {
                    Debug.Log("Id: " + product.id + " Title: " + product.DisplayName + " Description: " + product.Description);
                    Debug.Log("Price: " + product.LocalizedPrice + " ID: " + product.IOSId);
                }
            }
        };

        delegatesWasAdded = true;
    }

    private void removeDelegates()
    {

    }

    //AWARDS
    //NEW SERVICE MODEL

    public UM_ConnectionState getConnectionState ()
    {
        return Singleton<UM_GameServiceManager>.Instance.ConnectionSate;
    }

    public override bool isPlayerConnected ()
    {
        // Only CONNECTED counts as connected; every other state returns false.
        return Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED;
    }

	public override void initGameCenter ()
	{
        // Removing before adding leaves exactly one subscription each, however often this is
        // called.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;

        // Game services connect first, then billing, then addIAPS runs.
        Singleton<UM_GameServiceManager>.Instance.Connect();

        UM_InAppPurchaseManager.Client.Connect();
        addIAPS();
    }

    private void OnPlayerConnected()
    {
        // Both handlers unsubscribe on the first event, so a later reconnect needs initGameCenter
        // again.
        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;

        // Once this flag is set, later connections skip onConnected.
        if (TORVOROConst.wasConnectedToServices)
        {
            TORVOROBaseAbstract.d("Only one time... - OnPlayerConnected");
            return;
        }

        onConnected();

        TORVOROBaseAbstract.d("Player Connected");
        TORVOROConst.wasConnectedToServices = true;
    }

    private void OnPlayerDisconnected()
    {
        TORVOROBaseAbstract.d("Player Disconnected");

        UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
    }

	public override void showAchievements ()
    {
        if (!TORVOROConst.isInternetConnection) {
            TORVORO.instance().showNoInternetDialog();
            return;
        }

        if (!isPlayerConnected())
        {
            // The UI is requested right after starting a connection, without waiting for
            // OnPlayerConnected.
            initGameCenter();
        }

        if (Singleton<UM_GameServiceManager>.Instance != null) {
            Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
        }
	}

	public override void unloadAchievementsFor (string achievementID)
    {
        if (!TORVOROConst.isInternetConnection || !isPlayerConnected() || Singleton<UM_GameServiceManager>.Instance == null) {
            return;
        }

        float percent = Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress(achievementID);
        // Any progress above zero is taken as already unlocked, so the unlock is sent only when
        // progress is 0.
        if (percent > 0)
        {
            TORVOROBaseAbstract.d("Achievement is already unlocked - " + achievementID + " progress: " + percent);
            return;
        }

        Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(achievementID);
    }

	public override void showLeaderboards()
    {
        if (!TORVOROConst.isInternetConnection) {
            TORVORO.instance().showNoInternetDialog();
            return;
        }

        if (!isPlayerConnected())
        {
            initGameCenter();
        }

        if (Singleton<UM_GameServiceManager>.Instance != null) {
            Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardsUI();
        }
	}

	/// <summary>
	/// Every early exit calls finishDelegate(null). Only a submission that the event confirms gives
	/// true, through HandleActionScoreSubmitted.
	/// </summary>
	public override void submitScoreFor (string leaderboard, long newScore, DelegateOnFinishAction finishDelegate)
    {
        try
        {
            scoreSendingDelegate = null;

            // For example, newScore 0 returns at once and reports null.
            if (newScore <= 0 || !TORVOROConst.isInternetConnection)
            {
                TORVOROBaseAbstract.d("No internet connection or score is less than 0");
                
                if (finishDelegate != null) {
                    finishDelegate(null);
                }
                return;
            }

            if (!isPlayerConnected())
            {
                TORVOROBaseAbstract.w("IT is not connected - not submiting score");

                if (finishDelegate != null) {
                    finishDelegate(null);
                }
                
                return;
            }

            UM_Score leaderboardScoreFor = getLeaderboardScoreFor(leaderboard);

            // && binds tighter than ||. A score that is not above the stored all-time score is not
            // sent: with 500 stored, 500 is rejected and 501 is submitted.
            if (leaderboardScoreFor != null && newScore <= leaderboardScoreFor.CurrencyScore || Singleton<UM_GameServiceManager>.Instance == null)
            {
                TORVOROBaseAbstract.w("Score is null or new score is less than previous - " + (newScore <= leaderboardScoreFor.CurrencyScore));

                if (finishDelegate != null) {
                    finishDelegate(null);
                }
                
                return;
            }

            UM_Leaderboard board = Singleton<UM_GameServiceManager>.Instance.GetLeaderboard(leaderboard);
            if (board != null)
            {
                // The callback is stored only once a leaderboard is found, so it is called from
                // the event handler.
                scoreSendingDelegate = finishDelegate;

                // Removing before adding guarantees a single handler per submission.
                UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
                UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
                Singleton<UM_GameServiceManager>.Instance.SubmitScore(board, newScore, 0);
            }
            else if (finishDelegate != null)
            {
                finishDelegate(null);
            }
        }
        catch {
            return;
        }
	}

	public UM_Score getLeaderboardScoreFor (string leaderboard)
    {
        if (leaderboard == null || Singleton<UM_GameServiceManager>.Instance == null) {
			return null;
		}

        UM_Leaderboard board = Singleton<UM_GameServiceManager>.Instance.GetLeaderboard(leaderboard);
        if (board == null) {
            return null;
        }

        // Reads the player's all-time score from the global collection, the same view that the
        // success log uses.
        return board.GetCurrentPlayerScore (UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL_TOP);
	}

	private void HandleActionScoreSubmitted (UM_LeaderboardResult res)
    {
        // The handler runs once: it unsubscribes before handling the result.
        UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;

        if (res != null && res.IsSucceeded)
        {
			if (!TORVOROConst.isRelease) {
                UM_Score score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL_TOP);
                TORVOROBaseAbstract.d("Score submitted, new player high score: " + score.LongScore);
            }

            // Success reports true and returns, so the null report below is skipped.
            if (scoreSendingDelegate != null) {
				scoreSendingDelegate(true);
			}

            return;
        } else {
            TORVOROBaseAbstract.e("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }

        if (scoreSendingDelegate != null) {
			scoreSendingDelegate(null);
		}
	}

	//IN-APPS
	protected override void addNewInApp (string newSKI)
    {
        
    }

	public override void restorePurchase ()
    {
        if (!TORVOROConst.isInternetConnection) {
            TORVORO.instance().showNoInternetDialog();
            return;
        }
        
		// The indicator is stopped by the OnRestoreFinished handler, or below when there is no
		// client.
		TORVORO.instance ().startLoadingIAP ();
		// The restore runs after a delay of 200 via TORVOROThread.onPostStart.
		TORVOROThread.onPostStart (this, 200, () =>
        {
            if (UM_InAppPurchaseManager.Client != null)
            {
                UM_InAppPurchaseManager.Client.RestorePurchases();
            } 
            else
            {
                TORVORO.instance ().stopLoadingIAP ();
            }
        });
	}

	public override bool isProductBought (string fullVersionId)
    {		
		if (UM_InAppPurchaseManager.Client != null)
        {
			UM_InAppPurchaseManager.Client.IsProductPurchased (fullVersionId);
		}

		return false;
	}

	public override void onPurchaseItem (string ski, DelegateOnFinishBuying fDel)
    {
        // Stored before any check so that every exit path reports through the same field.
        delFinishBuying = fDel;

		try {
			if (!TORVOROConst.isInternetConnection) {
				TORVORO.instance ().showNoInternetDialog ();
				if (delFinishBuying != null) {
					delFinishBuying (false);
				}
                delFinishBuying = null;
				return;
			}
			
			TORVOROBaseAbstract.d ("Buying: " + ski);

			// A product that is already owned is granted again through onPurchased and reported as
			// success, without starting the billing flow.
			if (UM_InAppPurchaseManager.Client.IsProductPurchased (ski)) {
				onPurchased (ski, true);
				if (delFinishBuying != null) {
					delFinishBuying (true);
				}

                delFinishBuying = null;
				return;
			}

			TORVORO.instance ().startLoadingIAP ();

		    // The purchase starts after a delay of 100. Its result arrives in the
		    // OnPurchaseFinished handler registered by addDelegates.
		    TORVOROThread.onPostStart (this, 100, () =>
		    {
	                UM_InAppPurchaseManager.Client.Purchase (ski);
		    });
		} catch(Exception e) {
			Debug.LogException (e);
			if (delFinishBuying != null) {
				delFinishBuying (false);
			}
            delFinishBuying = null;
		}
	}

	public override string getProductPriceFor (string ski)
    {
		try
        {
            // Looks up the plain id first, then the Android id. It returns "UNKNOWN" if neither
            // matches or the lookup throws.
            UM_InAppProduct prod = UM_InAppPurchaseManager.GetProductById(ski);

            if (prod != null)
            {
                TORVOROBaseAbstract.d("PRODUCT PRICE: " + ski + " - " + prod.LocalizedPrice);

                return prod.LocalizedPrice;
            }
            
			prod = UM_InAppPurchaseManager.GetProductByAndroidId(ski);
			if (prod != null)
            {
                TORVOROBaseAbstract.d("PRODUCT PRICE: " + ski + " - " + prod.LocalizedPrice);

                return prod.LocalizedPrice;
			}
		}
		catch {
		
		}

		return "UNKNOWN";
	}

	public override string getUsername ()
    {
		try
        {
            UM_Player player = Singleton<UM_GameServiceManager>.Instance.Player;

			// A missing player or an empty name falls through to the placeholder name, as an
			// exception does.
			if (player != null && player.Name != null && player.Name.Length > 0) {
				return player.Name;
			}
		} catch
        {
			return "AWESOME PLAYER";
		}

		return "AWESOME PLAYER";
	}
}
