/*
 * Shows a panel by tweening local y to 0 and hides it toward hiddenY, each over 0.2 s; InstaHide
 * jumps there. hidden records the last request.
 */
using UnityEngine;
using DG.Tweening;

public class UIanimations : MonoBehaviour
{
	public const float DURATION = 0.2f;

	public float hiddenY = 2000f;
	[HideInInspector]
	public bool hidden = false;

	public void Show()
	{
		hidden = false;
		transform.DOLocalMoveY(0f, DURATION).SetEase(Ease.OutSine);
	}

	public void Hide()
	{
		hidden = true;
		transform.DOLocalMoveY(hiddenY, DURATION).SetEase(Ease.OutSine);
	}

	public void InstaHide()
	{
		hidden = true;
		transform.DOLocalMoveY(hiddenY, 0f);
	}
}
