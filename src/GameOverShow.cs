/*
 * Game-over panel that fills in the current score and high score. After 0.6 s it shows the special
 * button, waits the duration that button returns, and slides the score, top and bottom parts to
 * local y 0 over 0.2 s. Hide slides them off to y 1000, 300 and -1000, and InstaHide does the same
 * with zero duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;

public class GameOverShow : MonoBehaviour 
{
	public SpecialButton SPECIAL;
	public GameObject SCORE;
	public GameObject TOP;
	public GameObject BOTTOM;
	public TextMeshProUGUI scoreText;
	public TextMeshProUGUI highscoreText;

    [HideInInspector]
    public bool hidden = false;

	public void Show()
	{
		scoreText.text = GameManager.instance.points.ToString();
		highscoreText.text = Economy.GetHighScore().ToString();
		hidden = false;
		StartCoroutine(ShowCoroutine());
	}

	IEnumerator ShowCoroutine()
	{
		yield return new WaitForSeconds(0.6f);
		float wait = 0f;
		// Each part is optional: a null reference is skipped, and with no special button the wait
		// is zero.
		if (SPECIAL != null)
			wait = SPECIAL.Show();
		yield return new WaitForSeconds(wait);
		if (SCORE != null)
			SCORE.transform.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutSine);
		if (TOP != null)
			TOP.transform.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutSine);
		if (BOTTOM != null)
			BOTTOM.transform.DOLocalMoveY(0f, 0.2f).SetEase(Ease.OutSine);
		yield return null;
	}

	public void Hide()
	{
		if (SPECIAL != null)
			SPECIAL.Hide();
		if (SCORE != null)
			SCORE.transform.DOLocalMoveY(1000,0.2f).SetEase(Ease.OutSine);
		if (TOP != null)
			TOP.transform.DOLocalMoveY(300,0.2f).SetEase(Ease.OutSine);
		if (BOTTOM != null)
			BOTTOM.transform.DOLocalMoveY(-1000,0.2f).SetEase(Ease.OutSine);
	}

    public void InstaHide()
    {
        if (SPECIAL != null)
            SPECIAL.InstaHide();
        if (SCORE != null)
            SCORE.transform.DOLocalMoveY(1000, 0f);
        if (TOP != null)
            TOP.transform.DOLocalMoveY(300,0f);
        if (BOTTOM != null)
            BOTTOM.transform.DOLocalMoveY(-1000, 0f);
    }
}
