/*
 * Panel title style: DefaultValues.ORANGE, centered, single line, font size 26, with a black
 * shadow offset one unit, kept crisp when shrunk.
 */
using UnityEngine;

public class Style_panelTitle : TORVOROLabelFormatScript
{
	public override void formatLabelAs(UILabel tvLabel)
	{
		tvLabel.color=DefaultValues.ORANGE;
		tvLabel.alignment=NGUIText.Alignment.Center;
		tvLabel.keepCrispWhenShrunk = UILabel.Crispness.Always;
        tvLabel.effectStyle=UILabel.Effect.Shadow;
        tvLabel.effectColor=Color.black;
        tvLabel.effectDistance=Vector2.one;
		tvLabel.maxLineCount=1;
		tvLabel.fontSize=26;
	}
}
