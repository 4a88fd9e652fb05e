// The rules and error paths that the jobs rest on, related cases grouped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;
using Level = User.Achievement;

public class RuleTests
{
	public RuleTests() { Assert.NotNull(Shared.Game); }

	[Fact]
	public void UserLevelsFollowTheRecordAndRecordsAreChecked()
	{
		Shared.StartRound();
		PPCache.DeleteKey("record");
		// Record is deleted first, so each level below reflects the kick count alone.
		var levels = new List<Level>();
		foreach (int bump in new[] { 1, 2, 4, 6, 7, 10 })
		{
			// Setting Bump one below the target lets the next kick land exactly on it, giving
			// counts of 1, 2, 4, 6, 7 and 10.
			User.Bump = bump - 1;
			Shared.Run("kick 0.2");
			levels.Add(User.Level);
		}
		Assert.Equal(new[] { Level.INADEQUATE, Level.MEDIOCRE, Level.ACCEPTABLE, Level.WONDERFUL, Level.IMMENSE, Level.HEROIC }, levels);
		// With a record of 60, fifteen kicks rate only MEDIOCRE, while ten kicks rated HEROIC with
		// no record, so the level is judged against the record.
		PPCache.SetInt("record", 60);
		User.Bump = 14;
		Shared.Run("kick 0.2");
		Assert.Equal(Level.MEDIOCRE, User.Level);
		Shared.Run("ground");

		PPCache.SetInt("record", 5);
		User.Bump = 3;
		// A bump of 3 against a record of 5 is no record; CheckRecord(7) reports a new record and
		// stores 7.
		Assert.False(User.IsRecord());
		Assert.False(User.CheckRecord());
		Assert.True(User.CheckRecord(7));
		Assert.Equal(7, User.Record);
	}

