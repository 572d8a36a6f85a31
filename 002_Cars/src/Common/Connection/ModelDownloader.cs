using System.Collections;
using UnityEngine;
using Common.MiniJSON;

namespace Common.Connection {
    /// <summary>
    /// GETs homeURL + "model/" + gamename and hands the parsed JSON to the callback, or null when
    /// the request fails.
    /// </summary>
    public class ModelDownloader : AbstractModelDownloader {
        public ModelDownloader(string gamename, string homeURL) : base(gamename, homeURL) {
        }

        public override IEnumerator DownloadModelCoroutine(OnModelDownloaded onModelDownloaded) {
            WWW www = new WWW(homeURL + "model/" + gamename);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) {
                Debug.LogWarning("Model download failed: " + www.error);
                onModelDownloaded(null);
            } else {
                onModelDownloaded(Json.Deserialize(www.text));
            }
        }
    }
}
