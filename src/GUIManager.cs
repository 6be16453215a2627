/*
 * Drives the start, play, continue, game-over and shop panels, switching between them in
 * coroutines that hide the current panel, pause briefly, then show the next. GameManager events
 * trigger these switches, while button handlers forward to GameManager, Heros, purchase and
 * leaderboard singletons. A shared blocked flag is raised during each switch so gameplay and shop
 * commands arriving mid-transition are dropped. It also captures a screenshot and shares it
 * through an Android intent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.IO;

public class GUIManager : MonoBehaviour 
{
	public UIanimations StartUI;
	public UIanimations PlayUI;
	public GameOverShow GameOverUI;
	public ContinueShow ContinueUI;
    public UIanimations ShopUI;

	public GameObject HerosList;

	/// <summary>
	/// True while a panel-switch coroutine runs; Play, Tutorial, Restart and the shop commands
	/// return early while it is set.
	/// </summary>
	private bool blocked = false;

    public const string APPSTORE_LINK = "https://play.google.com/store/apps/details?id=com.example.herogame";
    private const string FILE_NAME = "screenshot.png";

    #region Unity lifecycle
    void Awake() 
	{
        // Each panel is activated and then snapped hidden, so all five start active and hidden,
        // ready for Show.
        StartUI.gameObject.SetActive(true);
		StartUI.InstaHide();

		ShopUI.gameObject.SetActive(true);
		ShopUI.InstaHide();

		PlayUI.gameObject.SetActive(true);
		PlayUI.InstaHide();

		GameOverUI.gameObject.SetActive(true);
		GameOverUI.InstaHide();

		ContinueUI.gameObject.SetActive(true);
		ContinueUI.InstaHide();
	}

	void Start()
	{
		HerosList.SetActive(false);
		// EconomyStart.unlock opens the shop directly instead of the start menu.
		if (EconomyStart.unlock)
			ShowShopUI();
		else
			ShowStartUI ();
	}
	#endregion

	#region Tests
	public void AdsTestSuite()
	{
		Heyzap.HeyzapAds.ShowMediationTestSuite ();
	}
	#endregion

	#region Game GUI commands
    public void ShowLeaderboards()
    {
        PlayServicesHelper.instance.ShowLeaderBoardUI();
    }

	public void BuyNoAds()
	{
		IAPs.instance.NoAds();
	}

	public void RestorePurchases()
	{
		IAPs.instance.RestorePurchases();
	}

	public void Play()
	{
		if (blocked) return;
		GameManager.instance.LaunchPlay();
	}
	public void Tutorial()
	{
		if (blocked) return;
		GameManager.instance.LaunchTutorial();
	}

	public void Restart()
	{
		Debug.Log("restart");
		if (blocked)
		{
			Debug.Log("cant restart if gui blocked");
			return;
		}
		ReloadManager.instance.Reload();
		GameOverUI.Hide();
	}

	public void ShopChoose()
	{
		if (blocked) return;
		Heros.instance.Choose();
		ShowStartUI();
	}

	public void ShopUnlock()
	{
		if (blocked) return;
		Heros.instance.Buy();
	}

	public void ShopBack()
	{
		if (blocked) return;
		Heros.instance.Back();
		ShowStartUI();
	}
	#endregion

	#region SHOW/HIDE
	public void OnEnable()
	{
		GameManager.OnGamePlay += GameManager_OnGamePlay;
		GameManager.OnGameOver += GameManager_OnGameOver;
		GameManager.OnGameContinue += GameManager_OnGameContinue;
		// The tutorial event reuses the play handler, so the tutorial also shows the play panel.
		GameManager.OnGameTutorial += GameManager_OnGamePlay;
	}

	public void OnDisable()
	{
		GameManager.OnGamePlay -= GameManager_OnGamePlay;
		GameManager.OnGameOver -= GameManager_OnGameOver;
		GameManager.OnGameContinue -= GameManager_OnGameContinue;
		GameManager.OnGameTutorial -= GameManager_OnGamePlay;
	}

	private void GameManager_OnGamePlay()
	{
		ShowPlayUI();
	}

	private void GameManager_OnGameOver()
	{
		ShowGameOverUI();
	}

	void GameManager_OnGameContinue()
	{
		ShowContinueUI();
	}

	public void ShowStartUI()
	{
		StartCoroutine(ShowStartUICoroutine());
	}

	IEnumerator ShowStartUICoroutine()
	{
		blocked = true;
		// The 0.2 s wait lets the shop's hide animation run before the start panel appears; it is
		// skipped when the shop is already hidden.
		if (!ShopUI.hidden)
		{
			ShopUI.Hide();
			HerosList.SetActive(false);
			yield return new WaitForSeconds(0.2f);
		}
		StartUI.Show();
		// blocked is cleared one frame after Show is called, not when its animation ends.
		yield return null;
		blocked = false;
	}

	public void ShowPlayUI()
	{
		StartCoroutine(ShowPlayUICoroutine());
	}

	IEnumerator ShowPlayUICoroutine()
	{
		blocked = true;
		if (!ContinueUI.hidden)
		{
			ContinueUI.Hide();
			yield return new WaitForSeconds(0.2f);
		}
		if (!StartUI.hidden)
		{
			StartUI.Hide();
			yield return new WaitForSeconds(0.2f);
		}
		PlayUI.Show();
		yield return null;
		blocked = false;
	}

	public void ShowContinueUI()
	{
		StartCoroutine(ShowContinueUICoroutine());
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("continueOption");
	}

	IEnumerator ShowContinueUICoroutine()
	{
		blocked = true;
		ContinueUI.Show();
		yield return null;
		blocked = false;
	}

	public void ShowGameOverUI()
	{
		StartCoroutine(ShowGameOverUICoroutine());
	}

	IEnumerator ShowGameOverUICoroutine()
	{
		blocked = true;
		// When the continue panel is up, it and the play panel hide together; otherwise a
		// still-visible play panel stays 0.5 s before hiding.
		if (!ContinueUI.hidden)
		{
			PlayUI.Hide();
			ContinueUI.Hide();
			yield return new WaitForSeconds(0.2f);
		}
		if (!PlayUI.hidden)
		{
			yield return new WaitForSeconds(0.5f);
			PlayUI.Hide();
		}
		GameOverUI.Show();
		yield return null;
		blocked = false;
	}

	public void ShowShopUI()
	{
		StartCoroutine(ShowShopUICoroutine());
	}

	IEnumerator ShowShopUICoroutine()
	{
		blocked = true;
		if (!StartUI.hidden)
		{
			StartUI.Hide();
			yield return new WaitForSeconds(0.2f);
		}
		ShopUI.Show();
		yield return null;
		// The hero list turns on one frame after the shop panel starts showing.
		HerosList.SetActive(true);
		blocked = false;
	}
	#endregion

	public void Rate()
	{
		Application.OpenURL(APPSTORE_LINK);
	}

	public void Share()
	{
		StartCoroutine(ShareMedia());
	}
	IEnumerator ShareMedia()
	{
		// Example: on a 1920-pixel-high screen the texture is 1680 rows, read from y = 240, so one
		// eighth of the screen height is left out.
		var tex = new Texture2D(Screen.width, Screen.height * 7/8, TextureFormat.RGB24, false);
		
		// ReadPixels needs the finished frame, so reading waits for end of frame.
		yield return new WaitForEndOfFrame();
		
		tex.ReadPixels(new Rect(0, Screen.height / 8, tex.width, tex.height), 0, 0, false);
		tex.Apply();
		
		// The PNG overwrites the same file in persistentDataPath on each share.
		File.WriteAllBytes(Application.persistentDataPath + "/" + FILE_NAME, tex.EncodeToPNG());
		ShareScreenshotWithText(APPSTORE_LINK, Application.persistentDataPath + "/" + FILE_NAME);
		yield return null;
	}
	public void ShareScreenshotWithText(string text, string screenShotPath)
	{
		Share(text, screenShotPath, string.Empty, string.Empty);
	}
	public void Share(string shareText, string imagePath, string url, string subject = "")
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);	
		
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
		
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
		currentActivity.Call("startActivity", chooser);
	}	

	public void PlayGuiTAP()
	{
		SfxManager.Instance.PlayGUITouch();
	}
}
