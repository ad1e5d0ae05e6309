/*
 * Data asset holding an ordered array of sentences, each naming its speaker, its text and an
 * optional action to run.
 */
using UnityEngine;

[System.Serializable]
public class DialogSet : ScriptableObject {

    [System.Serializable]
    public struct Sentence {
        public string characterName;
        public string text;
        public string nameAction;
        public DialogActionDelegate actionDialog;

        public delegate void DialogActionDelegate();
    }

    public Sentence[] dialogSet;
}
