/// <summary>
/// Receives the downloaded bytes, or null when nothing came.
/// </summary>
public delegate void RunOnDownloadedFile(byte[] fullFile);
