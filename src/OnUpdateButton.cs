/*
 * Callback that receives an existing button object to update and its position.
 */
using UnityEngine;

public delegate void OnUpdateButton(GameObject updateButton,int position);
