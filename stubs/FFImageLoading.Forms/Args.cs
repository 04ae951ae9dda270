// Local stand-in for the NuGet package Xamarin.FFImageLoading (namespaces FFImageLoading and
// FFImageLoading.Args): the download progress types the app casts to. Kept in this assembly
// because only C# names these namespaces.
using System;

namespace FFImageLoading
{
    public struct DownloadProgress
    {
        public DownloadProgress(int current, int total)
        {
            Current = current;
            Total = total;
        }

        public int Current { get; }

        public int Total { get; }
    }
}

namespace FFImageLoading.Args
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(DownloadProgress downloadProgress)
        {
            DownloadProgress = downloadProgress;
        }

        public DownloadProgress DownloadProgress { get; }
    }
}
