// Stands in for the TextMesh Pro package: text labels and input fields (nothing is drawn).
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private string _text = string.Empty;
        [System.NonSerialized] private readonly TMP_TextInfo _textInfo = new TMP_TextInfo();

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public int maxVisibleCharacters { get; set; } = 99999;

        /// <summary>
        /// characterCount is the length of the current text without its rich text tags.
        /// </summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                _textInfo.characterCount = System.Text.RegularExpressions.Regex.Replace(_text, "<[^>]*>", string.Empty).Length;
                return _textInfo;
            }
        }

        public void SetText(string text)
        {
            this.text = text;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        private string _text = string.Empty;

        /// <summary>
        /// Set by ActivateInputField; there is no keyboard here.
        /// </summary>
        public bool isFocused { get; private set; }

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public void ActivateInputField()
        {
            isFocused = true;
        }
    }
}
