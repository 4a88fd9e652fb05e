/*
 * Wraps the Android Facebook plugin in a singleton that is created on first use. It handles login,
 * permission upgrades, dialogs and graph calls. Each asynchronous operation works the same way: it
 * stores the caller's callback in a field, subscribes a success handler and a failure handler to
 * the plugin's manager events, and then starts the plugin call. Whichever handler fires
 * unsubscribes both handlers and forwards the result. Operations that need a session go through
 * checkAndAskLogin, which runs them at once when the user is logged in. Otherwise it chains login,
 * a profile fetch and then the operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Prime31;
public class FB {
    static FB _instance;
    /// <summary>
    /// The instance is created on first access, so the constructor's plugin setup runs at that
    /// point and not before.
    /// </summary>
    static public FB Instance => _instance == null ? _instance = new FB() : _instance;

    /// <summary>
    /// Set while a reauthorization is outstanding so that repeated calls return without starting
    /// another one. Both reauthorization handlers and the login callback inside Reauthorize clear
    /// it.
    /// </summary>
    private bool reauthorizing;
    public static int FBProfileImgWidth = 200;
    public static int FBProfileImgHeight = 200;

    string secret = "YOUR_FACEBOOK_APP_SECRET";
    static public string applicationId = "YOUR_FACEBOOK_APP_ID";
    string redirectUrl = "http://www.studio.example/";
    string[] permissions = new string[] { "email", "user_likes", "user_friends", "public_profile" };
    string[] publish_permissions = new string[] { "publish_actions" };

    /// <summary>
    /// Each of these fields holds the callback of the most recent request of its kind, and the
    /// matching event handler reads it when the plugin answers.
    /// </summary>
    Action<string, Exception> loginCompleted;
    Action<P31Error> reauthorizeCompleted;
    Action<Dictionary<string, string>> dialogCompleted;
    Action<Dictionary<string, string>> shareDialogCompleted;

    FB()
	{		
		// The debug flag from Client also switches on request logging in the plugin.
		FacebookAndroid.init(Client.debug);
		Facebook.instance.debugRequests = Client.debug;
	}

	#region Login / Authorization
    /// <summary>
    /// Tenta o login no facebook
    /// </summary>
    /// <param name="onComplete"></param>
	protected void Login(Action<string, Exception> onComplete)
	{
		loginCompleted = onComplete;

		// Both handlers are attached before the login starts. Each handler removes both, so one
		// login attempt produces exactly one callback through loginCompleted.
		FacebookManager.sessionOpenedEvent += loginCallback;
		FacebookManager.loginFailedEvent += loginFailedCallback;
		FacebookAndroid.setSessionLoginBehavior( FacebookSessionLoginBehavior.SUPPRESS_SSO );
		FacebookAndroid.loginWithReadPermissions( permissions );
	}

    /// <summary>
    /// Should handle the login result
    /// </summary>
	private void loginCallback() {
        FacebookManager.sessionOpenedEvent -= loginCallback;
        FacebookManager.loginFailedEvent -= loginFailedCallback;

        // On success the caller gets the session's access token and a null exception. On failure
        // the token is null and the plugin's error message is wrapped in an Exception.
        loginCompleted?.Invoke(FacebookAndroid.getAccessToken(), null);
    }

    private void loginFailedCallback(P31Error error) {
        FacebookManager.sessionOpenedEvent -= loginCallback;
        FacebookManager.loginFailedEvent -= loginFailedCallback;

        loginCompleted?.Invoke(null, new Exception(error.message));
    }

    public void Logout() {
        FacebookAndroid.logout();
        // Besides ending the plugin session, this clears the Facebook data kept by User.
        User.deleteFBData();
    }

    public string getAccessToken() {
        return FacebookAndroid.getAccessToken();
    }

    public void Reauthorize(Action<P31Error> onComplete) {
        // A call made while another reauthorization is pending returns at once, and its onComplete
        // is never invoked.
        if (reauthorizing) return;

        reauthorizing = true;
        reauthorizeCompleted = onComplete;

        if (!User.isFacebookLogged()) {
            // If the player is not logged in, login runs first and then Reauthorize is called
            // again; a failed login ends the request with its error. The guard is cleared either
            // way, otherwise the check above would return at once from then on.
            Login(delegate (string str, Exception error) {
                reauthorizing = false;
                if (error != null) {
                    onComplete?.Invoke(new P31Error { message = error.Message });
                    return;
                }
                Reauthorize(onComplete);
            });
            return;
        }

        // Publish permissions are requested together with the read set, so the plugin receives
        // five names: the four read permissions followed by publish_actions.
        var _perms = new List<string>(permissions);
        _perms.AddRange(publish_permissions);

        FacebookManager.reauthorizationSucceededEvent += reauthorizeSuccessCallback;
        FacebookManager.reauthorizationFailedEvent += reauthorizeFailedCallback;

        FacebookAndroid.reauthorizeWithPublishPermissions(_perms.ToArray(), FacebookSessionDefaultAudience.Everyone);
    }

	void reauthorizeSuccessCallback()
	{
        FacebookManager.reauthorizationSucceededEvent -= reauthorizeSuccessCallback;
        FacebookManager.reauthorizationFailedEvent -= reauthorizeFailedCallback;

        reauthorizing = false;
        // A null error tells the caller that the reauthorization succeeded.
        reauthorizeCompleted?.Invoke(null);
	}

	void reauthorizeFailedCallback(P31Error error)
	{
		FacebookManager.reauthorizationSucceededEvent -= reauthorizeSuccessCallback;
		FacebookManager.reauthorizationFailedEvent -= reauthorizeFailedCallback;

        reauthorizing = false;
        reauthorizeCompleted?.Invoke(error);
    }
	#endregion

	#region General dialog
	/// <summary>
	/// Prompts the user with a webview to wrap one of the Facebook dialogs.  The parameters are documented at:
	/// http://developers.facebook.com/docs/reference/dialogs/
	/// </summary>
	/// <param name="dictionary">Dictionary.</param>
	public void ShowDialog( string dialogType, Dictionary<string, string> parameters, Action<Dictionary<string, string>> onComplete )
	{
		// The dialog only opens once a session exists. If the login path inside checkAndAskLogin
		// fails, onComplete is never called.
		checkAndAskLogin(delegate () {
			dialogCompleted = onComplete;
			
			FacebookManager.dialogCompletedWithUrlEvent += dialogSuccessCallback;
			FacebookManager.dialogFailedEvent += dialogFailedCallback;
			
			FacebookAndroid.showDialog( dialogType, parameters );
			}
		);
	}
	
	void dialogSuccessCallback( string url )
	{
		FacebookManager.dialogCompletedWithUrlEvent -= dialogSuccessCallback;
		FacebookManager.dialogFailedEvent -= dialogFailedCallback;
		
		// The URL the dialog completed with is turned into the result dictionary by
		// parseQueryString.
		if( dialogCompleted != null )
			dialogCompleted( url.parseQueryString() );
	}
	
	void dialogFailedCallback( P31Error error )
	{
		FacebookManager.dialogCompletedWithUrlEvent -= dialogSuccessCallback;
		FacebookManager.dialogFailedEvent -= dialogFailedCallback;
		
		if( dialogCompleted != null )
		{
			// Failures reach the same callback as a dictionary with error, message and domain
			// keys, so callers tell success from failure by checking for the error key.
			dialogCompleted( new Dictionary<string, string>()
			{
				{ "error", error.code.ToString() },
				{ "message", error.message },
				{ "domain", error.domain }
			} );
		}
	}
	#endregion
	#region App Requests
    public void ShowAppRequestsDialog(string message, Action<Dictionary<string, string>> onComplete) {
		//https://developers.facebook.com/docs/games/requests/v2.3
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // The request is routed through ShowDialog, so it also waits for a login when no session
        // exists.
        parameters.Add("app_id", applicationId);
        parameters.Add("message", message);
        ShowDialog("apprequests", parameters, onComplete);
    }

    #endregion
    #region Share Dialog
    public void ShareDialog(Dictionary<string, object> parameters, Action<Dictionary<string, string>> onComplete)
    {
        // Unlike ShowDialog, the share dialog opens without going through checkAndAskLogin.
        shareDialogCompleted = onComplete;

        FacebookManager.shareDialogSucceededEvent += shareDialogSuccessCallback;
        FacebookManager.shareDialogFailedEvent += shareDialogFailedCallback;

        FacebookAndroid.showFacebookShareDialog(parameters);

    }

    private void shareDialogSuccessCallback(Dictionary<string, object> dict)
    {
        FacebookManager.shareDialogSucceededEvent -= shareDialogSuccessCallback;
        FacebookManager.shareDialogFailedEvent -= shareDialogFailedCallback;

        if (shareDialogCompleted != null)
        {
            // The plugin reports values as objects. Each one is converted with ToString so the
            // caller gets the same string dictionary shape as the other dialogs.
            var r = dict.ToDictionary(k => k.Key, v => v.Value.ToString());
            shareDialogCompleted(r);
        }
    }

    void shareDialogFailedCallback(P31Error error)
    {
        FacebookManager.shareDialogSucceededEvent -= shareDialogSuccessCallback;
        FacebookManager.shareDialogFailedEvent -= shareDialogFailedCallback;

        shareDialogCompleted?.Invoke(new Dictionary<string, string>()
        {
            { "error", error.code.ToString() },
            { "message", error.message },
            { "domain", error.domain }
        });
    }
    #endregion

    #region Graph
    public void getMe(System.Action<FacebookMeResult> OnComplete, System.Action<string> OnGraphRequestError)
    {
        checkAndAskLogin(delegate () {
            // On success, the profile id is stored in User before OnComplete runs, so later calls
            // such as getScores can read it.
            Facebook.instance.getMe(delegate (string errorstring, FacebookMeResult res) {
                if (Client.debug)
                    Utils.logObject(res);
                if (errorstring != null && OnGraphRequestError != null)
                    OnGraphRequestError(errorstring);
                else
                {
                    User.SetFBId(res.id);
                    OnComplete(res);
                }
            });
        });        
    }

    
#endregion
    public void LoginAndRegisterMe(System.Action<FacebookMeResult> OnComplete, System.Action<Exception> OnLoginError, System.Action<string> OnGraphRequestError)
    {
        // Login failures go to OnLoginError and stop there. Only a successful login continues to
        // the profile request.
        Instance.Login(delegate (string accessToken, Exception error) {
            if (error != null) {
                OnLoginError?.Invoke(error);
                return;
            }

            getMe(OnComplete, OnGraphRequestError);
        });        
    }

    public void postImage(byte[] image, string message, System.Action<string, object> completionHandler)
    {
        checkAndAskLogin(delegate () {
            // fakebooking invokes the given callback immediately. The completion handler receives
            // null as its first argument and a dictionary with id and post_id entries.
            fakebooking("postImage", delegate () { completionHandler?.Invoke(null, new Dictionary<string, string>() {
                                                                                        { "id", "1000000000000001" }, 
                                                                                        { "post_id", "100000000000000_1000000000000002" } 
                                                                                    }); });
        });
    }

    public void postScore(int score, Action<bool> completionHandler)
    {
        // Without a logged-in user nothing is sent and completionHandler is never called.
        // getScores behaves the same way and reads the profile id stored by getMe.
        if (User.isFacebookLogged())
            Facebook.instance.postScore(score, completionHandler);
    }
    public void getScores( Action<string, object> onComplete)
    {
        if (User.isFacebookLogged())
            Facebook.instance.getScores(User.GetFBId(), onComplete);
    }

    private FB checkAndAskLogin(System.Action callback)
    {
        Debug.LogError("checkAndAskLogin fb logged: " + User.isFacebookLogged());
        // Without a session, callback runs only after both the login and the profile fetch
        // succeed. Login or graph errors are only logged, and the callback is dropped.
        if (!User.isFacebookLogged())
        {
            Debug.LogError("checkAndAskLogin asking to login");
            Instance.LoginAndRegisterMe(
                delegate (FacebookMeResult res)
                {
                    callback?.Invoke();
                },
                delegate (Exception loginExc)
                {
                    D.L("loginexc", LogType.Log);
                },
                delegate (string graphError)
                {
                    D.L("grapherror", LogType.Log);
                });
        }
        else
        {
            Debug.LogError("executing callback " + callback);
            callback?.Invoke();
        }

        // Returns the instance so that calls can be chained.
        return this;
    }

    private FB fakebooking(string what, System.Action callback)
    {
        // Runs the callback synchronously. The what label is not read.
        callback?.Invoke();

        return this;
    }

    public delegate void FBCallback<T, T1>(T obj, T1 obj1 );
    public delegate void FBErrorCallback<T>(T obj);
}
