/*
 * Shows either the sign-in or the sign-out button to match Google Play Games authentication and
 * sends a click to RumbleGPGServices to sign in or out. A sign-in that loads a network ID
 * different from the local one forces a logout through LoginManager.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class RumbleGPGSignInButton : MonoBehaviour 
{
    public Button signInButton;
    public Button signOutButton;

    void OnEnable () 
    {
        SetState();
    }

    void SetState ()
    {
        if(PlayGamesPlatform.Instance.IsAuthenticated())
        {
            signInButton.NullSafeSetActive(false);
            signOutButton.NullSafeSetActive(true);
        }
        else
        {
            signInButton.NullSafeSetActive(true);
            signInButton.interactable = true;
            signOutButton.NullSafeSetActive(false);
        }
    }
        
    /// <summary>
    /// Signing in disables the button until the callback's SetState re-enables it, which blocks
    /// repeat clicks. oldID is captured before sign-in so that a changed ID can be detected
    /// afterwards.
    /// </summary>
    public void OnClick()
    {
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            RumbleGPGServices.Instance.GPGSignOut();
            SetState();
        }
        else
        {
            signInButton.interactable = false;

            string oldID = LoginManager.Instance.GetNetworkID();
            RumbleGPGServices.Instance.GPGSignInAndLoadNetworkID((success) =>
            {
                SetState();
                if(success && oldID != RumbleGPGServices.Instance.GetSavedNetworkID())
                {
                    LoginManager.Instance.ForceLogout();
                }
            }, false);

        }
    }
    
}
