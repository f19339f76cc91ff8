/// <summary>
/// Runs on the main thread, from TORVORO's Update.
/// </summary>
public delegate void RunOnThreadFinish();
