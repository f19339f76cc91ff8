// Stand-in for Ultimate Mobile's UM_ShareUtility: sharing and mail do nothing here.
using UnityEngine;

public static class UM_ShareUtility
{
	public static void ShareMedia(string caption, string message, Texture2D image)
	{
	}

	public static void SendMail(string subject, string body, string recipients)
	{
	}
}
