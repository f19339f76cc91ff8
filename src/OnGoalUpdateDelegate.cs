/// <summary>
/// Callback that receives a goal's new value as a long.
/// </summary>
public delegate void OnGoalUpdateDelegate(long newValue);
