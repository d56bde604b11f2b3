// Stand-in for the CloudOnce plug-in's quick-start sign-in button.
using UnityEngine;
using UnityEngine.UI;

namespace CloudOnce.QuickStart
{
    public class GoogleSignOutButton : MonoBehaviour
    {
        public void SignIn() { Cloud.SignIn(true, UpdateButtonText); }

        public void UpdateButtonText(bool signedIn) { GetComponentInChildren<Text>().text = signedIn ? "Sign out" : "Sign in"; }
    }
}
