/*
 * Reports game analytics events to a server as form POSTs to homeURL + "stats/<event>". Every
 * request carries the base fields from CreateCommonWWWForm (a fixed platform value, the game name
 * and the device's unique identifier as playerId), plus any event-specific fields. Each method is
 * an IEnumerator meant to run under StartCoroutine. It yields the WWW so the coroutine resumes
 * once the request finishes, and the response is never read. OnInit is the startup call: it sends
 * registration only when no registration timestamp is stored, then sends login.
 */
using System.Collections;
using UnityEngine;

namespace Common.Connection {
    public class Stats {
        /// <summary>
        /// PlayerPrefs key whose presence marks registration as already tracked; its value is the
        /// Util.now() second count.
        /// </summary>
        private const string REGISTRATION_TS = "registrationTs";

        private string gamename;
        /// <summary>
        /// Prefix for every endpoint, joined with no separator, so it needs a trailing slash, e.g.
        /// "base/" gives "base/stats/login".
        /// </summary>
        private string homeURL;

        public Stats(string gamename, string homeURL) {
            this.gamename = gamename;
            this.homeURL = homeURL;
        }

        /// <summary>
        /// Builds a new form for each request, so fields a caller adds never carry over into
        /// another request.
        /// </summary>
        private WWWForm CreateCommonWWWForm() {
            WWWForm form = new WWWForm();
            form.AddField("platform", "android");
            form.AddField("gamename", gamename);
            // Player identity is the device identifier, so each device counts as one player.
            form.AddField("playerId", SystemInfo.deviceUniqueIdentifier);
            return form;
        }

        /// <summary>
        /// Private; reached only through OnInit.
        /// </summary>
        IEnumerator TrackLogin() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/login", form);
            // Yielding the WWW suspends the coroutine until the request completes; success or
            // error is not checked.
            yield return www;
        }

