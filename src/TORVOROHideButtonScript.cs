using UnityEngine;

public class TORVOROHideButtonScript : MonoBehaviour {

    public bool hideInRelease = false;
    public bool hideInPC = false;
    public bool hideInIOS = false;
    public bool hideInAndroid = false;
    public bool hideInMac = false;
    public bool hideInWeb = false;
    public bool hideInEditor = false;

    void Awake () 
    {

        #if UNITY_EDITOR

        hidePlatform(hideInEditor);

        #if UNITY_IPHONE
            hidePlatform(hideInIOS);
        #elif UNITY_ANDROID
            hidePlatform(hideInAndroid);
        #endif

        if (hideInMac)
        {
            hidePlatform(true);
        }

        if (hideInWeb)
        {
            hidePlatform(true);
        }

        #elif UNITY_IPHONE
            hidePlatform(hideInIOS);
        #elif UNITY_ANDROID
            hidePlatform(hideInAndroid);
        #elif UNITY_WEBPLAYER
            hidePlatform(hideInWeb);
        #elif UNITY_STANDALONE_OSX
            hidePlatform(hideInMac);
        #elif UNITY_STANDALONE_WIN
            hidePlatform(hideInPC);
        #endif

        if (hideInRelease && TORVOROConst.isRelease)
        {
            gameObject.SetActive(false);
        }
    }

    void hidePlatform(bool toHide)
    {
        if (toHide)
        {
            gameObject.SetActive(false);
        }
    }
}
