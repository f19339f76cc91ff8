/*
 * Formats a label in DefaultValues.ORANGE with no effect, keeping it crisp when shrunk.
 */
using UnityEngine;

public class Style_yellowText : TORVOROLabelFormatScript
{
	public override void formatLabelAs(UILabel tvLabel)
	{
		tvLabel.color=DefaultValues.ORANGE;
		tvLabel.keepCrispWhenShrunk = UILabel.Crispness.Always;
        tvLabel.effectStyle=UILabel.Effect.None;
	}
}
