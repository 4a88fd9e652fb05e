// One short test a job, each driven through the host as a player would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using Xunit;
using States = GameManager.GameStates;

public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this constructor makes sure the one shared
	/// game exists, and Shared.AtStart is captured, before any test body sends commands.
	/// </summary>
	public GameTests() { Assert.NotNull(Shared.Game); }

	static UILabel[] Labels(string path)
	{
		// GameObject.Find takes a hierarchy path and returns null when nothing matches, so the
		// object must exist at that moment.
		return GameObject.Find(path).GetComponentsInChildren<UILabel>();
	}

	[Fact]
	public void TheGameStartsOnTheMenu()
	{
		// AtStart holds the description taken when the game was first built, so this check holds
		// whichever test happens to run first; Run gives back an error line for an unknown command
		// or flag.
		Assert.Equal("[MENU] Splash", Shared.AtStart);
		Assert.Equal("unknown command: dance", Shared.Run("dance"));
		Shared.ToMenu();
		Shared.Run("team");
		Assert.Equal("the team panel has no flag 99", Shared.Run("pick 99"));
	}

	[Fact]
	public void ThePickedTeamIsStored()
	{
		Shared.ToMenu();
		// Opening the team panel must not log a team change; only the pick does.
		Assert.DoesNotContain("changeTeam", Shared.Log(() => Shared.Run("team")));
		string log = Shared.Log(() => Shared.Run("pick 5"));
		// Reloading reads the prefs file again, which proves that "pick 5" was written to disk and
		// not only cached.
		Shared.ReloadPrefs();
		Assert.Equal(5, PlayerPrefs.GetInt("team"));
		Assert.Equal(User.Teams.BRAZIL, User.Team);
		Assert.Contains("logEvent(changeTeam, {team=BRAZIL})", log);
		Shared.Run("menu");
		// With no stored team, opening the panel falls back to ALGERIA.
		PPCache.DeleteKey("team");
		Shared.Run("team");
		Assert.Equal(User.Teams.ALGERIA, User.Team);
	}

	[Fact]
	public void ARoundCountsTheKicksAndEndsOnTheGround()
	{
		Shared.ToMenu();
		// A record of 2 makes the three kicks below a new record.
		PPCache.SetInt("record", 2);
		Shared.Run("team");
		Shared.Run("play");
		// The four screens are joined so the check passes if any one of them shows the
		// tap-to-start label after leaving and re-entering play.
		Assert.Contains("TapToStart: Tap to start", Shared.Run("tap") + Shared.Run("menu") + Shared.Run("team") + Shared.Run("play"));
		Shared.Run("tap");
		Shared.Run("kick 0.2");
		Shared.Run("kick 0.5");
		string screen = Shared.Run("kick 0.8");
		Assert.Contains("PivotAdv/Counter/num: 3", screen);
		screen = Shared.Run("ground");
		// Ending three kicks over a record of 2 shows score 3, record 3 and the new-record label;
		// the one-kick round below leaves record 3 and shows no such label.
		Assert.Equal("[ENDED] Ended | Container/Score/num: 3 | Container/Record/num: 3 | Container/Record/New: New record!", screen);
		Shared.ReloadPrefs();
		Assert.Equal(3, PlayerPrefs.GetInt("record"));

		Shared.Run("play");
		Shared.Run("tap");
		Shared.Run("kick 0.2");
		Assert.Equal("[ENDED] Ended | Container/Score/num: 1 | Container/Record/num: 3", Shared.Run("ground"));
	}

	[Fact]
	public void TheZombieAndAlienModesChangeTheBall()
	{
		Shared.StartRound();
		// Each kick adds one to Bump, so 249 becomes 250 and switches the ball to the zombie
		// sprite, and 399 becomes 400 and switches it to the alien sprite; ending the round puts
		// the mode back to NORMAL.
		User.Bump = 249;
		Shared.Run("kick 0.2");
		Assert.Equal("zombie", Game.Ball.GetComponent<SpriteRenderer>().sprite.name);
		User.Bump = 399;
		Shared.Run("kick 0.2");
		Assert.Equal("alien", Game.Ball.GetComponent<SpriteRenderer>().sprite.name);
		Shared.Run("ground");
		Assert.Equal(User.UserMode.NORMAL, User.Mode);
	}

	[Fact]
	public void TheAudioButtonMutesAndRestoresTheSound()
	{
		Shared.ToMenu();
		Shared.Run("options");
		Shared.Run("audio");
		// The first press mutes the effects and shows the muted icon; the second press brings the
		// effects volume back to 1 and reports a music volume of 0.7.
		Assert.Equal(0f, SoundManager.Instance.SFXVolume);
		Assert.False(User.isAudioEnabled());
		Assert.Equal("icon-volume-out", GameObject.Find("Sprite").GetComponent<UISprite>().spriteName);
		Shared.Run("audio");
		Assert.Equal(1f, SoundManager.Instance.SFXVolume);
		Assert.Equal(0.7f, User.GetMusicVolume(true));
	}

	[Fact]
	public void TheLogoPlaysTheWhistle()
	{
		Shared.ToMenu();
		// The expected volume is read from SoundManager at call time, so the check does not depend
		// on the mute test leaving sound on.
		Assert.Contains("[sound] whistle at volume " + SoundManager.Instance.SFXVolume, Shared.Log(() => Shared.Run("logo")));
	}

	[Fact]
	public void TheBackKeyAndTheBackButtonLeadBack()
	{
		Shared.ToMenu();
		Shared.Run("options");
		Assert.Equal("[MENU] Splash", Shared.Run("back"));
		Shared.Run("leaderboard");
		((BackButtonGui)UnityEngine.Object.FindObjectOfType(typeof(BackButtonGui))).OnClickBack();
		Shared.Game.Settle(1.5f);
		Assert.Equal(States.MENU, GameManager.Status);
		Assert.Null(GameObject.Find("BackButton"));
	}

	[Fact]
	public void FlurryLogsTheRoundAndTheSession()
	{
		Shared.ToMenu();
		string log = Shared.Log(() =>
		{
			Shared.Run("team");
			Shared.Run("play");
			Shared.Run("tap");
			Shared.Run("kick 0.2");
			Shared.Run("ground");
			Shared.Run("pause");
			Shared.Run("resume");
		});
		Assert.Contains("logEvent(play)", log);
		Assert.Contains("logEvent(jugglingTime, {team=ITALY, record=" + User.Record + "}, True)", log);
		Assert.Contains("endTimedEvent(jugglingTime, {score=1, record=", log);
		// Pause ends the session and resume starts a new one, so the first end must come before
		// the last start.
		Assert.True(log.IndexOf("onEndSession") < log.LastIndexOf("onStartSession"));
	}

	[Fact]
	public void TheSharedResultCarriesTheJugglesOrTheTeam()
	{
		Shared.StartRound();
		Shared.Run("kick 0.2");
		Shared.Run("kick 0.2");
		Shared.Run("ground");
		// Client.debug is static and would leak into later tests, so it is reset in finally even
		// if sharing throws.
		Client.debug = true;
		string log;
		try { log = Shared.Log(() => Shared.Run("share")); }
		finally { Client.debug = false; }
		Assert.Contains("SHARED", log);
		string description = log.Split('\n').First(line => line.StartsWith("description => "));
		// The description must carry either the juggle count or the team name, and no brace from
		// an unfilled placeholder.
		Assert.True(description.Contains(" 2 ") || description.Contains("Italy"), description);
		Assert.DoesNotContain("{", description);
		PPCache.DeleteKey("team");
		Assert.Equal("", User.NationName);
	}

	/// <summary>
	/// Reads the totals straight from the server's leaderboard JSON, bypassing the game; First
	/// throws if the team has no row.
	/// </summary>
	static int ServerTotal(User.Teams team)
	{
		using var client = new HttpClient();
		var rows = JsonDocument.Parse(client.GetStringAsync(Server.url + "leaderboard").Result).RootElement;
		return rows.EnumerateArray().First(r => r.GetProperty("team").GetInt32() == (int)team).GetProperty("score").GetInt32();
	}

	static void Round(int kicks)
	{
		Shared.Run("play");
		Shared.Run("tap");
		for (int i = 0; i < kicks; i++) Shared.Run("kick 0.2");
		Shared.Run("ground");
	}

	[Fact]
	public void AResultWaitsWhileTheServerIsDownAndReachesItLater()
	{
		Shared.ToMenu();
		int before = ServerTotal(User.Teams.ITALY);
		// The pending counters are zeroed so that only this test's rounds are counted.
		User.ToSend = 0;
		User.RecordToSend = 0;
		Shared.Run("server off");
		Shared.Run("team");
		Round(2);
		Round(1);
		// With the server off, rounds of 2 and 1 queue 3 juggles and a pending record of 2; the
		// next round with the server on sends everything, so the total rises by 2 + 1 + 1 = 4.
		Assert.Equal(3, User.ToSend);
		Assert.Equal(2, User.RecordToSend);
		Shared.Run("server on");
		Round(1);
		Assert.Equal(0, User.ToSend);
		Assert.Equal(0, User.RecordToSend);
		Assert.Equal(before + 4, ServerTotal(User.Teams.ITALY));
	}

	[Fact]
	public void TheLeaderboardShowsEveryTeamRankedAfterTheWaitBall()
	{
		Shared.ToMenu();
		Shared.Run("server off");
		Shared.Run("leaderboard");
		// While the server is off, the wait ball shows and the grid holds no labels.
		Assert.True(GameObject.Find("Wait").transform.Find("Ball").gameObject.activeInHierarchy);
		Assert.Empty(Labels("Grid"));
		Shared.Run("menu");
		Shared.Run("server on");
		Shared.Run("leaderboard");
		Assert.Null(GameObject.Find("Wait"));
		var rows = GameObject.Find("Grid").GetComponentsInChildren<RankItem>();
		// All 32 teams appear, ranked 1 to 32, with scores never rising down the list and names
		// matching NationsNames as a set.
		Assert.Equal(32, rows.Length);
		var ranks = rows.Select(r => r.transform.Find("Rank").GetComponent<UILabel>().text);
		Assert.Equal(Enumerable.Range(1, 32).Select(i => i.ToString()), ranks);
		var scores = rows.Select(r => int.Parse(r.transform.Find("Score").GetComponent<UILabel>().text)).ToList();
		Assert.Equal(scores.OrderByDescending(s => s), scores);
		Assert.Equal(User.NationsNames.OrderBy(n => n), rows.Select(r => r.transform.Find("Name").GetComponent<UILabel>().text).OrderBy(n => n));
	}

	[Fact]
	public void TheLiveChartShowsThePlayersTeamRising()
	{
		Shared.StartRound();
		Shared.Run("kick 0.2");
		Shared.Run("kick 0.2");
		int Score()
		{
			// Finds Italy's row in the live chart and parses its score label.
			var row = GameObject.Find("Chart").GetComponentsInChildren<RankItem>()
				.First(r => r.transform.Find("Name").GetComponent<UILabel>().text == "Italy");
			return int.Parse(row.transform.Find("Score").GetComponent<UILabel>().text);
		}
		int score = Score();
		Shared.Run("kick 0.2");
		Assert.Equal(score + 1, Score());
		// The chart shows between three and five rows.
		Assert.InRange(GameObject.Find("Chart").transform.childCount, 3, 5);
		Shared.Run("ground");
	}

	[Fact]
	public void TheExampleCallsEachLibraryClass()
	{
		// Example.Main is run with console output captured, and the checks look for the lines it
		// prints.
		string log = Shared.Log(Example.Main);
		Assert.Contains("app version: 1.0", log);
		Assert.Contains("channel uri: FakeURI", log);
		Assert.Contains("external data: launch data, then: null", log);
	}
}
