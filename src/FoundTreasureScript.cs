/*
 * One popup slot that sets a sprite and a caption for a found treasure, mineral or special item,
 * then activates itself and plays its Animation; stopAnimations stops it and deactivates the
 * object. InGameAnimControllerScript treats an inactive slot as free.
 */
using UnityEngine;

public class FoundTreasureScript : MonoBehaviour {
	public UILabel lText;
	public UI2DSprite treasureSprite;
	private Animation treasureAnimation;

	public void playAnimationTreasure(MineralType treasureType, string textToShow) {
		// The treasure index is the offset from Mineral_Treasure_0, so Mineral_Treasure_0 maps to
		// index 0.
		treasureSprite.sprite2D = FactoryWorldEarthSprite.factory().getTreasure((byte)treasureType - (byte)MineralType.Mineral_Treasure_0);
		playAnimation (textToShow);
	}

	public void playAnimationMineral(MineralType mineralType, string textToShow) {
		treasureSprite.sprite2D = FactoryWorldEarthSprite.factory().getMineral((byte)mineralType);
		playAnimation (textToShow);
	}

	public void playAnimationSpecial(MineralType mineralType, string textToShow) {
		// Special treasures 6, 1, 2 and 3 get dedicated sprites; any other type uses getSpecial
		// with its byte value.
		if(mineralType == MineralType.Mineral_Special_Treasure_6){
			treasureSprite.sprite2D = FactoryWorldEarthSprite.factory().getPuzzle();
		} else if(mineralType == MineralType.Mineral_Special_Treasure_1){
			treasureSprite.sprite2D = FactoryWorldEarthSprite.factory().getDiamond();
		} else if(mineralType == MineralType.Mineral_Special_Treasure_2){
			treasureSprite.sprite2D = FactoryWorldEarthSprite.factory().getPills();
		} else if(mineralType == MineralType.Mineral_Special_Treasure_3){
			treasureSprite.sprite2D = FactoryWorldEarthSprite.factory().getWood();
		} else {
			treasureSprite.sprite2D = FactoryWorldEarthSprite.factory().getSpecial((byte)mineralType);
		}
		playAnimation (textToShow);
	}

	private void playAnimation(string textToShow) {
		// The Animation is cached lazily in both playAnimation and stopAnimations, since either
		// may be called first.
		if (treasureAnimation == null) {
			treasureAnimation = GetComponent<Animation>();
		}
		lText.text = textToShow;
		gameObject.SetActive(true);
		treasureAnimation.Play();
	}

	public void stopAnimations(){
		if (treasureAnimation == null) {
			treasureAnimation = GetComponent<Animation>();
		}
		treasureAnimation.Stop();
		gameObject.SetActive(false);
	}
}
