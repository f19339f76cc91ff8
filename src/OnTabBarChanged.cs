/// <summary>
/// Callback that receives a tab bar id and its new on or off state.
/// </summary>
public delegate void OnTabBarChanged(int tabBarId,bool state);
