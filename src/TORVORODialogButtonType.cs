/*
 * Dialog button kinds: OK, cancel, close and three custom buttons.
 */
using UnityEngine;
public enum TORVORODialogButtonType {
    DialogOK,
    DialogCancel,
    DialogClose,
    DialogCustom1,
    DialogCustom2,
    DialogCustom3
}
