/*
 * Dialog click callback that also hands back an arbitrary result object.
 */
using UnityEngine;
public delegate void DelegateOnDialogClickedWithReturn(int dialogId,TORVORODialogButtonType dialog,object returnObj);
