/*
 * Formats a label as green text with no effect, keeping it crisp when shrunk.
 */
using UnityEngine;

public class Style_greenText : TORVOROLabelFormatScript
{
	public override void formatLabelAs(UILabel tvLabel)
	{
		tvLabel.color=Color.green;
		tvLabel.keepCrispWhenShrunk = UILabel.Crispness.Always;
        tvLabel.effectStyle=UILabel.Effect.None;
	}
}
