using UnityEngine;
using UnityEngine.Events;

public abstract class AbstractAnimation : MonoBehaviour
{
	// Callback instance
	UnityAction _callback;
	bool _callbackFired;

	// Method to be implemented
	protected abstract void StartAnim ();

	// Start animation
	public void StartAnimation (UnityAction callback = null) {
		_callback = callback;
		_callbackFired = false;
		StartAnim ();
	}

	// Use this to indicate last animation part finished
	protected void EndAnimationCallback () {
		// Fires at most once per StartAnimation; the flag blocks repeat calls until the next
		// start. With no callback the flag stays false.
		if (_callback != null && !_callbackFired) {
			_callback ();
			_callbackFired = true;
		}
	}

	// After closing screen we reset to the first animation part
	public virtual void Reset () {
		gameObject.SetActive (false);
	}

}
