/*
 * Callback that receives a newly created button object and its position.
 */
using UnityEngine;
public delegate void OnCreateButton(GameObject newButton,int position);