	[Fact]
	public void PPCacheWritesThroughAndDeletes()
	{
		PPCache.SetInt("t_int", 7);
		PPCache.SetFloat("t_float", 0.5f);
		PPCache.SetString("t_string", "x");
		// Reloading proves each value reached the prefs file; missing or deleted keys return the
		// given default, and DeleteAll clears every type.
		Shared.ReloadPrefs();
		Assert.Equal(7, PlayerPrefs.GetInt("t_int"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("t_float"));
		Assert.Equal("x", PlayerPrefs.GetString("t_string"));
		Assert.Equal(3, PPCache.GetInt("t_missing", 3));
		PPCache.DeleteKey("t_int");
		Assert.False(PPCache.HasKey("t_int"));
		Assert.Equal(-1, PPCache.GetInt("t_int", -1));
		PPCache.DeleteAll();
		Assert.Equal("gone", PPCache.GetString("t_string", "gone"));
		Assert.Equal(2f, PPCache.GetFloat("t_float", 2f));
	}

	[Fact]
	public void TheNativeBackStack()
	{
		Shared.ToMenu();
		var calls = new List<string>();
		Utils.Action a = () => calls.Add("a");
		Utils.Action b = () => calls.Add("b");
		Utils.AddNativeBackButtonOp(a);
		Utils.AddNativeBackButtonOp(b);
		// Pushing b a second time does not add a second entry: two presses run b, then a.
		Utils.AddNativeBackButtonOp(b);
		Utils.onNativeBackButton();
		Utils.onNativeBackButton();
		Assert.Equal(new[] { "b", "a" }, calls);

		Utils.AddNativeBackButtonOp(a);
		// Adding b with the flag set returns a, the op that was on top before it.
		Assert.Same(a, Utils.AddNativeBackButtonOp(b, true));
		// After discarding, a press runs nothing and the count stays at 2; after
		// InitNativeBackButton, a press runs b again.
		Utils.DiscardNativeBackButton();
		Utils.onNativeBackButton();
		Assert.Equal(2, calls.Count);
		Utils.InitNativeBackButton();
		Utils.onNativeBackButton();
		Assert.Equal("b", calls.Last());
	}

	[Fact]
	public void UtilsConversions()
	{
		Color c = Utils.HexToColor("FF8000");
		// Six hex digits give an opaque colour: FF is 1, 80 is 128/255, 00 is 0, and alpha is 1.
		Assert.Equal((1f, 128 / 255f, 0f, 1f), (c.r, c.g, c.b, c.a));
		// The top byte of the integer is absent from the returned hex, which holds only the colour
		// digits.
		Assert.Equal("FF8000", Utils.ColorToHex(Utils.HexToColor(0x12FF8000)));
		Assert.Equal("F", Utils.hexEncrypt(5, 3));
		Assert.Equal("5", Utils.hexDecrypt("F", 3));
		// With the last argument true, inserted values are lowercased, so ITALY becomes italy.
		Assert.Equal("I made 12 juggles for italy", Utils.FormatString("I made {j} juggles for {n}", new Dictionary<string, string> { { "j", "12" }, { "n", "ITALY" } }, true));
		Utils.setCultureInfo(CultureInfo.InvariantCulture);
		// Under InvariantCulture, a whole amount prints without decimals and a fractional one
		// prints with two.
		Assert.Equal("1,234", Utils.formatCurrency(1234.0));
		Assert.Equal("1,234.50", Utils.formatCurrency(1234.5));
		Assert.Equal("5d41402abc4b2a76b9719d911017c592", Utils.md5("hello"));
		// A local time built from 86400 seconds maps back to 86400, so the conversion accounts for
		// the local zone.
		Assert.Equal(86400d, Utils.DateTimeToUnixTimestamp(DateTimeOffset.FromUnixTimeSeconds(86400).LocalDateTime));
	}

	[Fact]
	public void UtilsFilesAndTheImageCache()
	{
		string dir = Path.Combine(Path.GetTempPath(), "juggler-files-" + Guid.NewGuid().ToString("N"));
		// The directory does not exist yet; the write is expected to create it, and reading a
		// missing file returns null.
		Utils.WriteAllBytes(dir + "/a.bin", new byte[] { 1, 2, 3 });
		Assert.Equal(new byte[] { 1, 2, 3 }, Utils.ReadAllBytes(dir + "/a.bin"));
		Assert.Null(Utils.ReadAllBytes(dir + "/missing.bin"));

		string url = Server.url + "leaderboard";
		Texture2D downloaded = null, cached = null;
		Utils.GetImageFromUrl(url, Utils.getCaller(), t => downloaded = t);
		// Frames gives the download time to finish before the server is stopped.
		Shared.Game.Frames(0.1f);
		Shared.Game.server.Stop();
		// With the server stopped, the second fetch can only succeed from the cache; the server is
		// restarted before the asserts, so a failing check still leaves it running.
		Utils.GetImageFromUrl(url, null, t => cached = t, useCache: true);
		Shared.Game.server.Start();
		Assert.NotEmpty(downloaded.EncodeToPNG());
		Assert.Equal(downloaded.EncodeToPNG(), cached.EncodeToPNG());
		Directory.Delete(dir, true);
	}

	[Fact]
	public void EachMoveSlidesByRowAndOrderAndAMoveDuringAMoveIsDropped()
	{
		Shared.ToMenu();
		var menu = TransitionMenu.Instance;
		Vector3 Left(string command)
		{
			Shared.Run(command);
			return menu.getPreviousPanel().transform.localPosition;
		}
		// Each command returns the panel that was left; its position shows which way it slid: team
		// and options move vertically, leaderboard horizontally, and menu back the other way.
		Assert.Equal(new Vector3(0, -Screen.height), Left("team"));
		Assert.Equal(new Vector3(0, Screen.height), Left("menu"));
		Assert.Equal(new Vector3(-Screen.width, 0), Left("leaderboard"));
		Assert.Equal(new Vector3(Screen.width, 0), Left("menu"));
		Assert.Equal(new Vector3(0, Screen.height), Left("options"));
		Assert.Equal(new Vector3(0, -Screen.height), Left("menu"));

		GameManager.ChangeStatus(GameManager.GameStates.TEAM_SELECTION);
		// The second status change arrives while the first slide is still running and is dropped,
		// so after settling the team panel is current.
		GameManager.ChangeStatus(GameManager.GameStates.OPTIONS);
		Shared.Game.Settle(0.5f);
		Assert.Same(menu.PanelNational, menu.getCurrentPanel());
		// A move requested after settling goes through, shows the options panel and hides the team
		// panel.
		TransitionMenu.setScene(1, TransitionMenu.align.bottom);
		Shared.Game.Settle(0.5f);
		Assert.Same(menu.PanelOption, menu.getCurrentPanel());
		Assert.True(menu.PanelOption.gameObject.activeSelf);
		Assert.False(menu.PanelNational.gameObject.activeSelf);
	}

	[Fact]
	public void TheKickSpeedFollowsAccuracyOncePerPass()
	{
		Shared.StartRound();
		// Lower accuracy values give faster launches: 0.2 lands in 13 to 16, 0.5 in 10 to 12.9,
		// and 0.8 in 8 to 9.9.
		Assert.InRange(Shared.LaunchSpeed("0.2"), 13f, 16f);
		Assert.InRange(Shared.LaunchSpeed("0.5"), 10f, 12.9f);
		Assert.InRange(Shared.LaunchSpeed("0.8"), 8f, 9.9f);
		int bump = User.Bump;
		var bridge = GameObject.Find("Bridge").GetComponent<BoxCollider2D>();
		// Two trigger entries on the bridge during one pass count as a single bump.
		Game.Ball.SendMessage("OnTriggerEnter2D", bridge);
		Game.Ball.SendMessage("OnTriggerEnter2D", bridge);
		Assert.Equal(bump + 1, User.Bump);
		Shared.Run("ground");
	}

	[Fact]
	public void TheRefMapperKeepsTheFirstObjectOfEachId()
	{
		var mapper = new AzureWebApiJsonRefMapper();
		var first = new Dictionary<string, object> { { "$id", "1" } };
		mapper.Add(first);
		// The id is read from a string, an int or a long; a repeated id keeps the first object,
		// and a map without an id adds nothing.
		mapper.Add(new Dictionary<string, object> { { "$id", 1 } });
		mapper.Add(new Dictionary<string, object> { { "$id", 2L } });
		mapper.Add(new Dictionary<string, object> { { "name", "no id" } });
		Assert.Equal(new[] { 1, 2 }, mapper.references.Keys.OrderBy(k => k));
		Assert.Same(first, mapper.references[1]);
	}

	[Fact]
	public void FacebookCallsReachTheirCallbacks()
	{
		FB.Instance.Logout();
		P31Error declined = null;
		// declineLogin is static, so it is cleared in finally to keep later calls unaffected.
		FacebookAndroid.declineLogin = true;
		try { FB.Instance.Reauthorize(e => declined = e); }
		finally { FacebookAndroid.declineLogin = false; }
		Assert.NotNull(declined);
		FacebookMeResult me = null;
		FB.Instance.LoginAndRegisterMe(r => me = r, e => throw e, error => throw new Exception(error));
		Assert.True(User.isFacebookLogged());
		Assert.Equal(me.id, User.GetFBId());
		bool? posted = null;
		FB.Instance.postScore(12, ok => posted = ok);
		// Posting fails before reauthorizing and succeeds after it.
		Assert.False(posted);
		P31Error reauthorized = new P31Error();
		FB.Instance.Reauthorize(e => reauthorized = e);
		Assert.Null(reauthorized);
		FB.Instance.postScore(12, ok => posted = ok);
		Assert.True(posted);
		object scores = null;
		FB.Instance.getScores((error, s) => scores = s);
		Assert.Contains((List<Dictionary<string, object>>)scores, row => (int)row["score"] == 12);
		Dictionary<string, string> request = null;
		FB.Instance.ShowAppRequestsDialog("join me", r => request = r);
		Assert.Equal("join me", request["message"]);
		FB.Instance.Logout();
		Assert.NotEqual(me.id, User.GetFBId());
		posted = null;
		FB.Instance.postScore(1, ok => posted = ok);
		// After logout the score callback is never invoked, so posted stays null.
		Assert.Null(posted);
	}

	[Fact]
	public void AFailedDialogOrShareReachesTheCallbackWithTheError()
	{
		Dictionary<string, string> dialog = null, share = null;
		// An empty dialog name and a share without a link both report error 100 in the facebook
		// domain, with a non-empty message.
		FB.Instance.ShowDialog("", new Dictionary<string, string>(), r => dialog = r);
		FB.Instance.ShareDialog(new Dictionary<string, object> { { "name", "no link" } }, r => share = r);
		foreach (var result in new[] { dialog, share })
		{
			Assert.Equal("100", result["error"]);
			Assert.NotEmpty(result["message"]);
			Assert.Equal("facebook", result["domain"]);
		}
	}

	[Fact]
	public void TheViewportFollowsItsMarkers()
	{
		var root = new GameObject("ViewportTest");
		// The root stays inactive while the references are wired, so the viewport's startup code
		// sees them set once activated.
		root.SetActive(false);
		var source = Scene.Child(root, "Source", typeof(Camera)).GetComponent<Camera>();
		var topLeft = Scene.Child(root, "TopLeft").transform;
		var bottomRight = Scene.Child(root, "BottomRight").transform;
		topLeft.localPosition = new Vector3(-1f, 2.5f);
		bottomRight.localPosition = new Vector3(1f, -2.5f);
		var viewport = Scene.Child(root, "Viewport", typeof(Camera), typeof(UIViewport)).GetComponent<UIViewport>();
		viewport.sourceCamera = source;
		viewport.topLeft = topLeft;
		viewport.bottomRight = bottomRight;
		root.SetActive(true);
		Engine.Step();
		var camera = viewport.GetComponent<Camera>();
		Assert.Equal(new Rect(1f / 3f, 0.25f, 1f / 3f, 0.5f), camera.rect);
		Assert.Equal(0.5f, camera.orthographicSize);
		// Moving a marker changes the camera rect on the next step.
		bottomRight.localPosition = new Vector3(2f, -3.5f);
		Engine.Step();
		Assert.Equal(new Rect(1f / 3f, 0.15f, 0.5f, 0.6f), camera.rect);
		UnityEngine.Object.Destroy(root);
	}

	class Single : PrefabSingleton<Single> { }

	[Fact]
	public void ASecondSingletonLeavesTheFirstInPlace()
	{
		var first = new GameObject("First").AddComponent<Single>();
		new GameObject("Second").AddComponent<Single>();
		// The second component's GameObject is destroyed, and Instance keeps the first.
		Assert.Null(GameObject.Find("Second"));
		Assert.Same(first, Single.Instance);
		// The first is destroyed so that later tests do not find it.
		UnityEngine.Object.Destroy(first.gameObject);
	}

	static IEnumerable<object> Listeners(Type type, string name)
	{
		// Reads a private static delegate field by reflection and returns the target object of
		// each handler.
		var handlers = (Delegate)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		return handlers.GetInvocationList().Select(d => d.Target);
	}

	[Fact]
	public void ADestroyedMenuOrGamePanelStopsListening()
	{
		Shared.ToMenu();
		User.Bump = 0;
		var menu = UnityEngine.Object.Instantiate(UnityEngine.Object.FindObjectOfType(typeof(FixedMenu))) as FixedMenu;
		var game = (GameObject)UnityEngine.Object.Instantiate(TransitionMenu.Instance.GamePanel.gameObject);
		game.SetActive(true);
		// The step lets the copies run their startup before they are destroyed.
		Engine.Step();
		UnityEngine.Object.Destroy(menu.gameObject);
		UnityEngine.Object.Destroy(game);
		var listeners = Listeners(typeof(GameManager), "OnStatusChange").Concat(Listeners(typeof(BallManagerMove), "OnBallKicked"));
		// A destroyed UnityEngine.Object compares equal to null, so any handler left on a
		// destroyed copy fails the test.
		Assert.DoesNotContain(listeners, t => t is UnityEngine.Object o && o == null);
	}
}
