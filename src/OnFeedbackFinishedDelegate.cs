/// <summary>
/// Reports whether sending feedback worked.
/// </summary>
public delegate void OnFeedbackFinishedDelegate(bool wasSuccess);
