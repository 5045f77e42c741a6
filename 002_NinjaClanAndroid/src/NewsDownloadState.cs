namespace SyteVik
{
    public enum NewsDownloadState
    {
        None,
        Downloaded,
        DownloadError
    }
}
