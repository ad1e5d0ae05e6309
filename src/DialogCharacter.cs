/*
 * Speaker panel that appears and disappears through an EasyTween and types its sentence out one
 * character at a time. ShowCharacter runs the tween when visibility must change and stores the
 * text for later. If the panel is already shown, it reveals the new text directly. The reveal
 * coroutine raises the visible character count at each step and then runs the callback, and
 * ForceRevealText ends the coroutine early by showing everything.
 */
using System.Collections;
using System;
using TMPro;
using UnityEngine;

public class DialogCharacter : MonoBehaviour {

    public string characterName;
    public EasyTween apparitionTween;

    public TextMeshProUGUI sentenceTxt;
	public float typingSpeed = 0.05f;
	private string _textToShow = string.Empty;
	private bool _forceReveal = false;

    private Action _callback;

	public bool IsFinished {
		// Finished once every character counted by TextMeshPro is visible.
		get { return (sentenceTxt.maxVisibleCharacters == sentenceTxt.textInfo.characterCount); }
	}

    public void ShowCharacter(bool show, string text = "", Action callback = null) {
        _callback = callback;

        if ((show && !apparitionTween.IsObjectOpened()) || (!show && apparitionTween.IsObjectOpened())) {
            // The stored text is used when RevealText is called with no argument.
            _textToShow = text;
            apparitionTween.OpenCloseObjectAnimation();
        }
        else if(show) {
            RevealText(text);
        }

        if (!show) {
            sentenceTxt.text = string.Empty;
        }
    }

	public void RevealText(string text = "") {
        _forceReveal = false;
        sentenceTxt.maxVisibleCharacters = 0;
        // An empty argument falls back to the text stored by ShowCharacter.
        sentenceTxt.text = (text.Length > 0) ? text : _textToShow;
        // Stopping earlier coroutines keeps an older reveal from overwriting the visible count.
        StopAllCoroutines();
        StartCoroutine(RevealingText());
    }
		
	IEnumerator RevealingText() {
		int totalVisibleCharacter = sentenceTxt.textInfo.characterCount;
		int counter = 0;

		while ( counter <= totalVisibleCharacter && !_forceReveal) {
			// The counter never exceeds the total inside the loop, so the modulo leaves it
			// unchanged: with 5 characters the steps show 0, 1, 2, 3, 4, 5.
			int visibleCount = counter % (totalVisibleCharacter + 1);
			sentenceTxt.maxVisibleCharacters = visibleCount;
			counter++;

			yield return new WaitForSeconds(typingSpeed);
		}

        if (_callback != null) {
            _callback();
        }
	}

    public void ForceRevealText() {
        _forceReveal = true;
        sentenceTxt.maxVisibleCharacters = sentenceTxt.textInfo.characterCount;
    }

}
