/*
 * Formats a label as black text with no effect, keeping it crisp when shrunk.
 */
using UnityEngine;

public class Style_blackText : TORVOROLabelFormatScript
{
	public override void formatLabelAs(UILabel tvLabel)
	{
		tvLabel.color=Color.black;
		tvLabel.keepCrispWhenShrunk = UILabel.Crispness.Always;
        tvLabel.effectStyle=UILabel.Effect.None;
	}
}
