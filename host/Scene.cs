// The scene that the engine would load, built in code with the game's own components, and the
// prefabs that Resources serves.
using System;
using UnityEngine;

/// <summary>
/// Builds the whole scene inactive so that every reference is wired before anything wakes. It also
/// registers three prefabs under the names Resources is asked for.
/// </summary>
public static class Scene
{
	/// <summary>The object at path below parent, made with the given components where missing.</summary>
	public static GameObject Child(GameObject parent, string path, params Type[] components)
	{
		// Walks the path one segment at a time, reusing an existing child or making one. For
		// example, Label(game, "PivotAdv/Counter/num") reuses PivotAdv and creates Counter and
		// num.
		Transform t = parent.transform;
		foreach (var part in path.Split('/'))
		{
			var next = t.Find(part);
			if (next == null)
			{
				next = new GameObject(part).transform;
				// Parenting here lets a later call with the same path find this object instead of
				// making a duplicate.
				next.parent = t;
			}
			t = next;
		}
		// Components are added on every call, so naming one again for a path that already has it
		// adds a second copy.
		foreach (var c in components) t.gameObject.AddComponent(c);
		return t.gameObject;
	}

	static UILabel Label(GameObject parent, string path, string text = "")
	{
		var label = Child(parent, path, typeof(UILabel)).GetComponent<UILabel>();
		label.text = text;
		return label;
	}

	static GameObject Panel(GameObject parent, string name, int order, TransitionMenu.align alignment, Type script, bool active)
	{
		// Each panel gets UIPanel and TransitionMenuPanel, plus its own script when one is given.
		// Its activity is set last, after order and alignment.
		var go = Child(parent, name, typeof(UIPanel), typeof(TransitionMenuPanel));
		if (script != null) go.AddComponent(script);
		var panel = go.GetComponent<TransitionMenuPanel>();
		panel.order = order;
		panel.alignment = alignment;
		go.SetActive(active);
		return go;
	}

	static void RankPrefab(string path)
	{
		// The prefab is named after the last path segment: "Prefabs/RankItemList" gives
		// "RankItemList".
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Engine.RegisterResource(path, go);
		go.AddComponent<RankItem>();
		// These children match the paths RankItem._Configure reads: Rank, Name, Score, Flag and
		// Background.
		Label(go, "Rank");
		Label(go, "Name");
		Label(go, "Score");
		Child(go, "Flag", typeof(UISprite));
		Child(go, "Background", typeof(UISprite)).GetComponent<UISprite>().spriteName = "row-alternate";
	}

