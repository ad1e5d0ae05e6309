using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-state image: shows onSprite or offSprite.
/// </summary>
public class SpriteOnOff : MonoBehaviour
{
    public Image image;
    public Sprite onSprite;
    public Sprite offSprite;

    public void SetValue(bool on)
    {
        image.sprite = on ? onSprite : offSprite;
    }
}
