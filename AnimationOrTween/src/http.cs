using UnityEngine;
using System;
using System.Collections;

public class http {

	/// <summary>
	/// Calls back true when the game server answers, false when it doesn't.
	/// </summary>
	public static void TestConnection(Action<bool> callback){
		Utils.getCaller().StartCoroutine(_TestConnection(callback));
	}

	private static IEnumerator _TestConnection(Action<bool> callback){
		WWW www = new WWW(Server.url + "leaderboard");
		yield return www;
		callback(www.error == null);
	}
}
