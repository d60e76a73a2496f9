/*
 * Opens the Google Play Games list of all leaderboards from a button press, signing the player in
 * first when no cached account exists. googleButton either shows the leaderboards or runs
 * AutoSignIn. A successful sign-in only configures where popups appear, so leaderboards open on
 * the next press.
 */
using UnityEngine;
using SA.Android.GMS.Games;
using SA.Android.GMS.Auth;
using SA.Android.GMS.Events;
using SA.Android.App;
using SA.Android.Content;
using System;

public class LoginLeaderBoard : MonoBehaviour
{
    static Action<AN_IntentResult> gn = null;
    public void googleButton()
    {
        // A null result means no earlier sign-in, so the sign-in flow runs instead.
        AN_GoogleSignInAccount googleSignInAccount = AN_GoogleSignIn.GetLastSignedInAccount();
        if (googleSignInAccount != null)
        {
            displayingLeaderboard();
        }
        else
        {

            AutoSignIn();
        }

    }
    public void displayingLeaderboard()
    {


        var client = AN_Games.GetLeaderboardsClient();
        // The intent arrives in this callback; on failure nothing is shown.
        client.GetAllLeaderboardsIntent((result) => {
            if (result.IsSucceeded)
            {

                AN_Intent intent = result.Intent;
                var proxy = new AN_ProxyActivity();
                // The proxy activity hosts the leaderboard screen and is finished once that screen
                // returns, whatever its result.
                proxy.StartActivityForResult(intent, (intentResult) => {
                    proxy.Finish();


                });
            }
            else
            {

            }
        });


    }
    public void AutoSignIn()
    {

        // Starts from the games sign-in defaults and adds ID, email and profile requests before
        // building the client.
        var gsoBuilder = new AN_GoogleSignInOptions.Builder(AN_GoogleSignInOptions.DEFAULT_GAMES_SIGN_IN);
        gsoBuilder.RequestId();
        gsoBuilder.RequestEmail();
        gsoBuilder.RequestProfile();

        var gso = gsoBuilder.Build();

        var client = AN_GoogleSignIn.GetClient(gso);

        client.SignIn((signInResult) => {

            if (signInResult.IsSucceeded)
            {

                disPlayPoP();

                UpdateUIWithAccount(signInResult.Account);
            }
            else
            {
            }

        });

    }


    void UpdateUIWithAccount(AN_GoogleSignInAccount account)
    {

    }
    public void disPlayPoP()
    {
        var client = AN_Games.GetGamesClient();
        client.SetViewForPopups(AN_MainActivity.Instance);
        // Places Play Games popups at the top centre of the main activity.
        client.SetGravityForPopups(AN_Gravity.TOP | AN_Gravity.CENTER_HORIZONTAL);
    }
}
