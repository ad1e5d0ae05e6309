namespace MyUtil
{
    /// <summary>
    /// Marks a text the player can tap to edit.
    /// </summary>
    public static class InteractibleTextFormatter
    {
        /// <summary>
        /// The text in the given colour, e.g. "&lt;color=blue&gt;Rex&lt;/color&gt;".
        /// </summary>
        public static string FormatInteractibleText(string text, string color)
        {
            return "<color=" + color + ">" + text + "</color>";
        }
    }
}
