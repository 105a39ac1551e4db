/*
 * Activates Google Play Games at load. If the player is not yet authenticated, it initializes with
 * a default configuration and asks them to sign in.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GPG_Iplementacion : MonoBehaviour
{
    void Awake()
    {
        PlayGamesPlatform.Activate();

        if (!PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
                .Builder().Build();

            PlayGamesPlatform.InitializeInstance(config);
            SignIn();
        }   
    }

    public static void SignIn()
    {
        // The callback ignores success. BotonesMenu also calls this when the leaderboard is
        // requested.
        Social.localUser.Authenticate((bool success) =>
        {
            return;
        });
    }
}
