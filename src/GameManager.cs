/*
 * Holds the game state and score and broadcasts each state change through static events that the
 * GUI, hero and other listeners subscribe to. At Start it attaches a HeroManager to the equipped
 * hero and enters the Start state. Each trooper death adds a point, and hero death chooses between
 * a one-time continue and game over.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class GameManager : MonoBehaviour 
{
	public static GameManager instance;
	public GameState GameState { get; private set; }

    public delegate void GameStart();
    public static event GameStart OnGameStart;

    public delegate void GamePlay();
	public static event GamePlay OnGamePlay;

    public delegate void GameContinue();
    public static event GameContinue OnGameContinue;

    public delegate void GameOver();
    public static event GameOver OnGameOver;

	public delegate void GameShop();
	public static event GameShop OnGameShop;

    public delegate void GameTutorial();
    public static event GameTutorial OnGameTutorial;

    public delegate void PointsChanged();
    public static event PointsChanged OnPointsChanged;

    public int points;

    private bool continued = false;
	private bool tutorialPlayed = false;

    #region Unity lifecycle
    void Awake()
	{
		instance = this;
	}

	void Start() 
	{
		SetUpHero();
	}

	public void SetUpHero()
	{
		string equipped = Economy.GetEquippedItemID ();
		// First() throws when no hero in Heros matches the equipped item ID.
		var heroObject = Heros.instance.heros.Where (h => h.ItemID == equipped).First();
		var hero = heroObject.gameObject;

		hero.transform.SetParent(this.transform, true);
		// Centering the hero at x = 0 matches HeroManager, which measures attack range as a
		// trooper's absolute x.
		hero.transform.position = new Vector3(0, hero.transform.position.y, 0);

		hero.AddComponent<HeroManager>();
        LaunchStart();
	}

	void OnEnable()
	{
		HeroManager.OnHeroDie += HeroManager_OnHeroDie;
        TrooperScript.OnTrooperDied += TrooperScript_OnTrooperDied;
    }

	void OnDisable()
	{
		HeroManager.OnHeroDie -= HeroManager_OnHeroDie;
		TrooperScript.OnTrooperDied -= TrooperScript_OnTrooperDied;
	}

    private void HeroManager_OnHeroDie()
    {
        // A continue needs all of these: none used yet, at least 20 points, at least 60% of the
        // high score, and a rewarded ad ready. Example: a high score of 50 needs 30 points, so 25
        // points ends the game.
        if (continued || points < 20 || points < Economy.GetHighScore() * 0.6f || !AdsManager.instance.ContinueRewardedReady())
            LaunchGameOver();
        else
            LaunchContinue();
    }

    private void TrooperScript_OnTrooperDied(TrooperScript trooper)
    {
        points++;
        if (OnPointsChanged != null)
            OnPointsChanged();
    }
    #endregion

    public void LaunchStart()
    {
        GameState = GameState.Start;
        if (OnGameStart != null)
            OnGameStart();
    }

	public void LaunchPlay()
	{
		// Play goes to the tutorial until the high score exceeds 2 or the tutorial has run in this
		// instance.
		if (Economy.GetHighScore() > 2 || tutorialPlayed)
		{
            // After a continue, the start clip and music are not restarted.
            if (!continued)
            {
                SfxManager.Instance.PlayStartClip();
                AudioManager.instance.PlayMusic();
            }
            GameState = GameState.GamePlay;
			if (OnGamePlay != null)
				OnGamePlay();
		}
		else
		{
			LaunchTutorial();
		}
	}

    public void LaunchTutorial()
    {
        GameState = GameState.Tutorial;
        if (OnGameTutorial != null)
            OnGameTutorial();
		tutorialPlayed = true;
    }

    public void LaunchContinue()
    {
        continued = true;
        GameState = GameState.Continue;
        if (OnGameContinue != null)
            OnGameContinue();
    }

    public void LaunchGameOver()
    {
        AudioManager.instance.StopMusic();
        GameState = GameState.GameOver;

        // The score is reported before OnGameOver fires, so listeners read the updated high score.
        Economy.ReportHighScore(points);
        if (OnGameOver != null)
            OnGameOver();
    }

	public void LaunchShop()
	{
		GameState = GameState.Shop;
		if (OnGameShop != null)
			OnGameShop ();
	}
}
