/*
 * Sends a feedback report: a body of device and configuration details plus the user's text, posted
 * together with the local log file. sendFeedback stores the finish callback and builds the body.
 * Then the same one-file-at-a-time chain used for the save export uploads each entry of
 * savesArrayPath. After the post, a counted sleep and then a coroutine that fetches the uploaded
 * file back are handed to TORVOROThread.onStart. The outcome reaches finishDel as true or false,
 * also through TORVOROThread.onStart.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

/// <summary>
/// Reports whether sending feedback worked.
/// </summary>
public delegate void OnFeedbackFinishedDelegate(bool isSend);

public class TORVOROFeedback:MonoBehaviour
{
	protected volatile bool isWorking = false;
	private bool isError = false;

	private string[] savesArrayPath = {
		"logs.log"
	};

	private string[] extensionsArrayFiles = {
		"log"
	};

	private WWW www;

	private OnFeedbackFinishedDelegate finishDel;

	private string fullDescription = string.Empty;

	private string uniqueID = string.Empty;

	/// <summary>
	/// Converts Unix seconds to local time, so 0 becomes 1970-01-01 00:00:00 UTC shown in the
	/// device's time zone.
	/// </summary>
	private string formatDate(Int64 seconds)
	{
		System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		System.DateTime localTime = epoch.AddSeconds(seconds).ToLocalTime();
		return localTime.ToString("yyyy-MM-dd hh:mm:ss");
	}

	/// <summary>
	/// Builds an HTML-style body with &lt;br&gt; breaks and appends the user's text from
	/// feedbackDelegate last. A null delegate leaves that section empty.
	/// </summary>
	private string getText(OnFeedbackDelegate feedbackDelegate)
	{
		string body = "<b>AUTO FEEDBACK INFORMATIONS:</b><br>";
		
		body += "<br>" + TORVOROUtils.getDeviceNiceInfoString();
		body += "<br><br>Game version: " + TORVOROLoc.Get ("game_version");
		body += "<br>Language: " + TORVORO.conf().language;
		body += "<br>Last Open: " + formatDate(TORVORO.conf().timeLastOpenApp);
		body += "<br>Reward ID: " + TORVORO.conf().rewardListID;
		body += "<br>Daily Reward ID: " + TORVORO.conf().dailyRewardNumberId;
		body += "<br>Was Game Rated: " + TORVORO.conf().wasRateClicked;
		body += "<br>Are Ads Available: " + GC.game().areAdsAvailable;
		body += "<br>Username: " + TORVORO.instance().getUsername();
		
		body += "<br><br>Auto added information.<br><br>";
		
		body += "<br><b>USER FEEDBACK:</b><br>";
		
		if (feedbackDelegate != null) {
			body += feedbackDelegate();
		}
		
		return body;
	}

	public void sendFeedback(OnFeedbackDelegate feedbackDelegate, OnFeedbackFinishedDelegate finishDelegate)
	{
		// These fields are set before the upload starts because uploadToServer reads
		// fullDescription and uniqueID.
		finishDel = finishDelegate;
		uniqueID = SystemInfo.deviceUniqueIdentifier;
		fullDescription = getText (feedbackDelegate);

		onClickedStartExporting ();
	}

	void onClickedStartExporting()
	{
		// When offline, reports false at once without reading the log file.
		if (!TORVOROConst.isInternetConnection) {
			if(finishDel != null) {
				finishDel(false);
			}
			return;
		}
		
		Time.timeScale = 1;

		reccUpload (0, () =>{
			stopWorking ();
			TORVOROThread.onStart(this, null, delegate{
				if(finishDel != null) {
					finishDel(true);
				}
			});
		}, () => {
			stopWorking ();
			TORVOROThread.onStart(this, null, delegate{
				if(finishDel != null) {
					finishDel(false);
				}
			});
		});
	}
	
	void reccUpload(int number, RunOnThreadFinish successFinish, RunOnThreadFinish errorFinish)
	{
		if (number >= savesArrayPath.Length) {
			successFinish ();
			return;
		}
		
		uploadFile (savesArrayPath [number], extensionsArrayFiles [number], () => {
			if(isError) {
				errorFinish();
				return;
			}
			
			reccUpload (number + 1, successFinish, errorFinish);
		});
	}
	
	void uploadFile(string name, string extension, RunOnThreadFinish endDelegate)
	{
		TORVOROBaseAbstract.d ("UPLOADING: " + name + " " + extension);
		byte[] file = null;
		
		try {
			file = File.ReadAllBytes (TORVOROConst.gameSavePath + name);
		}catch(Exception) {
			file = null;
		}
		
		// Unlike the save export, a missing log is an error here: the chain stops and finishDel
		// receives false.
		if (file == null) {
			isError = true;
			TORVOROBaseAbstract.e ("Can't find " + name + " for sending...");
			endDelegate();
			return;
		}

		// Removes every dot, so a version such as 1.2.3 becomes 123.
		string version = TORVOROLoc.Get ("game_version").Replace (".", string.Empty).Replace (".", string.Empty).Replace (".", string.Empty).Replace (".", string.Empty);
		string finalURL = "http://api.norvoza.com/FEEDBACK/uploadLog.php?game=" + TORVORO.instance().gameName + "&id=" + SystemInfo.deviceUniqueIdentifier + "&version=" + version;

		StartCoroutine(uploadToServer(finalURL, name, extension, file, (string error) =>{
			
			isError = true;
			
			// A null or empty error counts as success.
			if(error == null || error.Length == 0) {
				isError = false;
			}
			
			endDelegate();
		}));

	}

	void stopWorking()
	{
		StopAllCoroutines ();
		isWorking = false;
		www = null;
		isError = false;
	}

	IEnumerator uploadToServer(string url, string fileName, string extension, byte[] bytes, TORVORODataRequestUtils.finishSendingDelegate endDelegate)
	{
		if (bytes == null || bytes.Length == 0) {
			TORVOROBaseAbstract.e ("Error in uploading - there is not array to send");
			yield break;
		}
		
		string name = fileName;
		string toAdd = TORVORO.instance().gameName + "_" + uniqueID;
		
		WWWForm form = new WWWForm();
		form.AddField("file", "file");
		// The feedback body travels as the userDesc field alongside the log file.
		form.AddField("userDesc", fullDescription);
		form.AddField("dir", toAdd);
		
		string[] splited = fileName.Split ('/');
		if(splited.Length > 1) {
			form.AddField("dirSave", toAdd + "/" + splited[0]);
		}
		
		form.AddField("fileType", extension);
		form.AddBinaryData("file", bytes, name, "text/xml");
		
		www = new WWW(url, form);
		yield return www;

		if(!string.IsNullOrEmpty(www.error)) {
			TORVOROBaseAbstract.e(www.error);
			
			if(endDelegate != null) {
				endDelegate("Can't send file - error");
			}
			www = null;
		}else{
			TORVOROThread.onStart(this, delegate {
				TORVOROBaseAbstract.w("Checking if everything was OK");

				// Sleeps 100 ms per pass for 12 passes (i from 10 down to -1), about 1.2 seconds,
				// before the existence check.
				int i = 10;
				while(true) {
					TORVOROThread.sleep(100);
					if(i < 0) {
						break;
					}

					i--;
				}

			}, delegate {

				// Builds the URL where the uploaded log should now exist and checks it with a
				// coroutine on this behaviour.
				string toCheck = "http://api.norvoza.com/FEEDBACK/logs/" + toAdd + "/" + name;
				TORVOROBaseAbstract.d ("LINK TO CHECK: " + toCheck);
				StartCoroutine(checkIfExist(toCheck, endDelegate));

			});
		}
	}

	IEnumerator checkIfExist(string link, TORVORODataRequestUtils.finishSendingDelegate endDelegate)
	{
		WWW w2 = new WWW(link);
		yield return w2;

		// Success requires no error and more than 10 bytes received, so an empty or near-empty
		// reply counts as failure.
		if (string.IsNullOrEmpty(w2.error) && w2.bytesDownloaded > 10) {
			if (endDelegate != null) {
				endDelegate (null);
			}
		}else{
			TORVOROBaseAbstract.e ("Error in checking logs: " + w2.error);

			if(endDelegate != null) {
				endDelegate("Can't send file - error");
			}
		}
		www = null;
	}
}
