/*
 * Initializes the Facebook SDK when the object wakes, logs the user in with public_profile and
 * email read permissions, then requests the user's id, name, email, birthday and gender from the
 * Graph API and passes them to the splash screen's SubscriptionCall. Control runs Awake, then
 * FB.Init, Initcallback, Login, LoginCallback and APIcallback. A failed init, a login error, a
 * login that leaves the user logged out, or a Graph error each goes to FbLoginRetry instead. Awake
 * needs a GameObject named Canvas that carries a SplashScreenScript, because every failure and the
 * final result are reported to it.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class FaceBookInitializer : MonoBehaviour
{
    WebViewInterface _WVinterfaceInstance;

    SplashScreenScript _SplashScreenScript;
    void Awake()
    {
        if (_WVinterfaceInstance == null)
        {
            _WVinterfaceInstance = WebViewInterface._Instance;
        }
        if (_SplashScreenScript == null)
        {
            GameObject canvas = GameObject.Find("Canvas");
            _SplashScreenScript = canvas.GetComponent<SplashScreenScript>();
        }
        // If the SDK is already initialized, Init is skipped and the same login and ActivateApp
        // steps that Initcallback would run are run directly.
        if (!FB.IsInitialized)
        {
            FB.Init(Initcallback, OnHideUnity);
        }
        else
        {
            Login();
            FB.ActivateApp();
        }
    }
    void Initcallback()
    {
        if (FB.IsInitialized)
        {
            Login();
            FB.ActivateApp();
        }
        else
        {
            _SplashScreenScript.FbLoginRetry();
        }
    }
    /// <summary>
    /// Passed to FB.Init; it sets game time to zero while isGameShown is false and back to normal
    /// speed when it is true.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;

    }
    public void Login()
    {
        // A user who is already logged in skips the permission dialog and goes straight to the
        // profile request.
        if (!FB.IsLoggedIn)
        {
            List<string> permissions = new List<string>();
            permissions.Add("public_profile");
            permissions.Add("email");
            FB.LogInWithReadPermissions(permissions, LoginCallback);
        }
        else
        {
            FB.API("/me?fields=id,name,email,birthday,gender", HttpMethod.GET, APIcallback);
        }
    }

    /// <summary>
    /// Only a result with no error and a logged-in user leads to the profile request; both other
    /// outcomes ask the splash screen to retry.
    /// </summary>
    void LoginCallback(ILoginResult result)
    {
        if (result.Error == null)
        {
            if (FB.IsLoggedIn)
            {
                var aToken = AccessToken.CurrentAccessToken;
                foreach (string perm in aToken.Permissions)
                {

                }

                FB.API("/me?fields=id,name,email,birthday,gender", HttpMethod.GET, APIcallback);
            }
            else
            {
                _SplashScreenScript.FbLoginRetry();
            }

        }
        else
        {
            _SplashScreenScript.FbLoginRetry();
        }
    }
    void APIcallback(IGraphResult pResult)
    {
        if (pResult.Error != null)
        {
            _SplashScreenScript.FbLoginRetry();
            return;
        }
        // Each field starts empty, so any field missing from the response is passed on as an empty
        // string rather than null.
        string L_uName = string.Empty;
        string L_uFBId = string.Empty;
        string L_uEmail = string.Empty;
        string L_uGender = string.Empty;
        string L_uBirth = string.Empty;
        if (pResult.ResultDictionary != null)
        {
            // Keys other than the five requested fields are ignored; matched values are converted
            // with ToString.
            foreach (string key in pResult.ResultDictionary.Keys)
            {
                switch (key)
                {
                    case "id":
                        L_uFBId = pResult.ResultDictionary[key].ToString();
                        break;
                    case "name":
                        L_uName = pResult.ResultDictionary[key].ToString();
                        break;
                    case "email":
                        L_uEmail = pResult.ResultDictionary[key].ToString();
                        break;
                    case "birthday":
                        L_uBirth = pResult.ResultDictionary[key].ToString();
                        break;
                    case "gender":
                        L_uGender = pResult.ResultDictionary[key].ToString();
                        break;

                }
            }
        }

        _SplashScreenScript.SubscriptionCall(L_uName, L_uFBId, L_uEmail, L_uGender, L_uBirth);
    }

    public void LogOut()
    {
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
    }
}
