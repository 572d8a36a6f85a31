/*
 * Base for downloaders that run as coroutines. Each subclass gets a game name and a home URL,
 * performs the download itself, and reports the result through the OnModelDownloaded callback.
 */
using System.Collections;
using System.Collections.Generic;
using Common.MiniJSON;

namespace Common.Connection {
    public abstract class AbstractModelDownloader {
        protected string gamename;
        protected string homeURL;

        public delegate void OnModelDownloaded(object jsonResult);

        public AbstractModelDownloader(string gamename, string homeURL) {
            this.gamename = gamename;
            this.homeURL = homeURL;
        }

        public abstract IEnumerator DownloadModelCoroutine(OnModelDownloaded onModelDownloaded);
    }
}
