/// <summary>
/// Receives the downloaded text.
/// </summary>
public delegate void onFinishTranslationDownload(string translations);
