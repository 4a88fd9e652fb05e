// The game's start: a console program that does the engine's part. It builds the scene, starts the
// game server stand-in, runs frames and turns typed commands into the input the engine would deliver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using UnityEngine;

/// <summary>
/// Owns the HTTP server for as long as the game runs. The constructor prepares the folder, the
/// server and the scene, in that order, and Dispose stops the server.
/// </summary>
public class Game : IDisposable
{
	/// <summary>
	/// One engine step is 1/60 s. Frames, Settle and Kick all count time in steps of this size.
	/// </summary>
	public const float Frame = 1f / 60f;
	public readonly GameServer server;

	public Game(string prefsFolder, int port)
	{
		Application.persistentDataPath = prefsFolder;
		server = new GameServer(port);
		server.Start();
		// Must come before Scene.Build, because code run while the scene wakes can call
		// http.TestConnection. That call appends "leaderboard" to this url, which ends in "/",
		// giving the path /leaderboard that the server answers.
		Server.url = server.Url;
		Scene.Build();
		// Lets the opening transitions finish before the first screen is described.
		Settle(0.5f);
	}

	public static void Main(string[] args)
	{
		// The first argument is the prefs folder and the second the port. Without them it uses a
		// folder in the temp directory and a free port. int.Parse throws if the second argument is
		// not a number.
		string prefs = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "juggler-prefs");
		using (var game = new Game(prefs, args.Length > 1 ? int.Parse(args[1]) : FreePort()))
		{
			Console.WriteLine(game.Describe());
			string line;
			// Stops at the end of input, when ReadLine gives null, or once Engine.quitRequested is
			// set. Blank lines are skipped, which keeps Run from getting an empty command.
			while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length > 0) Console.WriteLine(game.Run(line));
			}
		}
	}

	public static int FreePort()
	{
		// Port 0 asks the system for any unused port. The port number is read back and the
		// listener released so that GameServer can bind it.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

	public static GameObject Ball { get { return Find<BallManagerMove>().gameObject; } }

	/// <summary>Carries out one command and answers with the screen that follows it.</summary>
	public string Run(string command)
	{
		// Precondition: command holds at least one word, otherwise words[0] throws.
		var words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// With a single word, arg is "". Number then fails on it and the command answers with its
		// usage text.
		string arg = words.Length > 1 ? words[1] : "";
		string extra = null;
		switch (words[0])
		{
			case "team": GameManager.ChangeStatus(GameManager.GameStates.TEAM_SELECTION); break;
			case "leaderboard": GameManager.ChangeStatus(GameManager.GameStates.LEADERBOARD); break;
			case "options": GameManager.ChangeStatus(GameManager.GameStates.OPTIONS); break;
			case "menu": GameManager.Instance.Menu(); break;
			case "pick":
				var national = Find<NationalPanel>();
				if (national == null) return "the team panel is not on screen";
				if (!int.TryParse(arg, out _)) return "pick needs a flag number";
				// For example, "pick 7" looks for Scroll/Grid/National_7 under the team panel.
				var flag = national.transform.Find("Scroll/Grid/National_" + arg);
				if (flag == null) return "the team panel has no flag " + arg;
				national.OnClickNational(flag.gameObject);
				break;
			case "play":
				// The team panel's play button is tried first. Otherwise the ended panel's replay
				// goes through GameManager.Play, which moves to STARTING.
				if (Find<NationalPanel>() != null) Find<NationalPanel>().OnPlayBtn();
				else if (Find<EndedPanel>() != null) GameManager.Instance.Play();
				else return "there is no play button on screen";
				break;
			case "tap":
				if (GameObject.Find("TapToStart") == null) return "nothing to tap";
				// Tapping jumps straight to STARTED, and only while a TapToStart object can be
				// found.
				GameManager.ChangeStatus(GameManager.GameStates.STARTED);
				break;
			case "kick":
				if (!Number(arg, out float d)) return "kick needs a number";
				if (GameManager.Status != GameManager.GameStates.STARTED) return "no round is on";
				// Setting extra skips the Settle below, because Kick has already stepped frames
				// until the ball came back.
				extra = Kick(d);
				break;
			// Sends the ball the same message a landing on Ground would, with a collision naming
			// that object.
			case "ground": Ball.SendMessage("OnCollisionEnter2D", new Collision2D(GameObject.Find("Ground"))); break;
			case "audio":
				if (Find<OptionsPanel>() == null) return "the options are not on screen";
				Find<OptionsPanel>().ToggleAudio();
				break;
			case "share":
				if (Find<EndedPanel>() == null) return "the ended panel is not on screen";
				Find<EndedPanel>().Share();
				break;
			case "logo": Find<LogoManager>()?.OnClickLogo(); break;
			case "back": Engine.PressKey(KeyCode.Escape); break;
			case "pause": Engine.Broadcast("OnApplicationPause", true); break;
			case "resume": Engine.Broadcast("OnApplicationPause", false); break;
			case "server":
				// "server off" stops the server. Any other argument, or none, starts it, and Start
				// does nothing while it is already running.
				if (arg == "off") server.Stop();
				else server.Start();
				break;
			case "wait":
				if (!Number(arg, out float seconds)) return "wait needs a number";
				Frames(seconds);
				break;
			case "quit": Application.Quit(); break;
			default: return "unknown command: " + command.Trim();
		}
		// Every command except kick runs at least 1.5 s and then waits for the tweens, so the
		// description shows the screen after its transition.
		if (extra == null) Settle(1.5f);
		return (extra == null ? "" : extra + "\n") + Describe();
	}

	static bool Number(string text, out float value)
	{
		// The invariant culture makes "0.5" parse the same on every locale. NumberStyles.Float
		// also allows a sign and an exponent.
		return float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
	}

	/// <summary>The ball meets the bridge with its bottom d bridge-heights below the bridge's top.</summary>
	string Kick(float d)
	{
		var ball = Ball;
		var body = ball.GetComponent<Rigidbody2D>();
		var circle = ball.GetComponent<CircleCollider2D>();
		var bridge = GameObject.Find("Bridge");
		var box = bridge.GetComponent<BoxCollider2D>();
		// Bridge height in the ball's space. With Scene's bridge (size.y 0.5, scale 1) it is 0.5.
		float height = box.size.y * bridge.transform.localScale.y;
		// Top edge of the box. With the bridge at y 0 and centre 0, top = 0 + (0 + 0.25) × 1 =
		// 0.25.
		float top = bridge.transform.localPosition.y + (box.center.y + box.size.y / 2f) * bridge.transform.localScale.y;
		// Puts the ball's lowest point d heights below that top. For example, d = 0.5 puts the
		// bottom at 0.25 − 0.25 = 0, so a centred circle of radius r sits at y = r.
		float y = top - d * height - (circle.center.y - circle.radius) * ball.transform.localScale.y;
		ball.transform.localPosition = new Vector3(ball.transform.localPosition.x, y, 0f);
		// The ball is given a falling velocity before the trigger message, as if it dropped onto
		// the bridge.
		body.velocity = new Vector2(0f, -3f);
		ball.SendMessage("OnTriggerEnter2D", box);
		// Read right after the trigger handler ran and before any frame, so this is the speed the
		// kick set.
		string said = "launch speed: " + body.velocity.y.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
		Engine.Step(Frame);
		// Steps until the ball turns kinematic, 10 s pass, or it is falling again at or below its
		// start height. If the kick left the velocity at −3, the first step already meets that
		// last test and the loop ends at once.
		for (float t = 0f; !body.isKinematic && t < 10f && !(body.velocity.y < 0f && ball.transform.localPosition.y <= y); t += Frame)
			Engine.Step(Frame);
		return said;
	}

	public void Frames(float seconds)
	{
		// About 90 steps for 1.5 s; float accumulation of t can add one more. Zero or negative
		// seconds runs no step.
		for (float t = 0f; t < seconds; t += Frame) Engine.Step(Frame);
	}

	/// <summary>Runs frames for at least the given time, then until no tween is running, ten seconds at most.</summary>
	public void Settle(float seconds)
	{
		Frames(seconds);
		for (float t = 0f; t < 10f && Moving(); t += Frame) Engine.Step(Frame);
	}

	static bool Moving()
	{
		// Any enabled UITweener counts as moving, because tweens disable themselves once finished.
		return UnityEngine.Object.FindObjectsOfType(typeof(UITweener)).Cast<UITweener>().Any(tween => tween.enabled);
	}

	/// <summary>The status, the current panel, each active label on it as "path: text", and on the Game panel the ball's sprite.</summary>
	public string Describe()
	{
		var panel = TransitionMenu.Instance.getCurrentPanel();
		var parts = new List<string> { "[" + GameManager.Status + "] " + panel.name };
		foreach (var label in panel.GetComponentsInChildren<UILabel>())
		{
			string path = label.name;
			// Builds the label's path up to the panel. A label deeper down gives, for example,
			// "Container/Score/num", and one directly under the panel gives its name alone.
			for (var t = label.transform.parent; t != panel.transform; t = t.parent) path = t.name + "/" + path;
			parts.Add(path + ": " + label.text);
		}
		// The ball sprite is only shown while the Game panel is current, since BallManagerMove is
		// looked up only then.
		if (panel == TransitionMenu.Instance.GamePanel) parts.Add("ball: " + Ball.GetComponent<SpriteRenderer>().sprite.name);
		return string.Join(" | ", parts);
	}

	public void Dispose() { server.Stop(); }
}
