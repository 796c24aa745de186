// Stand-in for the Google Play Games plug-in: the two multiplayer types the game names in its
// (empty) callbacks.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class TurnBasedMatch
    {
    }

    public class Invitation
    {
    }
}
