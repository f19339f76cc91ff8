/*
 * Lets a button tell its parent its id and an action id, optionally with the sending object.
 */
using UnityEngine;
public interface IButtonToParentNotifier
{
    void onNotifyFromButton(int btnID,int actionID);
    void onNotifyFromButton(int btnID,int actionID,GameObject sender);
}
