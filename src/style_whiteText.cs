/*
 * Formats a label as white text with no effect, keeping it crisp when shrunk.
 */
using UnityEngine;

public class Style_whiteText : TORVOROLabelFormatScript
{
	public override void formatLabelAs(UILabel tvLabel)
	{
		tvLabel.color=Color.white;
		tvLabel.keepCrispWhenShrunk = UILabel.Crispness.Always;
        tvLabel.effectStyle=UILabel.Effect.None;
	}
}
