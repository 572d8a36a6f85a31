namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A delegate that is invoked when a match is being accepted from an external
    /// source (e.g. notifications or from the Play Games Services UI).
    /// </summary>
    /// <param name="match">The match being accepted.</param>
    /// <param name="shouldAutoLaunch">Indicates whether the match
    /// should be launched automatically. True when the match is
    /// accepted from the 'Your Turn' section on the notifications panel.
    /// If true, you should not show any UI and just launch the game.
    /// False when the match is accepted from the Play Games Services
    /// inbox or when the player selects an existing invitation.</param>
public delegate void MatchDelegate(TurnBasedMatch match,
                                   bool shouldAutoLaunch);
}
