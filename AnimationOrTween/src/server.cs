using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// The ResponsePackage argument is optional and defaults to null.
/// </summary>
public delegate void NetworkCallback (object response, string json, ResponsePackage resp = null);
public delegate void NetworkErrorCallback (WWW www, ResponsePackage response = null);
public delegate void NetworkWWWCallback (WWW www);

/// <summary>
/// Four unsigned 32-bit words held together as one value.
/// </summary>
struct ABCDStruct
{
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}

/// <summary>
/// The game server's client. Requests run as coroutines on Utils.getCaller().
/// </summary>
public class Server
{
	/// <summary>
	/// The game server's address, ending in '/'. The host points it at its server.
	/// </summary>
	public static string url = "";

	/// <summary>
	/// Hands every team's total, highest first, to onComplete, or the request to onError.
	/// </summary>
	public static void GetLeaderboard(Action<List<MLeaderBoardWCJ>> onComplete, NetworkErrorCallback onError = null)
	{
		Utils.getCaller().StartCoroutine(_GetLeaderboard(onComplete, onError));
	}

	private static IEnumerator _GetLeaderboard(Action<List<MLeaderBoardWCJ>> onComplete, NetworkErrorCallback onError)
	{
		WWW www = new WWW(url + "leaderboard");
		yield return www;
		if (www.error != null)
		{
			D.L("GetLeaderboard: " + www.error, LogType.Warning);
			if (onError != null)
				onError(www);
			yield break;
		}
		JsonData rows = JsonMapper.ToObject(www.text);
		List<MLeaderBoardWCJ> leads = new List<MLeaderBoardWCJ>();
		for (int i = 0; i < rows.Count; i++)
		{
			leads.Add(new MLeaderBoardWCJ { Team = (User.Teams)(int)rows[i]["team"], Score = (int)rows[i]["score"] });
		}
		onComplete(leads.OrderByDescending(lead => lead.Score).ToList());
	}

	/// <summary>
	/// Sends User.ToSend juggles and User.RecordToSend for User.Team; both are cleared once the
	/// server has taken them, and otherwise wait for the next round.
	/// </summary>
	public static void SendResultLeaderboard()
	{
		Utils.getCaller().StartCoroutine(_SendResultLeaderboard());
	}

	private static IEnumerator _SendResultLeaderboard()
	{
		WWWForm form = new WWWForm();
		form.AddField("team", (int)User.Team);
		form.AddField("juggles", User.ToSend);
		form.AddField("record", User.RecordToSend);
		WWW www = new WWW(url + "result", form);
		yield return www;
		if (www.error == null)
		{
			User.ToSend = 0;
			User.RecordToSend = 0;
		}
		else
		{
			D.L("SendResultLeaderboard: " + www.error, LogType.Warning);
		}
	}
}
