/*
 * Shows the game's own promotional ads. The ad list is fetched from a web API and cached as JSON
 * in PlayerPrefs, and each ad's image is saved as a JPG under the game save path. checkAds passes
 * two delegates to TORVOROThread.onStart: the first fetches a fresh list when the cache is missing
 * or stale, and the second reads what the first set, stores it and parses it, starting image
 * downloads. showAds picks one entry, loads its image from disk and opens a panel instantiated
 * from Resources. Awake keeps one persistent instance, reachable through ads().
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using NiceJson;

/// <summary>
/// One ad entry. The link comes from the "android" key, and the name serves both to skip this
/// game's own entry and as the image file name.
/// </summary>
public class TORVOROOneAdObject
{
	public string name;
	public string link;

	public TORVOROOneAdObject(JsonObject adJson)
	{
		link = (string)adJson["android"];
		name = (string)adJson["name"];
	}
}

public class TORVOROOurAds : MonoBehaviour
{
	/// <summary>
	/// Resources path of the panel prefab instantiated in onShowAdsWindow.
	/// </summary>
	public string pathToAdsInResources = "UI/Ads";

	/// <summary>
	/// Chooses the "p" or "l" suffix of the image file to download.
	/// </summary>
	public bool isPortraitOrientation = false;
	
	private TORVOROAdsGuiPanelInterface mainAdsParent;

	/// <summary>
	/// Number of downloadImage coroutines still running; it is decremented on both the success and
	/// the failure path.
	/// </summary>
	private int downloadingImages;
	
	private System.Collections.ArrayList adsObjectArray = new System.Collections.ArrayList();
	
	/// <summary>
	/// Compared with the seconds elapsed since the stored last_sync value.
	/// </summary>
	public static long REFRESH_ADS_TIME = 86400; // 24 * 3600
	
	public void checkAds()
	{
		if(!TORVOROConst.isInternetConnection) 
		{
			return;
		}

		bool canDownloadAds = false;
		int activeVersion = PlayerPrefs.GetInt("ads_version", 0);

		var newVersion = "0";
		var adsJSON = PlayerPrefs.GetString("ads_json", null);
		// last_sync is stored as a string of Unix seconds; "0" on first run makes the cache look
		// stale.
		long lastSync = long.Parse( PlayerPrefs.GetString("last_sync", "0") );

		TORVOROThread.onStart(TORVORO.instance(),
		                   delegate {

			// if ads json is OK and we dont have to rechek ads, skip it
			if(adsJSON != null && adsJSON.Length > 3 && getTimeInSeconds() - lastSync < REFRESH_ADS_TIME) 
			{
				return;
			}
			
			try
			{
				TORVOROBaseAbstract.fd("Rechecking new ads", "!@#");
				string json = postAPI(activeVersion);
				// postAPI returns null on any error or non-2xx status, which leaves canDownloadAds
				// false.
				if(json == null) return;

				var adCall = (JsonObject)JsonNode.ParseJsonString(json);
				if(adCall == null) return;
				
				newVersion = (string)adCall["version"];

				string status = (string) adCall["status"];

				// canDownloadAds becomes true only after an "OK" status. An exception, such as a
				// failed cast on a missing key, resets it, so the second delegate stores nothing.
				if(status!= "OK")  return;
			
				canDownloadAds = true;

				JsonArray arr = (JsonArray)adCall["response"];
				// The response array is serialised back to a string so that parseAdsObjects can
				// read it from PlayerPrefs later.
				adsJSON = arr.ToJsonString();

			}
			catch(System.Exception)
			{
				canDownloadAds = false;
			}
			
		        },
		                    
		                   delegate {

			// When the refresh is skipped, nothing is parsed here; adsObjectArray stays empty
			// until showAds parses the cached JSON.
			if(!canDownloadAds) 
			{
				TORVOROBaseAbstract.fd("No need to check new ads...", "!@#");
				return;
			}

			// OK WE HAVE NEW ADS :)
			PlayerPrefs.SetString("last_sync", "" + getTimeInSeconds());
			PlayerPrefs.SetString("ads_json", adsJSON);
			PlayerPrefs.SetInt("ads_version", int.Parse(newVersion));
			PlayerPrefs.Save();

			// canDownloadAds is always true at this point, so image downloads start for each kept
			// entry.
			parseAdsObjects( canDownloadAds );
		});
	}

	// it will also download images...
	private void parseAdsObjects(bool canDownloadAds) 
	{
		try
		{
			// we should parse that ads....
			adsObjectArray = new ArrayList();

			if(!TORVOROConst.isRelease)
			{
				TORVOROBaseAbstract.fd("ADS JSON: " + PlayerPrefs.GetString("ads_json", string.Empty), "!@#"); 
			}

			JsonArray array = (JsonArray)JsonNode.ParseJsonString(PlayerPrefs.GetString("ads_json", string.Empty));
			
			for(int i=0;i<array.Count;i++) 
			{
				var element =  new TORVOROOneAdObject((JsonObject)array[i]);
				
				// Entries whose name equals the gameName read here are skipped, so they are
				// neither listed nor downloaded.
				if(element.name == GC.get().gameName) continue;

				adsObjectArray.Add(element);

				// showAds calls this with false, which parses the list without starting downloads.
				if(canDownloadAds && TORVOROConst.isInternetConnection) 
				{
					StartCoroutine(downloadImage(element.name, "http://api.norvoza.example/ADS/images/"+element.name+"_" + (isPortraitOrientation ? "p" : "l") +".jpg"));
				}
			}
		}
		catch (System.Exception e)
		{
			// something goes wrong...
			Debug.LogException(e);
		}
	}

	private AdsDelegateEndAds endDel;
	public void showAds(AdsDelegateEndAds ifAdsIsSkiped)
	{
		// Stored before any check, so that every early exit can call it through
		// destroyAndCallDelegates.
		endDel = ifAdsIsSkiped;

		if(!this.enabled || !TORVOROConst.isInternetConnection) 
		{
			TORVOROBaseAbstract.fd("Not enabled or no internet connection", "!@#");
			destroyAndCallDelegates();
			return;
		}
		
		// check if client have purchased "ADSREMOVED"...
		if(TORVOROConst.isFirstOpen || TORVORO.instance().areAdsRemoved()) 
		{
			TORVOROBaseAbstract.fd("First open or ads are removed", "!@#");
			destroyAndCallDelegates();
			return;
		}
		
		// if we don't have ads OR if we don't have texture for our ads...
		if( adsObjectArray == null || adsObjectArray.Count == 0 ) 
		{
			parseAdsObjects(false);
		}

		if(adsObjectArray == null || adsObjectArray.Count == 0) 
		{
			destroyAndCallDelegates();
			return;
		}

		// Avoids repeating the last index by stepping past it and wrapping. With 3 ads, a previous
		// index of 2 and a roll of 2, the index becomes 3 and then wraps to 0. With a single ad, 0
		// becomes 1 and wraps back to 0, so the same ad repeats.
		int prevAdsShowed = PlayerPrefs.GetInt("prev_ads", -1);

		int toShow = Random.Range(0, adsObjectArray.Count);
		
		if(toShow == prevAdsShowed) 
		{
			toShow++;
		}
		
		if(toShow >= adsObjectArray.Count) 
		{
			toShow = 0;
		}
		
		var element = (TORVOROOneAdObject) adsObjectArray[toShow];
		
		// loadJPG returns null when the file is missing, after starting a re-download, so this
		// show ends with the delegate.
		Texture2D texLoaded = loadJPG(element.name);
		if(texLoaded == null) {
			destroyAndCallDelegates();
			return;
		}

		activeLink = element.link;
		
		// prev_ads is saved only when an ad is actually shown.
		PlayerPrefs.SetInt("prev_ads", toShow);

		onShowAdsWindow(texLoaded);
		
		TORVOROBaseAbstract.fd("Showing Our Games", "!@#"); 
	}

	private string activeLink;

	private void onShowAdsWindow(Texture2D texLoaded) 
	{
		// The panel is created once and parented under the last root in UIRoot.list. SetParent
		// keeps the world transform by default, so the scale is reset to 1.
		if(mainAdsParent == null) 
		{
			var go = Instantiate(Resources.Load(pathToAdsInResources, typeof(GameObject))) as GameObject;
			mainAdsParent = go.GetComponent<TORVOROAdsGuiPanelInterface>();

			mainAdsParent.transform.SetParent( UIRoot.list[UIRoot.list.Count - 1].transform );
			mainAdsParent.transform.localScale = new Vector3(1,1,1);
		}
		
		mainAdsParent.whereShowTex.mainTexture = texLoaded;
		
		// DialogOK opens the stored link; any other button simply closes the panel.
		mainAdsParent.setDelegate(delegate(int dialogId, TORVORODialogButtonType dialog) {
			
			if(dialog == TORVORODialogButtonType.DialogOK)
			{
				onClickInstallApp();
			}else{
				destroyAndCallDelegates();
			}
			
		});
		
		mainAdsParent.onShow();
	}

	private void onClickInstallApp()
	{
		Application.OpenURL(activeLink);		
		destroyAndCallDelegates();
	}

	/// <summary>
	/// The skip delegate is called once on every exit path, and the component then disables itself, so
	/// later showAds calls end at once.
	/// </summary>
	private void destroyAndCallDelegates()
	{
		// call delegates if has
		if(endDel != null)
		{
			endDel();
			// Cleared so that the delegate runs only once per showAds call.
			endDel = null;
		}

		if(mainAdsParent != null)
		{
			mainAdsParent.onHide();
			// The field is not set to null, but Unity's overloaded comparison treats a destroyed
			// object as null, so onShowAdsWindow builds a new panel next time.
			Destroy(mainAdsParent.gameObject);
		}

		this.enabled = false;
	}

	void Awake()
	{
		// The first instance persists across scene loads, and any later copy destroys its own
		// GameObject.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}
	}
	
	private static TORVOROOurAds instance;
	
	private void Start()
	{
		checkAds();
	}
	
	public static TORVOROOurAds ads()
	{
		return instance;
	}
	

	private Texture2D loadJPG(string nameOfAds) 
	{
		Texture2D loadTex = null;

		// Names that resolve outside the save folder return null before any file access.
		if( !isInsideSaveFolder(nameOfAds + ".jpg") )
		{
			return null;
		}
				
		if( File.Exists(TORVOROConst.gameSavePath + "/" + nameOfAds + ".jpg") ) 
		{
			byte[] fileData = File.ReadAllBytes(TORVOROConst.gameSavePath + "/" + nameOfAds + ".jpg");
			// The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image.
			loadTex = new Texture2D(2, 2, TextureFormat.RGB24, false);
			loadTex.LoadImage(fileData);
		}else{
			TORVOROBaseAbstract.fd("Redownloading texture for " + nameOfAds, "!@#");
			StartCoroutine(downloadImage(nameOfAds, "http://api.norvoza.example/ADS/images/"+nameOfAds+"_" + (isPortraitOrientation ? "p" : "l") +".jpg"));
		}
		
		return loadTex;
	}
	
	long getTimeInSeconds()
	{
		// Unix time in whole seconds, as used by last_sync.
		return (long) System.DateTime.UtcNow.Subtract(
		new System.DateTime(1970, 1, 1)).TotalSeconds;
	}

	string postAPI(int version)
	{
		try
		{	
			TORVOROBaseAbstract.fd("Start Ads Request", "!@#");
			HttpWebRequest http = (HttpWebRequest)HttpWebRequest.Create("http://api.norvoza.example/ADS/ads.php?version="+version);
			
			http.ContentType = "application/x-www-form-urlencoded";
			
			// Timeout in milliseconds, here 15 seconds.
			http.Timeout = 15000;
			
			using(HttpWebResponse response = (HttpWebResponse)http.GetResponse()) 
			{
				// Accepts status codes 200 through 298 as success.
				bool success = ((int)response.StatusCode < 299) && ((int)response.StatusCode >= 200);
				if (success) 
				{
					using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) 
					{
						return sr.ReadToEnd();
					}
				} 
				else 
				{
					return null;
				}
			}
		}
		catch(System.Exception e)
		{
			TORVOROBaseAbstract.e("" + e.Message);
		}
		
		return null;
	}
	
	IEnumerator downloadImage(string name, string url) 
	{
		downloadingImages++;

		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, false);

        WWW www = new WWW(url);
        yield return www;

		try
		{
			TORVOROBaseAbstract.fd("Downloading ads image...", "!@#");
			
			if(!string.IsNullOrEmpty(www.error))
			{
				throw new System.Exception(www.error);
			}
			www.LoadImageIntoTexture(texture);

			TORVOROBaseAbstract.fd("Saving ads image...", "!@#");
			FastSave("" + name + ".jpg", texture.EncodeToJPG(100));
			
			downloadingImages--;

			www.Dispose();
			www = null;

			// Once the last download finishes, if a showAds caller is still waiting and no panel
			// is active, the waiting delegate is released.
			if(downloadingImages <= 0 && endDel != null) 
			{
				if(mainAdsParent == null || !mainAdsParent.isActiveAndEnabled)
				{
					destroyAndCallDelegates();
				}
			}
		}
		catch(System.Exception e)
		{
			downloadingImages--;
			TORVOROBaseAbstract.e("Can't download ads image: " + e.Message);
		}

	}
	
	static void FastSave(string fileName, byte[] toSave) 
	{
		try{
			// The same folder guard as loadJPG, applied before writing.
			if(!isInsideSaveFolder(fileName))
			{
				TORVOROBaseAbstract.e("Can't save ads");
				return;
			}
			File.WriteAllBytes(TORVOROConst.gameSavePath + "/" + fileName, toSave);
		}catch (System.Exception)
		{
			// just be QUIET...
			TORVOROBaseAbstract.e("Can't save ads");
		}
	}

	private static bool isInsideSaveFolder(string fileName)
	{
		try
		{
			string baseDir = Path.GetFullPath(TORVOROConst.gameSavePath + "/");
			string fullPath = Path.GetFullPath(TORVOROConst.gameSavePath + "/" + fileName);
			// The base path keeps its trailing separator, so a sibling folder whose name starts
			// with the same characters fails the prefix test. A name that resolves to the folder
			// itself fails the length test.
			return fullPath.StartsWith(baseDir, System.StringComparison.Ordinal) && fullPath.Length > baseDir.Length;
		}
		catch (System.Exception)
		{
			return false;
		}
	}
}
