/*
 * Starts by playing an apparition tween. OpenReward ends the animation through the base callback.
 * Reset restores the start scale and clears the tween state.
 */
using UnityEngine;

public class MissionRewardAnimation : AbstractAnimation {

	[Header("Tweens")]
	public RectTransform kateRectTransform;
	public EasyTween apparitionTween;

	protected override void StartAnim()
	{
		apparitionTween.OpenCloseObjectAnimation();
	}

	public override void Reset()
	{
		kateRectTransform.localScale = apparitionTween.animationParts.ScalePropetiesAnim.StartScale;
		apparitionTween.ChangeSetState(false);
		base.Reset();
	}

	public void OpenReward()
	{
		EndAnimationCallback();
	}
}
