/*
 * Button label style in DefaultValues.ORANGE: centered, single line, with a black eight-direction
 * outline one unit wide, kept crisp when shrunk.
 */
using UnityEngine;

public class Style_btnYellowText : TORVOROLabelFormatScript
{
	public override void formatLabelAs(UILabel tvLabel)
	{
		tvLabel.color=DefaultValues.ORANGE;
		
		tvLabel.alignment=NGUIText.Alignment.Center;
		tvLabel.keepCrispWhenShrunk = UILabel.Crispness.Always;
        tvLabel.effectStyle=UILabel.Effect.Outline8;
        tvLabel.effectColor=Color.black;
        tvLabel.effectDistance=Vector2.one;
		tvLabel.maxLineCount=1;
	}
}
