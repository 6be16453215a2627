/// <summary>
/// Continue panel: a finished rewarded ad resumes play; declining ends the game.
/// </summary>
public class ContinueShow : UIanimations
{
	public void Continue()
	{
		AdsManager.instance.ShowContinueRewarded(GameManager.instance.LaunchPlay);
	}

	public void NoThanks()
	{
		GameManager.instance.LaunchGameOver();
	}
}
