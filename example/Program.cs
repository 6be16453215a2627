// The host's part: builds scene 0 as the Unity scene would, loads it, and turns typed commands
// into button presses, taps and frames.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>
	/// Names of parameterless GUIManager methods; a line equal to one is invoked on gui, followed
	/// by the tap sound.
	/// </summary>
	static readonly string[] buttons = { "Play", "Tutorial", "Restart", "ShowShopUI", "ShopChoose", "ShopUnlock", "ShopBack",
		"ShowLeaderboards", "BuyNoAds", "RestorePurchases", "Rate", "Share", "AdsTestSuite" };

	/// <summary>
	/// Reassigned by BuildScene on every load of scene 0, reloads included, so it refers to the
	/// latest GUIManager.
	/// </summary>
	public static GUIManager gui;

	public static void Main()
	{
		Start();
		for (string line; (line = Console.ReadLine()) != null;)
			Command(line);
	}

	// As a new process: nothing is left of an earlier start but the saved data.
	public static void Start()
	{
		// ToList snapshots the list, since Destroy removes from it; kept objects go too, and the
		// static fields below are reset by hand.
		foreach (var g in PlayerLoop.objects.ToList())
			UnityEngine.Object.Destroy(g);
		EconomyStart.instance = null;
		EconomyStart.unlock = false;
		// LoadScene only records a pending index, so the builder must be registered before the
		// first frame of Run invokes it.
		SceneManager.scenes[0] = BuildScene;
		SceneManager.LoadScene(0);
		// One second is 30 frames at the 1/30 s step; the first frame builds the scene and wakes
		// its behaviours, then runs Start and Update.
		PlayerLoop.Run(1f);
		Console.WriteLine(State());
	}

	public static void Command(string line)
	{
		line = line.Trim();
		// Half a second, 15 frames, unless a line starting with "wait " parses, e.g. "wait 2" runs
		// 60 frames.
		float seconds = 0.5f;
		string[] call = line.Split('.');
		// For a line like "Heros.Next", this is the first component whose type name, without
		// namespace, equals the part before the dot; its parameterless method is looked up next.
		var component = call.Length == 2 ? PlayerLoop.objects.SelectMany(g => g.components).FirstOrDefault(c => c.GetType().Name == call[0]) : null;
		var method = component?.GetType().GetMethod(call[1], Type.EmptyTypes);
		if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
		}
		else if (buttons.Contains(line))
		{
			typeof(GUIManager).GetMethod(line, Type.EmptyTypes).Invoke(gui, null);
			if (line == "ShowShopUI")
				GameManager.instance.LaunchShop();
			gui.PlayGuiTAP();
		}
		else if (method != null)
			method.Invoke(component, null);
		else if (line == "tap")
			Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		else if (line == "space")
			Input.keyDown = KeyCode.Space;
		else
		{
			Console.WriteLine("unknown command: " + line);
			return;
		}
		// Touches or a key set above count only in the first of these frames, because Frame clears
		// both at its end.
		PlayerLoop.Run(seconds);
		Console.WriteLine(State());
	}

	public static string State()
	{
		var game = GameManager.instance;
		var hero = HeroManager.instance;
		var over = gui.GameOverUI;
		// A panel is listed when its local y is exactly 0, where Show's tween ends; panels
		// mid-tween or at hiddenY are left out.
		var panels = new[] { gui.StartUI.gameObject, gui.PlayUI.gameObject, gui.ContinueUI.gameObject, over.SCORE, gui.ShopUI.gameObject };
		return "state=" + game.GameState + " points=" + game.points + " best=" + Economy.GetHighScore()
			+ " coins=" + Economy.GetItemBalance(Economy.COINS) + " launches=" + EconomyStart.instance.LaunchesCount()
			+ " panels=" + string.Join(",", panels.Where(p => p.transform.localPosition.y == 0f).Select(p => p.name))
			+ " over=" + over.scoreText.text + "/" + over.highscoreText.text + " offer=" + over.SPECIAL.offer
			+ " shop=\"" + Heros.instance.heros[Heros.instance.selected].text + "\" hero=" + (hero.dead ? "dead" : hero.dropped ? "dropped" : "alive")
			+ " quote=\"" + (QuotePanel.instance.text.gameObject.activeSelf ? QuotePanel.instance.text.text : "") + "\""
			+ " troopers=" + string.Join(",", TroopersManager.instance.troopers.Select(t => t.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture)));
	}

	/// <summary>
	/// Objects added here are not woken until it returns, since the load sets PlayerLoop.loading;
	/// Frame then runs Awake and OnEnable for them.
	/// </summary>
	static void BuildScene()
	{
		Add<EconomyStart>("EconomyStart", null);
		Add<GameManager>("GameManager", null);
		// Heroes are built under HerosList so Heros.Awake finds them with GetComponentsInChildren,
		// in this order.
		var list = Add<Heros>("HerosList", null).gameObject;
		foreach (var item in Economy.Items)
		{
			var hero = Add<HeroObject>(item.name, list);
			hero.HeroID = item.id;
			// A t_attack trigger sends these messages to the hero object's behaviours at 0, 0.1
			// and 0.2 s after it.
			hero.gameObject.AddComponent<Animator>().clips["t_attack"] =
				new[] { (0f, "CantAttack"), (0f, "SetTrooperUnderAttack"), (0.1f, "AttackTrooper"), (0.2f, "CanAttack") };
			Add<SpriteRenderer>("Body", hero.gameObject);
			Add<SpriteRenderer>("Shadow", hero.gameObject);
		}
		gui = Add<GUIManager>("GUIManager", null);
		var canvas = gui.gameObject;
		gui.StartUI = Add<UIanimations>("start", canvas);
		gui.PlayUI = Add<UIanimations>("play", canvas);
		gui.ShopUI = Add<UIanimations>("shop", canvas);
		gui.ContinueUI = Add<ContinueShow>("continue", canvas);
		var over = gui.GameOverUI = Add<GameOverShow>("GameOverUI", canvas);
		over.SCORE = Node("gameover", over.gameObject);
		over.TOP = Node("TOP", over.gameObject);
		over.BOTTOM = Node("BOTTOM", over.gameObject);
		over.scoreText = Add<TextMeshProUGUI>("Score", over.SCORE);
		over.highscoreText = Add<TextMeshProUGUI>("Best", over.SCORE);
		over.SPECIAL = Add<SpecialButton>("SPECIAL", over.gameObject);
		gui.HerosList = list;
		Add<TroopersManager>("TroopersManager", null);
		var quote = Add<QuotePanel>("QuotePanel", null);
		quote.text = Add<TextMeshProUGUI>("Bubble", quote.gameObject);
		var sfx = Add<SfxManager>("SfxManager", null);
		sfx.source = sfx.gameObject.AddComponent<AudioSource>();
		var audio = Add<AudioManager>("AudioManager", null);
		audio.music = audio.gameObject.AddComponent<AudioSource>();
		audio.music.clip = new AudioClip { name = "music" };
		// Every AudioClip field of SfxManager gets a clip named after the field, so printed sounds
		// show which field played.
		foreach (var clip in typeof(SfxManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			clip.SetValue(sfx, new AudioClip { name = clip.Name });
		Add<AdsManager>("AdsManager", null);
		Add<IAPs>("IAPs", null);
		Add<PlayServicesHelper>("PlayServicesHelper", null);
		Add<ReloadManager>("ReloadManager", null);
	}

	static GameObject Node(string name, GameObject parent)
	{
		var node = new GameObject(name);
		if (parent != null)
			node.transform.SetParent(parent.transform, false);
		return node;
	}

	static T Add<T>(string name, GameObject parent) where T : Component, new() => Node(name, parent).AddComponent<T>();
}
