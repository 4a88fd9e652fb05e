/*
 * Forwards analytics calls from the game to the Android FlurryAgent Java class through Unity's JNI
 * bridge. Awake sets the version name and the session continue time, then opens a session. Pause
 * and resume close and reopen the session unless Client.debug is true, and quitting always closes
 * it. Every public method returns the same instance so calls can be chained, and each one reaches
 * Java through the lazily built cls_FlurryAgent handle. Dictionary parameters are copied entry by
 * entry into a fresh java.util.HashMap before the call, and the Java objects built along the way
 * are released by using blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class Flurry : InstantiatedSingleton<Flurry>
{	
	
	/// <summary>
	/// Session continue time in seconds, passed by Awake to SetSessionContinueSeconds, so 10
	/// becomes 10000 ms.
	/// </summary>
	const int sessionDuration = 10;
	/// <summary>
	/// Static so that OnApplicationPause can reopen a session with the same key Awake stored.
	/// </summary>
	static string applicationKey;

	AndroidJavaClass androidFlurryAgent;

	/// <summary>
	/// Creates the Java class handle on first use and keeps it in the instance, so later calls
	/// reuse one handle.
	/// </summary>
	private AndroidJavaClass cls_FlurryAgent {
		get {
			if (androidFlurryAgent == null) {
				androidFlurryAgent = new AndroidJavaClass("com.flurry.android.FlurryAgent");
			}
			return androidFlurryAgent;
		}
	}

	protected override void Awake(){
       
        //Need to call base (InstantiatedSingleton).Awake(); before anything else in Awake():
        base.Awake();
       
        // Runs before StartSession below, which opens the first session.
        SetVersion(Client.versionName);
        
        applicationKey = "YOUR_FLURRY_API_KEY";
       
        SetSessionContinueSeconds(sessionDuration);
        StartSession(applicationKey);
    }
    
    /// <summary>
    /// Does nothing when Client.debug is true; otherwise pausing ends the session and resuming
    /// starts one with the stored key.
    /// </summary>
    void OnApplicationPause(bool pause) {
        if (!Client.debug) {
            if (pause) {
                EndSession();
            } else {
                StartSession(applicationKey);
            }
        }
    }
    
    /// <summary>
    /// Ends the session whatever Client.debug says, unlike the pause handler.
    /// </summary>
    void OnApplicationQuit() {
        EndSession();
    }
    
    /// <summary>
    /// Looks up the running Android activity through UnityPlayer.currentActivity, passes it with
    /// the key to onStartSession, and disposes both Java references afterwards.
    /// </summary>
    public Flurry StartSession(string apiKey) {
        using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity")) {
            cls_FlurryAgent.CallStatic("onStartSession", activity, apiKey);
        }

        return this;
    }
    
    /// <summary>
    /// Mirrors StartSession but sends only the activity to onEndSession.
    /// </summary>
    public Flurry EndSession() {
        using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity")) {
            cls_FlurryAgent.CallStatic("onEndSession", activity);
        }
        return this;    
    }
    
    /// <summary>
    /// Passing a long makes Unity's bridge use a long parameter in the Java call signature; 10
    /// seconds goes over as 10000.
    /// </summary>
    public Flurry SetSessionContinueSeconds(int seconds) {
        long milliseconds = seconds * 1000;
        cls_FlurryAgent.CallStatic("setContinueSessionMillis", milliseconds);
        return this;	
    }

    public Flurry LogEvent(string eventId) {
		cls_FlurryAgent.CallStatic("logEvent", eventId);
		return this;
    }

	/// <summary>
	/// FlurryEvents pairs a timed jugglingTime event logged here with EndTimedEvent on the same id.
	/// </summary>
	public Flurry LogEvent(string eventId, bool timed) {
        cls_FlurryAgent.CallStatic("logEvent", eventId, timed);
        return this;	
    }
    
    /// <summary>
    /// Copies each pair into a new java.util.HashMap as Java strings, then logs the map with the
    /// event; an empty dictionary sends an empty map, and a null one throws in the foreach.
    /// </summary>
    public Flurry LogEvent(string eventId, Dictionary<string, string> parameters) {
        using(var aHashMap = new AndroidJavaObject("java.util.HashMap"))
        {
            // The put method ID is looked up once, and the two-slot args array is reused for every
            // entry.
            IntPtr putMethod = AndroidJNIHelper.GetMethodID(aHashMap.GetRawClass(),"put","(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
            object[] args = new object[2];
            foreach (KeyValuePair<string, string> item in parameters)
            {
                // Each Java string is disposed right after put; the Java map keeps its own
                // reference to it.
                using(var javaKey = new AndroidJavaObject("java.lang.String", item.Key)) {
                    using(var javaValue = new AndroidJavaObject("java.lang.String", item.Value)) {
                        args[0] = javaKey;
                        args[1] = javaValue;
                        AndroidJNI.CallObjectMethod(aHashMap.GetRawObject(), putMethod, AndroidJNIHelper.CreateJNIArgArray(args));
                    }
                }
            }	
                        
            cls_FlurryAgent.CallStatic("logEvent", 
                                       eventId, 
                                       aHashMap);
        }
        return this;
    }
    
    /// <summary>
    /// Builds the map the same way as the overload above, with timed appended to the logEvent call.
    /// </summary>
    public Flurry LogEvent(string eventId, Dictionary<string, string> parameters, bool timed) {
        using(AndroidJavaObject aHashMap = new AndroidJavaObject("java.util.HashMap"))
        {
            IntPtr putMethod = AndroidJNIHelper.GetMethodID(aHashMap.GetRawClass(),"put","(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
            object[] args = new object[2];
            foreach (KeyValuePair<string, string> item in parameters)
            {
                using(var javaKey = new AndroidJavaObject("java.lang.String", item.Key)) {
                    using(var javaValue = new AndroidJavaObject("java.lang.String", item.Value)) {
                        args[0] = javaKey;
                        args[1] = javaValue;
                        AndroidJNI.CallObjectMethod(aHashMap.GetRawObject(), putMethod, AndroidJNIHelper.CreateJNIArgArray(args));
                    }
                }
            }	
                        
            cls_FlurryAgent.CallStatic("logEvent", 
                                       eventId, 
                                       aHashMap, 
                                       timed);
        }
        return this;
    }

    public Flurry EndTimedEvent(string eventId) {
		cls_FlurryAgent.CallStatic("endTimedEvent", eventId);
		return this;
    }
    
    /// <summary>
    /// Builds the map the same way and sends it with endTimedEvent for the event id opened by a
    /// timed LogEvent.
    /// </summary>
    public Flurry EndTimedEvent(string eventId, Dictionary<string, string> parameters) {
        using(AndroidJavaObject aHashMap = new AndroidJavaObject("java.util.HashMap"))
        {
            IntPtr putMethod = AndroidJNIHelper.GetMethodID(aHashMap.GetRawClass(),"put","(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
            object[] args = new object[2];
            foreach (KeyValuePair<string, string> item in parameters)
            {
                using(var javaKey = new AndroidJavaObject("java.lang.String", item.Key)) {
                    using(var javaValue = new AndroidJavaObject("java.lang.String", item.Value)) {
                        args[0] = javaKey;
                        args[1] = javaValue;
                        AndroidJNI.CallObjectMethod(aHashMap.GetRawObject(), putMethod, AndroidJNIHelper.CreateJNIArgArray(args));
                    }
                }
            }	
                        
            cls_FlurryAgent.CallStatic("endTimedEvent",
                                       eventId, 
                                       aHashMap);
        }
        return this;
    }
    
    /// <summary>
    /// Only exception.Message reaches Java, wrapped in a new Throwable, so the exception's type and
    /// stack trace are not sent; errorId goes through as given and is null by default.
    /// </summary>
    public Flurry LogError(string message, Exception exception, string errorId = null) {
        using(var javaString = new AndroidJavaObject("java.lang.String", exception.Message)) {
            using(var javaThrowable = new AndroidJavaObject("java.lang.Throwable", javaString)) {
                cls_FlurryAgent.CallStatic("onError", errorId, message, javaThrowable);
            }	
        }
        return this;
    }
    
    /// <summary>
    /// Wraps the name in a java.lang.String before calling setVersionName; Awake calls this with
    /// Client.versionName.
    /// </summary>
    public Flurry SetVersion(string versionName) {
        using(AndroidJavaObject javaVersionName = new AndroidJavaObject("java.lang.String", versionName)) {
            cls_FlurryAgent.CallStatic("setVersionName", javaVersionName);
        }
        return this;
    }
    
    /// <summary>
    /// Wraps the id the same way as SetVersion before calling setUserId.
    /// </summary>
    public Flurry SetUserId(string userId) {
        using (AndroidJavaObject javaUserId = new AndroidJavaObject("java.lang.String", userId)) {
            cls_FlurryAgent.CallStatic("setUserId", javaUserId);
        }
        return this;
    }
}
