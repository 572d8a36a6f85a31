using System.Collections;
using UnityEngine;

namespace Common.Connection {
    /// <summary>
    /// Each message is a POST form to `homeURL` + "feedback/&lt;kind&gt;", with the same common
    /// fields as Stats. Each method is a coroutine the caller must start; it yields until the
    /// request ends.
    /// </summary>
    public class Feedback {
        private string gamename;
        private string homeURL;

        public Feedback(string gamename, string homeURL) {
            this.gamename = gamename;
            this.homeURL = homeURL;
        }

        private WWWForm CreateFeedbackWWWForm(string content) {
            WWWForm form = new WWWForm();
            form.AddField("platform", "android");
            form.AddField("gamename", gamename);
            form.AddField("playerId", SystemInfo.deviceUniqueIdentifier);
            form.AddField("content", content);
            return form;
        }

        public IEnumerator SendFeedback(string content) {
            WWWForm form = CreateFeedbackWWWForm(content);
            WWW www = new WWW(homeURL + "feedback/send", form);
            yield return www;
        }

        public IEnumerator SendFeedbackWithMail(string mail, string content) {
            WWWForm form = CreateFeedbackWWWForm(content);
            form.AddField("mail", mail);
            WWW www = new WWW(homeURL + "feedback/sendWithMail", form);
            yield return www;
        }
    }
}
