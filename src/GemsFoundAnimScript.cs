/*
 * Plays the flying-resource effect for diamonds, pills, coins or wood. It picks the sprite and an
 * index from 0 to 3, tweens the sprite toward the matching target transform, and plays the shared
 * mineral animation together with the matching end animation. Any other id stops everything and
 * logs an error. endElemetAnimation and toGemAnimPos therefore need at least four entries, in that
 * order.
 */
using UnityEngine;

public class GemsFoundAnimScript : MonoBehaviour {
	
	public Animation[] endElemetAnimation;
	public Transform[] toGemAnimPos;
	private int idForAnim = 0;
	public TweenPosition gemPositionAnim;
	public Animation mineralAnimation;
	public UI2DSprite animaterSprite;
	private float offsetY = 345f;
	
	public void playAnimation(GameIds idGame){
		idForAnim = 0;
		// The special treasure cells 1, 2 and 3 are handled the same way as diamonds, pills and wood.
		if(idGame == GameIds.Ico_Diamonds || idGame == (GameIds)MineralType.Mineral_Special_Treasure_1){
			animaterSprite.sprite2D = GlobalSprites.factory().getDiamond();
			idForAnim = 0;
		} else if(idGame == GameIds.Ico_Pills || idGame == (GameIds)MineralType.Mineral_Special_Treasure_2){
			animaterSprite.sprite2D = GlobalSprites.factory().getPills();
			idForAnim = 1;
		} else if(idGame == GameIds.Ico_Coins){
			animaterSprite.sprite2D = GlobalSprites.factory().getMoney();
			idForAnim = 2;
		}  else if(idGame == GameIds.Ico_Wood || idGame == (GameIds)MineralType.Mineral_Special_Treasure_3){
			animaterSprite.sprite2D = GlobalSprites.factory().getWood();
			idForAnim = 3;
		} else {
			stopAnimations();
			TORVOROBaseAbstract.e("Wrong gameId for gems animation: " + idGame);
			return;
		}
		
		gameObject.SetActive(true);
		// The tween target is offset from the target transform: a target at (100, -200) gives
		// (120, 145).
		gemPositionAnim.to = new Vector3(toGemAnimPos[idForAnim].localPosition.x + 20, toGemAnimPos[idForAnim].localPosition.y + offsetY, 0);
		gemPositionAnim.enabled = true;
		mineralAnimation.wrapMode = WrapMode.Once;
		mineralAnimation.enabled = true;
		// Resetting before PlayForward restarts the tween from its start even if a previous run
		// was cut off.
		gemPositionAnim.ResetToBeginning();
		gemPositionAnim.PlayForward();
		mineralAnimation.Play();
		endElemetAnimation[idForAnim].Play();
	}

	public void stopAnimations(){
		// Every end animation is stopped, not only the last one played.
		for(int i = 0 ; i < endElemetAnimation.Length; i ++){
			endElemetAnimation[i].Stop();
		}
		mineralAnimation.Stop();
		gemPositionAnim.ResetToBeginning();
		mineralAnimation.enabled = false;
		gemPositionAnim.enabled = false;
		gameObject.SetActive(false);
	}
}
