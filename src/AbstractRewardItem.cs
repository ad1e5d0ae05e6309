/*
 * Plays its entrance tween each time the reward item object becomes active.
 */
using UnityEngine;

public class AbstractRewardItem : MonoBehaviour {
    public EasyTween apparitionTween;

    private void OnEnable()
    {
        apparitionTween.OpenCloseObjectAnimation();
    }
}
