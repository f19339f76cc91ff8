/// <summary>
/// Work handed to TORVOROThread; onStart runs it on a background thread, onPostStart on the main thread.
/// </summary>
public delegate void RunOnThread();
