/*
 * Sends each message to the Unity console with Debug.Log and also passes it, tagged with a level
 * prefix ("D: ", "I: ", "E: ", "W: ", "EXC: "), to TORVOROFilesUtils.attachToLog. Only debug
 * messages are dropped when TORVOROConst.isRelease is set.
 */
using System;
using UnityEngine;


/// <summary>
/// TORVORO log controller.
/// </summary>
public class TORVOROLogController  {

    /// <summary>
    /// Log text to output .
    /// </summary>
    /// <param name="logText">Log text.</param>
    public static void logd(string logText) {
        if(TORVOROConst.isRelease) return;

        Debug.Log(string.Empty+logText);
        TORVOROFilesUtils.attachToLog("D: "+logText, false);
    }

    public static void logi(string logText) {
        Debug.Log(logText);
        TORVOROFilesUtils.attachToLog("I: "+logText, false);
    }
    
    public static void loge(string logText) {
        Debug.Log(logText);
        TORVOROFilesUtils.attachToLog("E: "+logText, false);
    }

    public static void logw(string logText) {
        Debug.Log(logText);
        TORVOROFilesUtils.attachToLog("W: "+logText, false);
    }

    public static void logexc(Exception e,string text) {
        if(text != null) {
            Debug.Log(text);
            TORVOROFilesUtils.attachToLog("EXC: "+text, false);
        }
        // The exception itself goes only to the console, never to attachToLog, so when text is
        // null nothing reaches attachToLog.
        Debug.LogException(e);
    }
}
