using System;

namespace GooglePlayGames
{
    /// <summary>
    /// Reporting progress back to the Play Games Platform.
    /// </summary>
    internal delegate void ReportProgress(
        string id, double progress, Action<bool> callback);
}
