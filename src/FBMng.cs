/*
 * Starts a Facebook log-in asking for the public profile and email, and shows any error the result
 * carries in a popup; a result with no error text does nothing here. Instance is whichever object
 * ran Awake last.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook log-in; a refused log-in is shown in an error popup.
/// </summary>
public class FBMng : MonoBehaviour
{
    private static FBMng _instance;

    public static FBMng Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void LoginWithFB()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "email" }, LoginResult);
    }

    private void LoginResult(ILoginResult result)
    {
        if (!string.IsNullOrEmpty(result.Error))
        {
            PopupMng.Instance.ShowPopup(false, result.Error, null, null, "Ok");
        }
    }
}
