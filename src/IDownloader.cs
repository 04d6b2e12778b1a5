/*
 * Downloader contract: Init reports a bool; Download reports a string per guid.
 */
using System;


namespace drabeNia.Common
{
    public interface IDownloader
    {
        void Init(Action<bool> completeCallback);

        void Download(string guid, ResType resType, Action<string> completeCallback, Action<float> progressAction = null);
    }


}
