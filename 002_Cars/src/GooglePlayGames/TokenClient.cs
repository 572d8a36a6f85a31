namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// Represents the the TokenClient API from Google Play Services.
    /// </summary>
    internal interface TokenClient
    {
        /// <summary>
        /// Gets the authenticated user's email address. This is the email address
        /// of the main signed in account on the system.
        /// </summary>
        /// <returns>The email.</returns>
        string GetEmail();

        /// <summary>
        /// Retrieves the access token for communication between the client and
        /// the server. This can be used by the app to implement server-side
        /// functionality.
        ///
        /// The access token information the OAuth 2.0 access token, as well as some
        /// information about the token itself. This is used primarily to communicate
        /// securely with the game's own server for features like multiplayer
        /// and cloud save functionality.
        ///
        /// The tokens are a core feature of the OAuth2 protocol and
        /// extensive information can be found at http://oauth.net/2
        ///
        /// You can retrieve additional information about the OAuth 2.0 access
        /// token using the following url:
        /// https://www.googleapis.com/oauth2/v3/tokeninfo?access_token=XYZ123
        ///
        /// Note that the scopes are associated with the token in Google's
        /// servers and cannot be changed per request.
        ///
        /// You can alternatively use the GetIdToken method to retrieve
        /// an OpenID Connect ID Token for more secure communication
        /// with some servers.  ID tokens cannot be used for making
        /// REST calls to Google APIs.
        /// </summary>
        /// <returns>The access token.</returns>
        string GetAccessToken();

        /// <summary>
        /// Retrieves an OpenID Connect ID token associated with the signed-in
        /// account corresponding to the specified clientId.  This
        /// is a JSON Web Token (JWT) that is signed by Google and holds
        /// information about the signed-in user.
        /// https://developers.google.com/identity/protocols/OpenIDConnect#obtainuserinfo
        ///
        /// Server applications can use this method to send the ID Token
        /// to the server.  The server should then use Google's OAuth2 API
        /// to validate the ID Token has not been tampered with by calling
        /// the https://www.googleapis.com/oauth2/v3/tokeninfo?id_token=XYZ123
        /// endpoint and verifying both the cryptographic properties for the token
        /// and that the clientId matches.  ID Tokens can be securely used to
        /// identify signed in users, whereas user ids sent in plain text can be
        /// manipulated by hackers.  See the security link above for more information.
        ///
        /// Note that since ID Tokens are JWT tokens, they cannot be used
        /// to make REST calls against Google APIs such as
        /// https://www.googleapis.com/games/v1/turnbasedMatches
        /// </summary>
        /// <param name="idTokenCallback">Callback to receive the id token.</param>
        /// <param name="serverClientId">The server client identifier.</param>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        /// <summary>
        /// Sets the rationale, which will be displayed in the account picker.
        /// The rationale is the reason why the player is signing in and will
        /// only show in certain circumstances.
        /// </summary>
        /// <param name="rationale">Rationale.</param>
        void SetRationale(string rationale);
    }
}
