/// <summary>
/// Callback that reports whether a load action succeeded.
/// </summary>
public delegate void DelegateLoadAction(bool wasSuccess);
