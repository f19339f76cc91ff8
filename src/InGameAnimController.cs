/*
 * Queues floating console texts and hands out treasure popups. playTextAnim pushes text and colour
 * onto a stack, and ignores calls while the game is paused. Each customUpdate pops one entry and
 * gives it to the first label that is not playing. Awake sets updateNumberPerSecond to 3 for the
 * base class. The mineral, gem and treasure methods each claim the first inactive
 * FoundTreasureScript; when all slots are busy, nothing is shown.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Pairs a text with its colour so both travel together through the untyped stack.
/// </summary>
public class TextWithColorObject : Object{
	public string textToShow = "";
	public Color textColor = Color.white;
	
	public TextWithColorObject(string text, Color color){
		textToShow = text;
		textColor = color;
	}
}

public class InGameAnimControllerScript : TORVOROCustomRealTimeRefreshScript {
	public TextGameScript[] labelConsoleAnim;
	public FoundTreasureScript[] treasureAnim;
	
	/// <summary>
	/// A Stack is last in, first out, so the most recently queued text is shown first.
	/// </summary>
	private Stack textToShow = new Stack();

	private void Awake() {
		updateNumberPerSecond = 3;
		reset();
	}

	public void reset(){
		stopAnimations();
		stopLabels();
	}

	public override void customUpdate(){
		if(textToShow.Count <= 0)
			return;

		// If every label is busy, the popped entry is dropped rather than pushed back.
		playTextAnimFromStack((TextWithColorObject)textToShow.Pop());
	}

	private void stopLabels(){
		for(int i = 0; i < labelConsoleAnim.Length; i ++){
			labelConsoleAnim[i].stopAnimation();
		}
	}

	private void playTextAnimFromStack(TextWithColorObject objectData){
		for(int i = 0; i < labelConsoleAnim.Length; i ++){
			if(!labelConsoleAnim[i].isPlaying()){
				labelConsoleAnim[i].playAnimation(objectData.textToShow, objectData.textColor);
				return;
			}
		}
	}

	public void playTextAnim(string text, Color color){
		// A time scale below 0.1, such as 0 while paused, discards the text instead of queuing it.
		if(Time.timeScale < 0.1f){
			return;
		}
		textToShow.Push(new TextWithColorObject(text, color));
	}

	public void clearAll(){
		// Replacing the stack drops pending texts but leaves labels that are already playing
		// untouched.
		textToShow = new Stack();
	}

	private void stopAnimations(){
		for(int i = 0; i < treasureAnim.Length; i ++){
			treasureAnim[i].stopAnimations();
			treasureAnim[i].gameObject.SetActive(false);
		}
	}

	public void playMineralAnim(long mineralID){
		for(int i = 0; i < treasureAnim.Length; i ++){
			// A slot is free when its object is inactive, which is how FoundTreasureScript leaves
			// it after stopping.
			if(!treasureAnim[i].isActiveAndEnabled){
				// The id is truncated to a byte before being cast to MineralType.
				treasureAnim[i].playAnimationMineral((MineralType)(byte)mineralID, TORVOROLoc.Get("console_found_mineral"));
				return;
			}
		}
	}

	public void playGemsAnim(GameIds gemID){
		for(int i = 0; i < treasureAnim.Length; i ++){
			if(!treasureAnim[i].isActiveAndEnabled){
				if(gemID == GameIds.Ico_Diamonds || gemID == (GameIds)MineralType.Mineral_Special_Treasure_1){
					treasureAnim[i].playAnimationSpecial(MineralType.Mineral_Special_Treasure_1, TORVOROLoc.Get("console_found_gems"));
				} else if(gemID == GameIds.Ico_Wood || gemID == (GameIds)MineralType.Mineral_Special_Treasure_3){
					treasureAnim[i].playAnimationSpecial(MineralType.Mineral_Special_Treasure_3, TORVOROLoc.Get("console_found_wood"));
				} else if(gemID == GameIds.Ico_Pills || gemID == (GameIds)MineralType.Mineral_Special_Treasure_2){
					treasureAnim[i].playAnimationSpecial(MineralType.Mineral_Special_Treasure_2, TORVOROLoc.Get("console_found_pills"));
				}
				// A gem id other than diamonds, wood or pills plays nothing but still returns
				// after the first free slot.
				return;
			}
		}
	}

	public void playTreasureAnim(MineralType treasureType){
		for(int i = 0; i < treasureAnim.Length; i ++){
			if(!treasureAnim[i].isActiveAndEnabled){
				treasureAnim[i].playAnimationTreasure(treasureType, TORVOROLoc.Get("console_found_treasure"));
				return;
			}
		}
	}
}
