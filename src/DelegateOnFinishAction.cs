/*
 * Callback that receives whatever object an action hands back when it finishes.
 */
using UnityEngine;
public delegate void DelegateOnFinishAction(object returnData);
