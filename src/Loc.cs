using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Selravex.Vendetta;
using UnityEngine;

/// <summary>
/// Translations. The texts of a locale come from the XLIFF file
/// StreamingAssets/Localization/&lt;locale&gt;.xlf (trans-unit resname = text, source =
/// translation), read again when the current locale changes.
/// </summary>
public class Loc
{
    private static Loc _instance;

    private string _locale;
    private Dictionary<string, string> _translations;

    public static Loc I
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Loc();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The translation of text (the text itself when it has none), formatted with the args when
    /// there are any.
    /// </summary>
    public string _(string text, params object[] args)
    {
        string translation;
        if (text == null || !GetTranslations().TryGetValue(text, out translation))
        {
            translation = text;
        }
        return args != null && args.Length > 0 ? string.Format(translation, args) : translation;
    }

    /// <summary>
    /// The two-letter language of the current UI culture, e.g. "fr".
    /// </summary>
    public string GetCurrentLocaleCode()
    {
        return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
    }

    private Dictionary<string, string> GetTranslations()
    {
        string locale = GetCurrentLocaleCode();
        if (locale != _locale)
        {
            _locale = locale;
            _translations = new Dictionary<string, string>();
            string path = Path.Combine(Application.streamingAssetsPath, "Localization", locale + ".xlf");
            if (File.Exists(path))
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    XLIFF xliff = (XLIFF)new XmlSerializer(typeof(XLIFF)).Deserialize(stream);
                    foreach (TransUnit unit in xliff.TransUnits)
                    {
                        if (unit.resname != null)
                        {
                            _translations[unit.resname] = unit.source;
                        }
                    }
                }
            }
        }
        return _translations;
    }
}
