/// <summary>
/// Parameterless callback run when a timer finishes.
/// </summary>
public delegate void TORVORODelegateOnFinishTimer();
