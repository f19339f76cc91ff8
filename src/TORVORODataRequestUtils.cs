/*
 * Network helpers: a connectivity probe that stores its result in a shared flag, a coroutine
 * upload with a follow-up existence check, and a synchronous POST that returns the response body.
 * sendToServer and postAPI both return early when the stored flag says there is no connection, so
 * checkInternetConnection must have run first for them to do anything. Uploads report through
 * finishSendingDelegate, where null means success and any string is an error message.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Text;
using System.Net.NetworkInformation;
using System;
using System.Threading;
using System.IO;

/// <summary>
/// WebClient whose requests give up after 4000 ms instead of the default timeout, so the probe
/// cannot block for long.
/// </summary>
public class TimeoutWebClient:System.Net.WebClient
{
	protected override System.Net.WebRequest GetWebRequest(System.Uri uri)
	{
		System.Net.WebRequest w = base.GetWebRequest (uri);
		w.Timeout = 4000;
		return w;
	}
}

public class TORVORODataRequestUtils {

	public delegate void finishSendingDelegate(string errorMessage);

	/// <summary>
	/// Returns true only if a stream to a fixed URL opens within the timeout. Any exception,
	/// including a timeout or a lookup failure, yields false, and the stream is disposed unread.
	/// </summary>
	public static bool getHtmlFromUrl()
	{
		try{
			using(TimeoutWebClient client = new TimeoutWebClient())
			using(var stream = client.OpenRead("http://www.google.com"))
			{
				return true;
			}
		}catch{
			return false;
		}
	}

	public static void checkInternetConnection()
	{
		// Reentrancy guard: a second call made while one is running returns at once and leaves
		// isInternetConnection unchanged.
		if (TORVOROConst.isChecking) {
			return;
		}

		TORVOROBaseAbstract.i("Starting checking internet connection (" + TORVOROConst.isInternetConnection + ")");
		TORVOROConst.isChecking = true;

		// Blocks the caller for up to the client timeout.
		TORVOROConst.isInternetConnection = getHtmlFromUrl();
		TORVOROBaseAbstract.i("Internet status - " + TORVOROConst.isInternetConnection);

		TORVOROConst.isChecking = false;
	}

	public static void sendToServer(MonoBehaviour parent, string url, string fileName, byte[] toSend, finishSendingDelegate endDelegate)
	{
		// Failure is reported through the delegate rather than thrown. A null parent also counts
		// as failure, since the coroutine needs a MonoBehaviour to run on.
		if(!TORVOROConst.isInternetConnection || parent == null) {
			if(endDelegate != null) {
				endDelegate("No internet connection");
			}
			return;
		}
		
		parent.StartCoroutine(uploadToServer(url, fileName, toSend, endDelegate));
	}
	
	static IEnumerator uploadToServer(string url, string fileName, byte[] bytes, finishSendingDelegate endDelegate)
	{
		// With null or empty bytes the coroutine ends without calling endDelegate, so the caller
		// is never notified.
		if (bytes != null && bytes.Length > 0) {
			string name = fileName + ".dat";
			// This device string is both the server folder name and part of the check URL below,
			// so both must come from the same value.
			string toAdd = SystemInfo.deviceName + "_" + SystemInfo.deviceModel + "_" + SystemInfo.deviceType + "_" + SystemInfo.operatingSystem + "_" + SystemInfo.deviceUniqueIdentifier;

			WWWForm form = new WWWForm();
			form.AddField("file", "file");
			form.AddField("dir", toAdd);
			form.AddBinaryData("file", bytes, name, "text/xml");
			
			WWW w = new WWW(url, form);
			yield return w;
			
			if(!string.IsNullOrEmpty(w.error)) {
				TORVOROBaseAbstract.e(w.error);

				if(endDelegate != null) {
					endDelegate("Can't send file - error");
				}
			}else{
				TORVOROBaseAbstract.w("Checking if everything was OK");
				// After a successful post, the code waits two seconds and then fetches
				// serverPath/saves/<device>/<name>.dat. Only an error-free fetch reports success.
				yield return new WaitForSeconds(2);

				WWW w2 = new WWW(TORVOROConst.serverPath + "/saves/" + toAdd + "/" + name);
				yield return w2;

				// An error string of length 0 or 1 counts as no error.
				if(w2.error != null && w2.error.Length > 1) {
					TORVOROBaseAbstract.e (w2.error);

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

	/// <summary>
	/// Sends the login and password both as query parameters and as an ASCII form body. Returns the
	/// body decoded as UTF-8, or null when offline, on a rejected status or on any exception, which
	/// is logged.
	/// </summary>
	public static string postAPI(string url)
	{
		if (!TORVOROConst.isInternetConnection) {
			return null;
		}

		try
		{
			 //Create the web request  
	        HttpWebRequest request = WebRequest.Create(url + "?username=" + TORVOROConst.serverLogin + "&password=" + TORVOROConst.serverPswd) as HttpWebRequest;  
	  
	        //Set type to POST  
	        request.ContentType = "application/x-www-form-urlencoded";  
	        request.Method = "POST";  
	        request.Timeout = TORVOROConst.serverTimeOut;
	          
	        //Create the data we want to send  
	        StringBuilder data = new StringBuilder();  
	          
	        data.Append("username=" + TORVOROConst.serverLogin);  
	          
			data.Append("&");
	        data.Append("password=" + TORVOROConst.serverPswd);  
	          
			//Create the POST data request  
	        byte[] fData = Encoding.ASCII.GetBytes(data.ToString());  
	        request.ContentLength = fData.Length;  
	  
	        //Send the request  
	        using (Stream stream = request.GetRequestStream()){  
	            stream.Write(fData, 0, fData.Length);  
	        }  
	          
	        //Get the response  
	        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) {
	  
		        //Get valid Response Codes between 200 and 299  
		        if((int)response.StatusCode < 200 || (int)response.StatusCode >= 299)  
		            return null;  
		          
		        //Convert stream to String  
		        using (StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8)){
					return sr.ReadToEnd();
				}
			}
		}catch(Exception ex) {
			TORVOROBaseAbstract.e(string.Empty + ex.Message);
		}

		return null;
	}
}
