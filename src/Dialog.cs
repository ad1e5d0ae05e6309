/*
 * Plays a scripted dialog. Sentences from a DialogSet are queued, and each Next call dequeues one,
 * finds its speaker by name among the scene's characters, switches the visible character, shows
 * the localized text and runs the sentence's action. StartDialog activates all characters, makes
 * the next button clickable and shows the first sentence. A click either finishes the current text
 * reveal or advances. When the queue runs out, the stored callback runs once, and with auto-hide
 * the characters hide and are deactivated 0.6 seconds later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dialog : MonoBehaviour { 

    public DialogCharacter[] characters;
    public DialogSet defaultDialogSet;

    public Image nextButtonImg;

    private Queue<DialogSet.Sentence> _sentences;
    /// <summary>
    /// Rebuilt on each LoadNewDialogSet call; two characters with the same name make Dictionary.Add
    /// throw.
    /// </summary>
    private Dictionary<string, DialogCharacter> _characters;

    private Action _callback;

    private DialogCharacter _currentCharacter;
    private DialogSet.Sentence _currentSentence;

    private bool _autoHide = true;

    private void Awake() {
        if (defaultDialogSet != null) {
            LoadNewDialogSet(defaultDialogSet);
        }

        // The next button stays unclickable until StartDialog.
        DisableNextButton(true);
    }

    public void LoadNewDialogSet(DialogSet dialogSet) {
        // A null set leaves the queue empty, so the first Next goes straight to the end-of-dialog
        // branch.
        _sentences = new Queue<DialogSet.Sentence>();

        if(dialogSet != null) {
            foreach(DialogSet.Sentence sentence in dialogSet.dialogSet) {
                _sentences.Enqueue(sentence);
            }
        }
        
        _characters = new Dictionary<string, DialogCharacter>();

        foreach (DialogCharacter character in characters) {
            _characters.Add(character.characterName, character);
        }
    }

    public void StartDialog(Action callback, bool autoHide = true) {

        foreach (DialogCharacter character in characters) {
            character.gameObject.SetActive(true);
        }
        _autoHide = autoHide;
        _callback = callback;
        DisableNextButton(false);
        Next();
    }

    public void Next() {
        
        if (_sentences.Count > 0) {
            DialogSet.Sentence sentence = _sentences.Dequeue();

            // A speaker that is not in the scene is logged and skipped by moving on to the
            // following sentence.
            if (!_characters.ContainsKey(sentence.characterName)) {
                Debug.LogError("Dialogs characters doesn't match between DialogSet and characters available in current scene !!");
                Next();
                return;
            }

            DialogCharacter nextCharacter = _characters[sentence.characterName];

            // Only a different speaker is hidden; the same speaker keeps its panel and just gets
            // the new text.
            if (_currentCharacter != null && _currentCharacter != nextCharacter) {
                _currentCharacter.ShowCharacter(false);
            }
            _currentCharacter = nextCharacter;
            _currentCharacter.ShowCharacter(true, Loc.I._(sentence.text));

            if(sentence.actionDialog != null) {
                sentence.actionDialog();
            }
        }
        else {
			// The callback is cleared before it runs, so it fires once even if Next is reached
			// again, including from inside the callback.
			Action callback = _callback;
			_callback = null;
			if(callback != null) {
                callback();
            }

            if (_autoHide) {
                HideCharacters();
                // Invoke calls EndDialog by name, so renaming that method breaks the delayed
                // deactivation.
                Invoke("EndDialog", 0.6f);
            }
		}
    }

	public void EndDialog() {
        foreach(DialogCharacter character in characters) {
            character.gameObject.SetActive(false);
        }
        DisableNextButton(true);
	}

    public void OnClick() {
        if(_currentCharacter != null) {
            if (_currentCharacter.IsFinished) {
                Next();
            }
            else {
                _currentCharacter.ForceRevealText();
            }
        }
    }

    public void HideCharacters() {
        if (_currentCharacter != null) {
            _currentCharacter.ShowCharacter(false);
        }
    }

    public void DisableNextButton(bool disable) {
        if(nextButtonImg != null) {
            // Without a raycast target, the image no longer catches clicks.
            nextButtonImg.raycastTarget = !disable;
        }
    }
}
