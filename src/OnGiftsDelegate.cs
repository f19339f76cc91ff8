/*
 * Callback that gets a parsed NiceJson object along with the raw response string.
 */
using UnityEngine;
using NiceJson;

public delegate void OnGiftsDelegate(JsonObject jsonObj, string response);
