using UnityEngine;

/// <summary>
/// Callbacks run when an ad ends; the reward form reports whether it succeeded.
/// </summary>
public delegate void AdsDelegateEndAds();
public delegate void AdsDelegateEndRewardAds(bool success);
