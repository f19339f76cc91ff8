/*
 * Dialog panel that exports the game's save files to a remote server and imports them back, keyed
 * by the device's unique identifier. Each button starts a chain that walks savesArrayPath one
 * entry at a time. reccUpload and reccDownload call uploadFile and downloadFile, whose coroutine
 * callbacks set the shared isError flag and then advance to the next index or stop. Both chains
 * share isWorking, www and isError, and stopWorking resets all three and stops every coroutine.
 * Status lines accumulate in textToShow and are copied to the console label every LateUpdate.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using static TORVOROBaseAbstract;

public class TORVOROExportImportScript : TORVOROGuiPanelInterface
{
	public UILabel tvConsole;
	public UILabel tvKey;
	public GameObject btnClose;
	public GameObject btnImport;
	public GameObject btnExport;

	private WWW www;

	protected volatile bool isWorking = false;
	private bool isError = false;

	public string gameName = "digger_machine_2";

	/// <summary>
	/// Paths are relative to gameSavePath. A path containing '/' names a subfolder, which uploads
	/// send as dirSave and downloads create locally.
	/// </summary>
	public string[] savesArrayPath = {
		"gameConfigSave.save",
		"saves/gameSave.save"
	};

	/// <summary>
	/// Parallel to savesArrayPath: entry i is the fileType sent with path i, so both arrays must
	/// keep the same length.
	/// </summary>
	public string[] extensionsArrayFiles = {
		"save",
		"save"
	};

	protected string uniqueID = string.Empty;
	protected string textToShow = string.Empty;

	public static TORVOROExportImportScript create()
	{
		return create<TORVOROExportImportScript> ("Panels/DialogExportImport", "DialogExportImport");
	}

	void restartAll()
	{
		stopWorking();
		textToShow = "Choose action.";
		setBtnsState(true);
	}

	void setBtnsState(bool isAvailable)
	{
		btnClose.SetActive (isAvailable);
		btnImport.SetActive (isAvailable);
		btnExport.SetActive (isAvailable);
	}

	public override void onShowUpdate ()
	{
		// uniqueID is set only here, and both chains build the server folder name
		// gameName_uniqueID from it.
		uniqueID = SystemInfo.deviceUniqueIdentifier;

		tvKey.text = uniqueID;
		d ("DEVICE ID: " + uniqueID);

		restartAll ();
	}

	void LateUpdate()
	{
		if(tvConsole != null) {
			tvConsole.text = textToShow;
		}
	}

	protected void updateStatus(string str)
	{
		d (string.Empty + str);
		textToShow = textToShow + "\n" + str;
	}

	public void onClickedStartExporting()
	{
		// Also rejects a second start while a chain is running, though the message shown is the
		// same.
		if (!TORVOROConst.isInternetConnection || isWorking) {
			updateStatus ("No internet connection");
			return;
		}

		textToShow = string.Empty;
		// WaitForSeconds in the upload check uses scaled time, so a time scale of 0 would stall
		// it.
		Time.timeScale = 1;
		stopWorking ();
		isError = false;

		isWorking = true;
		setBtnsState (false);
		updateStatus ("Starting exporting files...");

		// The buttons stay hidden until one of these callbacks runs, so the panel cannot be closed
		// or restarted mid-transfer.
		reccUpload (0, () =>{
			updateStatus ("Succeed exported saves");
			stopWorking ();
			setBtnsState (true);
		}, () => {
			updateStatus ("Error while exporting save. Please try again and check your internet connection.");
			stopWorking ();
			setBtnsState (true);
		});
	}

	/// <summary>
	/// The recursion advances only from the completion callback, so files go strictly one after
	/// another. With two paths it runs index 0, then 1, then calls successFinish at 2.
	/// </summary>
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
		d ("UPLOADING: " + name + " " + extension);
		byte[] file = null;

		try {
			file = File.ReadAllBytes (TORVOROConst.gameSavePath + name);
		}catch(Exception) {
			file = null;
		}

		// A missing local file is skipped rather than treated as a failure: isError stays false
		// and the chain moves on.
		if (file == null) {
			isError = false;
			updateStatus("Can't find " + name + " for sending...");
			endDelegate();
			return;
		}

		updateStatus ("Exporting saves... " + name);

		StartCoroutine(uploadToServer("http://api.norvoza.com/API_SAVES/uploadFile.php", name, extension, file, (string error) =>{
			
			// Only a null error string counts as success.
			isError = true;
			if(error == null) {
				isError = false;
			}

			endDelegate();
		}));
	}

	void stopWorking()
	{
		// Stops every coroutine on this behaviour, including any upload or download in progress.
		StopAllCoroutines ();
		isWorking = false;
		www = null;
		isError = false;
	}

	public void onClickedStartImporting()
	{
		if (!TORVOROConst.isInternetConnection || isWorking) {
			updateStatus ("No internet connection");
			return;
		}

		textToShow = string.Empty;
		Time.timeScale = 1;
		stopWorking ();
		isError = false;


		isWorking = true;
		setBtnsState (false);
		updateStatus ("Starting importing files...");

		reccDownload (0, () =>{
			updateStatus ("Succeed imported saves");
			stopWorking ();
			// Config and game are reloaded only after every file has been written.
			TORVORO.instance().loadConfig();
			TORVORO.instance().loadGame();
			setBtnsState (true);
		}, () =>{
			updateStatus ("Error while importing save. Please try again and check your internet connection.");
			stopWorking ();
			setBtnsState (true);
		});
	}

	void reccDownload(int number, RunOnThreadFinish successFinish, RunOnThreadFinish errorFinish)
	{
		if (number >= savesArrayPath.Length) {
			successFinish ();
			return;
		}

		downloadFile (savesArrayPath [number], extensionsArrayFiles [number], () => {
			if(isError) {
				errorFinish();
				return;
			}
			
			reccDownload (number + 1, successFinish, errorFinish);
		});
	}

	void downloadFile(string name, string extension, RunOnThreadFinish endDelegate)
	{
		d ("DOWLOADING: " + name + " " + extension);

		updateStatus ("Downloading saves...");

		string toAdd = gameName + "_" + uniqueID;

		d ("LINK: http://api.norvoza.com/API_SAVES/saves/" + toAdd + "/" + name);

		StartCoroutine (downloadFileFromULR ("http://api.norvoza.com/API_SAVES/saves/" + toAdd + "/" + name, (byte[] fullFile) => {

			if(fullFile != null && fullFile.Length > 0) {

				try {
					string[] splited = name.Split ('/');
					if(splited.Length > 1) {
						// Creates the subfolder for paths such as saves/gameSave.save before
						// writing. A write failure sets isError, which stops the chain.
						Directory.CreateDirectory (TORVOROConst.gameSavePath + splited[0]);
					}
					File.WriteAllBytes (TORVOROConst.gameSavePath + name, fullFile);
				}catch(Exception e) {
					isError = true;
					Debug.LogException(e);
				}

			} else {
				// A failed or empty download has already set isError in downloadFileFromULR, so
				// this message is followed by errorFinish.
				updateStatus("File " + name + " doesn't exist");
			}

			endDelegate();
		}));
	}

	protected IEnumerator downloadFileFromULR(string url, RunOnDownloadedFile delFinish)
	{
		updateStatus ("Downloading saves from server...");

		www = new WWW (url);
		yield return www;

		// Any error or an empty body counts as failure. isError is set before the callback so that
		// the chain stops.
		if(!string.IsNullOrEmpty(www.error) || www.bytes == null || www.bytes.Length < 1) {
			www = null;
			isError = true;
			delFinish(null);
			yield break;
		}

		byte[] bytesDownloaded = www.bytes;
		www = null;

		delFinish(bytesDownloaded);
	}

	IEnumerator uploadToServer(string url, string fileName, string extension, byte[] bytes, TORVORODataRequestUtils.finishSendingDelegate endDelegate)
	{
		// With no bytes the coroutine ends without calling endDelegate, so the chain never
		// advances.
		if (bytes == null || bytes.Length == 0) {
			e ("Error in uploading - there is not array to send");
			yield break;
		}
		
		string name = fileName;
		string toAdd = gameName + "_" + uniqueID;
			
		WWWForm form = new WWWForm();
		form.AddField("file", "file");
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
			e(www.error);

			if(endDelegate != null) {
				endDelegate("Can't send file - error");
			}
			www = null;
		}else{
			d("Checking if everything was OK");
			// After a successful post, the code waits one second and fetches the file from the
			// saves URL. Only an error-free fetch reports success, and an error of one character
			// or less counts as none.
			yield return new WaitForSeconds(1);

			WWW w2 = new WWW("http://api.norvoza.com/API_SAVES/saves/" + toAdd + "/" + name);
			yield return w2;

			www = null;

			if(w2.error != null && w2.error.Length > 1) {
				e (w2.error);

				if(endDelegate != null) {
					endDelegate("Can't send file - error");
				}
			}else{
				if(endDelegate != null) {
					endDelegate(null);
				}
			}
		}
	}
}
