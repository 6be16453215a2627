/*
 * Runs the game headlessly and checks it through xUnit. Each test gets a new class instance. Its
 * constructor captures console output and starts the program against an empty data directory.
 * Tests then feed text commands through Program.Command and step frames with PlayerLoop.Frame.
 * They assert on the Program.State() summary and on the logged console lines (sounds, analytics,
 * schedules, intents). The assembly attribute turns off parallel runs because every test swaps the
 * process-wide console writer, sets an environment variable and uses the game's static singletons.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Holds every console line written since this test's constructor ran, so Count and Out cover
	/// the whole test.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	string Out => output.ToString();

	public GameTests()
	{
		Console.SetOut(output);
		NewDevice();
	}

	static void NewDevice()
	{
		// Each call points HEROGAME_DATA at a new uniquely named temp directory before starting,
		// so the start sees no files left by earlier ones; calling it mid-test stands for a second
		// device.
		Environment.SetEnvironmentVariable("HEROGAME_DATA", Path.Combine(Path.GetTempPath(), "herogame-" + Guid.NewGuid()));
		Program.Start();
	}

	/// <summary>
	/// Commands run in the given order, and only the state after the last one is returned.
	/// </summary>
	static string Run(params string[] commands)
	{
		foreach (var command in commands)
			Program.Command(command);
		return Program.State();
	}

	/// <summary>
	/// Steps one frame at a time until the condition holds, failing once 900 frames pass without
	/// it.
	/// </summary>
	static void Until(Func<bool> condition)
	{
		for (int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < 900);
			PlayerLoop.Frame();
		}
	}

	/// <summary>
	/// Reporting 10 first leaves best at 10 after an early death. Points are set after Play so the
	/// death outcome depends on them: 15 goes straight to game over, 20 offers a continue.
	/// </summary>
	static void Play(int points)
	{
		Economy.ReportHighScore(10);
		Run("Play");
		GameManager.instance.points = points;
	}

	/// <summary>
	/// Waits until the first trooper is within 3.5 units of x = 0 on either side.
	/// </summary>
	static void TrooperInReach() => Until(() => Mathf.Abs(TroopersManager.instance.First().transform.position.x) < 3.5f);
	static void HeroDead() => Until(() => HeroManager.instance.dead);
	/// <summary>
	/// n occurrences split the log into n + 1 pieces, e.g. "a x a" split on "a" gives 3 pieces, so
	/// 2.
	/// </summary>
	int Count(string text) => Out.Split(text).Length - 1;

	[Fact]
	public void FirstLaunchGivesVaderAndSchedulesTheGift()
	{
		Assert.Equal(1, Economy.GetItemBalance("vader"));
		Assert.Contains("launches=1 ", Program.State());
		// The gift is not scheduled at launch, only after about two seconds; 21600 seconds is six
		// hours, consistent with the later NextGiftTime check of more than five hours.
		Assert.Equal(0, Count("schedule("));
		Run("wait 2.1");
		Assert.Contains("schedule(21600,", Out);
	}

	[Fact]
	public void LaunchIsCountedOncePerProgramStart()
	{
		// Restart must keep the one EconomyStart object and not count a launch, while a new
		// Program.Start counts one and does not grant vader again.
		var economy = EconomyStart.instance;
		Run("Restart");
		Assert.Same(economy, EconomyStart.instance);
		Assert.Single(PlayerLoop.objects, g => g.GetComponent<EconomyStart>() != null);
		Assert.Contains("launches=1 ", Program.State());
		Program.Start();
		Assert.Contains("launches=2 ", Program.State());
		Assert.Equal(1, Economy.GetItemBalance("vader"));
	}

	[Fact]
	public void GiftIsCollectedOnceWhenDue()
	{
		// Across the three calls, only one gift's coins arrive: making nextGift due allows one
		// collection, which pushes the next gift past five hours.
		Economy.CollectGift();
		PlayerPrefs.SetString("nextGift", DateTime.Now.Ticks.ToString());
		Economy.CollectGift();
		Economy.CollectGift();
		Assert.Equal(Economy.GIFT_COINS, Economy.GetItemBalance(Economy.COINS));
		Assert.True(Economy.NextGiftTime() > DateTime.Now.AddHours(5));
	}

	[Fact]
	public void FirstPlayIsTheTutorialThenPlaySendsTroopers()
	{
		var state = Run("Play", "wait 2");
		Assert.Contains("state=Tutorial points=0 best=0 coins=0 launches=1 panels=play ", state);
		Assert.EndsWith("troopers=", state);
		Assert.Contains("hero=dropped", Run("HeroManager.AttackTutorial"));
		Assert.Matches("hero=alive.*troopers=.", Run("Play"));
		Assert.Contains("sound: startClip\nmusic on", Out);
	}

	[Fact]
	public void TapKillsTheTrooperInReach()
	{
		Play(0);
		TrooperInReach();
		// A successful attack flips the hero's x scale.
		float facing = HeroManager.instance.transform.localScale.x;
		Assert.Contains("points=1 ", Run("tap"));
		Assert.Equal(-facing, HeroManager.instance.transform.localScale.x);
		Assert.Equal(1, Count("sound: attackClip"));
	}

	[Fact]
	public void TapWhileLockedIsQueued()
	{
		Play(0);
		TrooperInReach();
		// The touch frame makes the first attack; the tap that follows must still yield a second
		// attack sound.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		PlayerLoop.Frame();
		Run("tap");
		Assert.Equal(2, Count("sound: attackClip"));
	}

	[Fact]
	public void MissDropsTheHeroUntilATrooperKillsHim()
	{
		Play(0);
		// Tapping with no trooper in reach is a miss that drops the hero.
		Assert.Contains("hero=dropped", Run("tap", "space"));
		Assert.Equal(1, Count("sound: attackClip"));
		HeroDead();
	}

	[Fact]
	public void DeathWithFewPointsEndsTheGame()
	{
		Play(15);
		HeroDead();
		// The dead hero ends up facing the side of the first trooper.
		Assert.Equal((int)TroopersManager.instance.First().side, Math.Sign(HeroManager.instance.transform.localScale.x));
		Assert.Contains("state=GameOver points=15 best=15 coins=0 launches=1 panels=gameover over=15/15 ", Run("wait 2"));
		Assert.Contains("sound: heroHitClip\nsound: dieClip\nmusic off", Out);
	}

	[Fact]
	public void ContinueIsOfferedOnce()
	{
		Play(20);
		HeroDead();
		Assert.Contains("state=Continue", Run("wait 1"));
		Assert.Contains("analytics: continueOption", Out);
		// Continuing keeps the 20 points without replaying the start sound, and a second death
		// goes straight to GameOver.
		Assert.Contains("state=GamePlay points=20 ", Run("ContinueShow.Continue"));
		Assert.Equal(1, Count("sound: startClip"));
		Assert.False(HeroManager.instance.dead);
		HeroDead();
		Assert.Equal(GameState.GameOver, GameManager.instance.GameState);
	}

	[Fact]
	public void NoThanksEndsTheGame()
	{
		Play(20);
		HeroDead();
		Assert.StartsWith("state=GameOver", Run("wait 1", "ContinueShow.NoThanks"));
	}

	[Fact]
	public void RestartReloadsTheStartMenuOnceThePanelIsIn()
	{
		Play(0);
		HeroDead();
		// Restart is refused while the game-over panel is still moving in; after a second it
		// returns to the start menu.
		Run("Restart");
		Assert.Contains("cant restart if gui blocked", Out);
		Assert.Contains("state=Start points=0 best=10 coins=0 launches=1 panels=start ", Run("wait 1", "Restart"));
		Assert.Equal("Vader", HeroManager.instance.name);
	}

	[Fact]
	public void StartScreenShowsTheHeroAndHisQuote()
	{
		Assert.Same(GameManager.instance.transform, HeroManager.instance.transform.parent);
		Assert.Equal(0f, HeroManager.instance.transform.position.x);
		Assert.Contains("panels=start ", Program.State());
		Assert.DoesNotContain("quote=\"\"", Program.State());
		Assert.Contains("sound: blaBlaClip", Out);
		Play(0);
		Assert.Contains("quote=\"\"", Program.State());
		// With the unlock flag set, Restart opens the shop instead of the start panel.
		EconomyStart.unlock = true;
		Assert.Contains("panels=shop ", Run("Restart"));
	}

	[Fact]
	public void SpecialButtonOffersWhatTheEconomyAllows()
	{
		Play(0);
		HeroDead();
		Assert.Contains("offer= ", Run("wait 2"));
		var special = Program.gui.GameOverUI.SPECIAL;
		// A due gift makes the special button worth showing; clicking it pays 25 coins. With 100
		// more coins the offer becomes UNLOCK, which opens the shop.
		PlayerPrefs.SetString("nextGift", DateTime.Now.Ticks.ToString());
		Assert.True(special.Show() > 0f);
		Assert.Contains("coins=25 ", Run("SpecialButton.Click"));
		Economy.GiveItem(Economy.COINS, 100);
		special.Show();
		Assert.Equal(SpecialButton.UNLOCK, special.offer);
		Assert.Contains("panels=shop ", Run("SpecialButton.Click"));
	}

	[Fact]
	public void ShopUnlocksAndEquipsAHero()
	{
		Assert.Contains("state=Shop", Run("ShowShopUI", "ShopUnlock"));
		var heros = Heros.instance.heros;
		Assert.Equal("<sprite=0>100", heros[1].text);
		var sprites = heros[1].GetComponentsInChildren<SpriteRenderer>();
		// A locked hero's first sprite is drawn nearly black, its second white.
		Assert.Equal(new Color(0.02f, 0.02f, 0.02f), sprites[0].color);
		Assert.Equal(Color.white, sprites[1].color);
		Economy.GiveItem(Economy.COINS, 100);
		// The unlocked hero is read from the returned state: index 1 if it names Samurai,
		// otherwise 2.
		var bought = heros[Run("ShopUnlock").Contains("Samurai") ? 1 : 2];
		Assert.Equal(Color.white, bought.GetComponentsInChildren<SpriteRenderer>()[0].color);
		var state = Run("Heros.Next", "Heros.Previous", "ShopChoose", "wait 0.5");
		Assert.Contains("coins=0 launches=1 panels=start ", state);
		Assert.DoesNotContain("quote=\"\"", state);
		Assert.Equal(bought.ItemID, Economy.GetEquippedItemID());
		Assert.Same(bought.transform, HeroManager.instance.transform);
		Assert.Equal(0f, bought.transform.position.x);
	}

	[Fact]
	public void ShopKeepsTheEquippedHeroOnALockedChoiceAndBack()
	{
		Run("ShowShopUI", "Heros.Next", "ShopChoose");
		Assert.Equal("Vader", HeroManager.instance.name);
		// Choosing a locked hero, or backing out, leaves Vader equipped.
		Assert.Contains("panels=start over=/ offer= shop=\"Vader\"", Run("ShowShopUI", "Heros.Previous", "ShopBack"));
	}

	[Fact]
	public void LeaderboardShowsTheBetterScore()
	{
		// The 900 result comes after 1000 and must not lower the leaderboard value.
		foreach (int points in new[] { 1000, 900 })
		{
			GameManager.instance.points = points;
			GameManager.instance.LaunchGameOver();
		}
		Run("ShowLeaderboards");
		Assert.Contains("leaderboard " + PlayServicesHelper.LEADERBOARD_ID + ": 1000", Out);
	}

	[Fact]
	public void NoAdsIsKeptOnlyWhenPaid()
	{
		// Without a paid record, neither buying nor restoring sets the flag; on a fresh device,
		// restoring brings it back once paid.
		Run("BuyNoAds", "RestorePurchases");
		Assert.Equal(0, PlayerPrefs.GetInt(IAPs.NO_ADS));
		Store.MarkPaid(IAPs.NO_ADS);
		Run("BuyNoAds");
		Assert.Equal(1, PlayerPrefs.GetInt(IAPs.NO_ADS));
		NewDevice();
		Run("RestorePurchases");
		Assert.Equal(1, PlayerPrefs.GetInt(IAPs.NO_ADS));
	}

	[Fact]
	public void ShareSendsTheScreenshotWithTheStoreLink()
	{
		Run("Share");
		string path = Application.persistentDataPath + "/screenshot.png";
		byte[] png = File.ReadAllBytes(path);
		// In a PNG the IHDR chunk stores width at byte 16 and height at byte 20, big-endian.
		Assert.Equal(1080, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)));
		Assert.Equal(1680, BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
		Assert.Contains("startActivity(android.content.Intent.createChooser(android.content.Intent.setAction(ACTION_SEND).putExtra(EXTRA_STREAM, android.net.Uri.parse(file://"
			+ path + ")).setType(image/png).putExtra(EXTRA_TEXT, " + GUIManager.APPSTORE_LINK, Out);
	}

	[Fact]
	public void RateAndAdsTestSuiteOpenWithTheTouchSound()
	{
		Run("Rate", "AdsTestSuite");
		Assert.Contains("open url: " + GUIManager.APPSTORE_LINK, Out);
		Assert.Contains("mediation test suite opened", Out);
		// Each of the two commands plays the touch sound once.
		Assert.Equal(2, Count("sound: guiTouchClip"));
	}
}
