using System;

namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// Type of a delegate that is invoked when an invitation is received.
    /// </summary>
    /// <param name="invitation">Invitation.</param>
    /// <param name="shouldAutoAccept">If set to <c>true</c> the invitation
    /// should be autoaccepted. This happens when the player accepts an invitation
    /// before they have entered your game (e.g. on the Google Play Games notifications
    /// screen. In that case, however you handle invitations (e.g. showing an invitation
    /// inbox UI), you should automatically accept the invitation because we'll assume
    /// that was the player's intent when they accepted it.</param>

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
                                                    bool shouldAutoAccept);
}
