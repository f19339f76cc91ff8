/*
 * Tooltip type that adds nothing to TORVOROToolTipInterface.
 */
using UnityEngine;

public class TooltipDialog : TORVOROToolTipInterface
{
}