	/// <summary>Registers the prefabs, builds the scene and wakes it as the engine's load would.</summary>
	public static void Build()
	{
		var template = new GameObject("ItemTemplate");
		Engine.RegisterResource("Prefabs/ItemTemplate", template);
		Child(template, "Flag", typeof(UISprite));
		Label(template, "Label");
		RankPrefab("Prefabs/RankItemList");
		RankPrefab("Prefabs/MiniRankItemList");

		var root = new GameObject("Scene");
		// Kept inactive while it is assembled, so no Awake runs before the menu panels, menu light
		// and ball sprites are assigned.
		root.SetActive(false);
		Child(root, "UICamera", typeof(Camera)).tag = "UICamera";
		Child(root, "GameManager", typeof(GameManager));
		Child(root, "SoundManager", typeof(SoundManager));
		Child(root, "KeyListener", typeof(KeyListener));
		Child(root, "AdvManager", typeof(AdvManager));
		var fixedMenu = Child(root, "FixedMenu", typeof(FixedMenu));
		// Assigned while the root is inactive, so the light is set before FixedMenu wakes.
		fixedMenu.GetComponent<FixedMenu>().menuLight = Child(root, "MenuLight");
		Child(fixedMenu, "Top", typeof(UITexture));
		Child(fixedMenu, "Bottom", typeof(UITexture));
		Child(root, "BackButton", typeof(BackButtonGui));

		var menu = Child(root, "TransitionMenu", typeof(TransitionMenu)).GetComponent<TransitionMenu>();
		var ui = menu.gameObject;

		// Only Splash and Game start active. The others are switched on later by the menu.
		var splash = Panel(ui, "Splash", 1, TransitionMenu.align.center, null, true);
		Child(splash, "Logo", typeof(LogoManager));

		var game = Panel(ui, "Game", 2, TransitionMenu.align.center, typeof(StartPanel), true);
		// Run's "tap" command finds this label by its name, TapToStart.
		Label(game, "TapToStart", "Tap to start");
		Label(game, "GameOver", "Game over");
		Child(game, "PivotAdv", typeof(UIWidget));
		Label(game, "PivotAdv/Counter/num");
		Label(game, "PivotAdv/Record/num");
		Child(game, "PivotAdv/National", typeof(UISprite));
		Child(game, "Chart", typeof(UIGrid), typeof(RealtimeChart));

		var ended = Panel(ui, "Ended", 3, TransitionMenu.align.center, typeof(EndedPanel), false);
		Label(ended, "Container/Score/num");
		Label(ended, "Container/Record/num");
		Label(ended, "Container/Record/New", "New record!");

		var leaderboard = Panel(ui, "Leaderboard", 4, TransitionMenu.align.center, typeof(LeaderboardPanel), false);
		// The leaderboard rows stack downward: the stub grid puts child i at y = −i × cellHeight.
		Child(leaderboard, "Scroll/Grid", typeof(UIGrid)).GetComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		Child(leaderboard, "Wait/Ball", typeof(UISprite));
		Child(leaderboard, "Wait", typeof(WaitPanel));

		var team = Panel(ui, "Team", 1, TransitionMenu.align.top, typeof(NationalPanel), false);
		Child(team, "Scroll/Grid", typeof(UIGrid), typeof(UICenterOnChild));

		var options = Panel(ui, "Options", 1, TransitionMenu.align.bottom, typeof(OptionsPanel), false);
		Child(options, "ScrollView", typeof(UIScrollView));
		Label(options, "ScrollView/Container/Version", "Version " + Client.versionName);
		Child(options, "Footer/BtnAudio/Sprite", typeof(UISprite));

		// The menu's panel fields are filled before activation, so TransitionMenu can use them as
		// soon as it wakes.
		menu.PanelSplash = splash.GetComponent<TransitionMenuPanel>();
		menu.GamePanel = game.GetComponent<TransitionMenuPanel>();
		menu.PanelEnded = ended.GetComponent<TransitionMenuPanel>();
		menu.PanelLeaderboard = leaderboard.GetComponent<TransitionMenuPanel>();
		menu.PanelNational = team.GetComponent<TransitionMenuPanel>();
		menu.PanelOption = options.GetComponent<TransitionMenuPanel>();

		var ball = Child(root, "Ball", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(BallManagerMove));
		ball.transform.localPosition = new Vector3(0f, 3f, 0f);
		var move = ball.GetComponent<BallManagerMove>();
		move.balls = new[] { new Sprite("ball_classic"), new Sprite("ball_star") };
		move.zombie = new Sprite("zombie");
		move.alien = new Sprite("alien");
		// The ball starts with the first of its sprites, which Describe reports by name.
		ball.GetComponent<SpriteRenderer>().sprite = move.balls[0];
		var bridge = Child(root, "Bridge", typeof(BoxCollider2D));
		bridge.layer = 10;
		// Run's Kick finds this object by the name "Bridge" and reads this size. At scale 1 that
		// gives a height of 0.5 and a top at 0.25.
		bridge.GetComponent<BoxCollider2D>().size = new Vector2(2f, 0.5f);
		var ground = Child(root, "Ground", typeof(BoxCollider2D));
		ground.layer = 12;
		// Ground sits at y −6, well below the ball's start at y 3.
		ground.transform.localPosition = new Vector3(0f, -6f, 0f);

		// Activating the root wakes the whole built scene at once.
		root.SetActive(true);
	}
}
