/*
 * Animates a closed reward box appearing, then an open box shown over it when OpenBox is called.
 * OpenBox also signals the end of the animation through the base class callback. Reset puts both
 * boxes back to their tween start values and hides them so the sequence can play again.
 */
using UnityEngine;

public class ArcadeRewardBoxAnim : AbstractAnimation {
	public RectTransform openBoxRectTransform;
	public RectTransform closeBoxRectTransform;
	
	[Header("Tweens")]
	public EasyTween openBoxTween;
	public EasyTween apparitionBoxTween;

	protected override void StartAnim()
	{
		closeBoxRectTransform.gameObject.SetActive(true);
		apparitionBoxTween.OpenCloseObjectAnimation();
	}

	public void OpenBox()
	{
		openBoxTween.gameObject.SetActive(true);
		openBoxTween.OpenCloseObjectAnimation();
		// The end callback runs right after the open tween is started.
		EndAnimationCallback();
	}

	public override void Reset()
	{
		closeBoxRectTransform.anchoredPosition = apparitionBoxTween.animationParts.PositionPropetiesAnim.StartPos;
		closeBoxRectTransform.localScale = apparitionBoxTween.animationParts.ScalePropetiesAnim.StartScale;
        // Fully transparent white, so the open box image starts invisible.
        openBoxRectTransform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);

		apparitionBoxTween.ChangeSetState(false);
		openBoxTween.ChangeSetState(false);

		closeBoxRectTransform.gameObject.SetActive(false);
		openBoxTween.gameObject.SetActive(false);
		base.Reset();
	}
}
