/*
 * Sets up a RapidButton from its own GameObject's button, collider and transform, then makes all
 * three button state colors white.
 */
using System;
using UnityEngine;

public class DiggerButton : RapidButton
{
	private void Awake()
	{
		try
		{
			btnAction = GetComponent<UIButton>();
			boxColider = GetComponent<BoxCollider>();
			tweenTarget = base.gameObject.transform;
		}
		catch (System.Exception)
		{
		}
		btnAction.defaultColor = Color.white;
		btnAction.pressed = Color.white;
		btnAction.hover = Color.white;
	}
}