        IEnumerator TrackRegistration() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/registration", form);
            yield return www;
        }

        /// <summary>
        /// Nested coroutines are started on coroutinesProvider because Stats is not a MonoBehaviour
        /// and cannot start them itself.
        /// </summary>
        public IEnumerator OnInit(MonoBehaviour coroutinesProvider) {
            if (!PlayerPrefs.HasKey(REGISTRATION_TS)) {
                // The timestamp is stored before the request is sent, so registration is not sent
                // again on a later launch even if this request fails.
                PlayerPrefs.SetInt(REGISTRATION_TS, Util.now());
                // Waiting here fixes the order: on the first run, registration finishes before
                // login is sent; on later runs only login is sent.
                yield return coroutinesProvider.StartCoroutine(TrackRegistration());
            }
            yield return coroutinesProvider.StartCoroutine(TrackLogin());
        }

        public IEnumerator TrackSeeOtherGamesClicked() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/clickedSeeOtherGames", form);
            yield return www;
        }

        /// <summary>
        /// Tracks one attempt in a sequence of steps. stepNumber uses the int overload of AddField,
        /// while the quest methods send ToString text; both reach the server as decimal strings.
        /// </summary>
        public IEnumerator TrackWaterfallStepTried(string stepid, int stepNumber, string type) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("stepid", stepid);
            form.AddField("stepnumber", stepNumber);
            form.AddField("steptype", type);
            WWW www = new WWW(homeURL + "stats/waterfallStepTried", form);
            // Logged when the request starts, not when it finishes.
            Debug.Log("Trying to track stepid: " + stepid);
            yield return www;
        }

        public IEnumerator TrackAdShown() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/shownAd", form);
            yield return www;
        }

        public IEnumerator TrackAdShownWithReason(string reason) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("adReason", reason);
            WWW www = new WWW(homeURL + "stats/shownAdWithReason", form);
            yield return www;
        }

        /// <summary>
        /// TrackAdShownSuccessBasedOnCallbacks and TrackAdShownSuccessBasedOnTime post the same
        /// stepid field and differ only in endpoint.
        /// </summary>
        public IEnumerator TrackAdShownSuccessBasedOnCallbacks(string stepid) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("stepid", stepid);
            WWW www = new WWW(homeURL + "stats/shownAdSuccessFromCallback", form);
            yield return www;
        }

        public IEnumerator TrackAdShownSuccessBasedOnTime(string stepid) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("stepid", stepid);
            WWW www = new WWW(homeURL + "stats/shownAdSuccessFromTime", form);
            yield return www;
        }

        public IEnumerator TrackAdClicked() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/clickedAd", form);
            yield return www;
        }

        public IEnumerator TrackRewardedAdShown() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/rewardedAdShown", form);
            yield return www;
        }

        /// <summary>
        /// questNo is posted as text, e.g. quest 5 sends quest="5".
        /// </summary>
        public IEnumerator TrackQuestStarted(int questNo) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("quest", questNo.ToString());
            WWW www = new WWW(homeURL + "stats/questStarted", form);
            yield return www;
        }

        public IEnumerator TrackQuestCompleted(int questNo) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("quest", questNo.ToString());
            WWW www = new WWW(homeURL + "stats/questCompleted", form);
            yield return www;
        }

        /// <summary>
        /// TrackQuestCompletedWithStarsUnique below sends identical fields; only the endpoint
        /// differs.
        /// </summary>
        public IEnumerator TrackQuestCompletedWithStars(int questNo, int stars) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("quest", questNo.ToString());
            form.AddField("stars", stars.ToString());
            WWW www = new WWW(homeURL + "stats/questCompletedWithStars", form);
            yield return www;
        }

        public IEnumerator TrackQuestCompletedWithStarsUnique(int questNo, int stars) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("quest", questNo.ToString());
            form.AddField("stars", stars.ToString());
            WWW www = new WWW(homeURL + "stats/questCompletedWithStarsUnique", form);
            yield return www;
        }

        /// <summary>
        /// One request carries the whole count, e.g. 3 errors send count="3" once, not three
        /// requests.
        /// </summary>
        public IEnumerator TrackErrorsOccurred(int count) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("count", count.ToString());
            WWW www = new WWW(homeURL + "stats/errorsOccurred", form);
            yield return www;
        }

        public IEnumerator TrackNotificationsAccepted() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/notificationsAccepted", form);
            yield return www;
        }

        /// <summary>
        /// The plain and Unique notification methods post the same notificationtype field to
        /// separate endpoints.
        /// </summary>
        public IEnumerator TrackNotificationOpened(string type) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("notificationtype", type);
            WWW www = new WWW(homeURL + "stats/notificationOpened", form);
            yield return www;
        }

        public IEnumerator TrackNotificationOpenedUnique(string type) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("notificationtype", type);
            WWW www = new WWW(homeURL + "stats/notificationOpenedUnique", form);
            yield return www;
        }

        /// <summary>
        /// Posts item id and quantity, e.g. ("coins", 2) sends itemid=coins and count=2.
        /// </summary>
        public IEnumerator TrackItemBought(string itemId, int count) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("itemid", itemId);
            form.AddField("count", count.ToString());
            WWW www = new WWW(homeURL + "stats/itemBought", form);
            yield return www;
        }

        public IEnumerator TrackRemoveAdsClicked() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/clickedRemoveAds", form);
            yield return www;
        }

        public IEnumerator TrackCrosspromoShown() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/crosspromoShown", form);
            yield return www;
        }

        public IEnumerator TrackCrosspromoClicked() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/crosspromoClicked", form);
            yield return www;
        }

        /// <summary>
        /// Payment init and success both post productId, so the two events can be matched per
        /// product.
        /// </summary>
        public IEnumerator TrackPaymentInit(string productId) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("productId", productId);
            WWW www = new WWW(homeURL + "stats/paymentInit", form);
            yield return www;
        }

        public IEnumerator TrackPaymentSuccess(string productId) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("productId", productId);
            WWW www = new WWW(homeURL + "stats/paymentSuccess", form);
            yield return www;
        }

        public IEnumerator TrackAdditionalButtonClicked(int buttonNo) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("buttonNo", buttonNo);
            WWW www = new WWW(homeURL + "stats/additionalButtonClicked", form);
            yield return www;
        }

        /// <summary>
        /// count uses the int AddField overload and arrives as decimal text.
        /// </summary>
        public IEnumerator TrackXCraftBlocksPlaced(int count) {
            WWWForm form = CreateCommonWWWForm();
            form.AddField("count", count);
            WWW www = new WWW(homeURL + "stats/xcraftBlocksPlaced", form);
            yield return www;
        }

        public IEnumerator TrackChatbotLaunched() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/chatbotLaunched", form);
            yield return www;
        }

        public IEnumerator TrackChatbotMessageSend() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/chatbotMessageSend", form);
            yield return www;
        }

		/// <summary>
		/// Unlike the other methods, this one logs after the yield, so "pinged" appears only after
		/// the request has finished, whether or not it succeeded.
		/// </summary>
		public IEnumerator TrackPing() {
			WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/ping", form);
            yield return www;
			Debug.Log("pinged");
		}

		public IEnumerator TrackShareClicked() {
            WWWForm form = CreateCommonWWWForm();
            WWW www = new WWW(homeURL + "stats/shareClicked", form);
            yield return www;
        }

		/// <summary>
		/// category is posted as a decimal int.
		/// </summary>
		public IEnumerator TrackDrawingStarted(int category) {
			WWWForm form = CreateCommonWWWForm ();
			form.AddField ("category", category);
			WWW www = new WWW (homeURL + "stats/drawingStarted", form);
			yield return www;
		}
    }
}
