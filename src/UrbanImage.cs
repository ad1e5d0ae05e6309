using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The picture at a URL. Nothing is downloaded here: its sprite is a blank placeholder named after
/// the URL.
/// </summary>
public class UrbanImage
{
    private string _url;
    private Sprite _sprite;

    /// <summary>
    /// The two flags tune how a downloaded picture is cached; the placeholder needs neither.
    /// </summary>
    public UrbanImage(string url, bool keepInCache, bool saveOnDisk)
    {
        _url = url;
    }

    /// <summary>
    /// Puts the picture's sprite, built once, on the image.
    /// </summary>
    public void FillImage(Image image)
    {
        if (_sprite == null)
        {
            _sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            _sprite.name = _url;
        }
        image.sprite = _sprite;
    }
}
