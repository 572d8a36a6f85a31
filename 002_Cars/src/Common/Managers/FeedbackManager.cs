/*
 * Sends feedback text through a Feedback object that Init builds from the ConnectionInfoManager's
 * game name and home URL, so Init must run before either send method. Each send runs as a
 * coroutine and ignores null or empty content.
 */
using UnityEngine;

namespace Common.Managers
{
    public class FeedbackManager : Manager
    {
        private Common.Connection.Feedback feedback;

        public override void Init()
        {
            ConnectionInfoManager connectionInfoManager = Manager.Get<ConnectionInfoManager>();
            feedback = new Common.Connection.Feedback(connectionInfoManager.gameName, connectionInfoManager.homeURL);
        }

        public void SendFeedback(string content)
        {
            if(!string.IsNullOrEmpty(content))
                StartCoroutine(feedback.SendFeedback(content));
        }

        public void SendFeedbackWithMail(string mail, string content)
        {
            if(!string.IsNullOrEmpty(content))
            {
                // A null or empty mail is replaced by a single space, so the mail variant is still
                // used.
                if(string.IsNullOrEmpty(mail))
                    mail = " ";
                
                StartCoroutine(feedback.SendFeedbackWithMail(mail, content));
            }
        }
    }
}
