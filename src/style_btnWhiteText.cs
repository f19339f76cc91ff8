/*
 * Button label style: white, centered, single line, with a black eight-direction outline one unit
 * wide, kept crisp when shrunk.
 */
using UnityEngine;

public class Style_btnWhiteText : TORVOROLabelFormatScript
{
	public override void formatLabelAs(UILabel tvLabel)
	{
		tvLabel.color=Color.white;
		
		tvLabel.alignment=NGUIText.Alignment.Center;
		tvLabel.keepCrispWhenShrunk = UILabel.Crispness.Always;
        tvLabel.effectStyle=UILabel.Effect.Outline8;
        tvLabel.effectColor=Color.black;
        tvLabel.effectDistance=Vector2.one;
		tvLabel.maxLineCount=1;
	}
}
