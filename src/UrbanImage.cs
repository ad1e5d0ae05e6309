using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picture at a URL. Nothing is downloaded here: its sprite is a blank placeholder named after
/// the URL.
/// </summary>
public class UrbanImage
{
    private Sprite _sprite;

    /// <summary>
    /// The two flags tune how a downloaded picture is cached; the placeholder needs neither.
    /// </summary>
    public UrbanImage(string url, bool keepInCache, bool saveOnDisk)
    {
        _sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        _sprite.name = url;
    }

    /// <summary>
    /// Puts the picture's sprite on the image.
    /// </summary>
    public void FillImage(Image image)
    {
        image.sprite = _sprite;
    }
}
