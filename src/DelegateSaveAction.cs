/// <summary>
/// Callback that reports whether a save action succeeded.
/// </summary>
public delegate void DelegateSaveAction(bool wasSuccess);
