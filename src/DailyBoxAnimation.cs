/*
 * Plays a two-stage box reveal: StartAnim shows the closed box and tweens it in, then OpenBox
 * plays the open-box tween and fires the caller's callback once. Reset restores the closed box's
 * start position and scale, then deactivates both boxes and this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBoxAnimation : AbstractAnimation
{
	public RectTransform openBoxRectTransform;
	public RectTransform closeBoxRectTransform;
	[Header("Tweens")]
	public EasyTween openBoxTween;
	public EasyTween apparitionBoxTween;

	protected override void StartAnim ()
	{
		closeBoxRectTransform.gameObject.SetActive (true);
		apparitionBoxTween.OpenCloseObjectAnimation ();
	}

	public void OpenBox () {
		openBoxTween.gameObject.SetActive (true);
		openBoxTween.OpenCloseObjectAnimation ();
		EndAnimationCallback ();
	}

	public override void Reset ()
	{
		closeBoxRectTransform.anchoredPosition = apparitionBoxTween.animationParts.PositionPropetiesAnim.StartPos;
		closeBoxRectTransform.localScale = apparitionBoxTween.animationParts.ScalePropetiesAnim.StartScale;
		// Zero alpha keeps the open-box image invisible until its tween plays again.
		openBoxRectTransform.GetComponent<Image>().color = new Color (1, 1, 1, 0);
		apparitionBoxTween.ChangeSetState(false);
		openBoxTween.ChangeSetState(false);
		closeBoxRectTransform.gameObject.SetActive(false);
		openBoxTween.gameObject.SetActive (false);
		base.Reset ();
	}
}
