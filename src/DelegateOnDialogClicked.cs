/*
 * Callback that receives a dialog's id and the type of button pressed in it.
 */
using UnityEngine;

public delegate void DelegateOnDialogClicked(int dialogId,TORVORODialogButtonType dialog);
