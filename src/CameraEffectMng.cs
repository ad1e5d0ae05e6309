using UnityEngine;

/// <summary>
/// Blurs the screen behind popups. A plain blur is switched on and off by any caller; a blur asked
/// by a requester lasts until a requester removes it, whatever plain calls happen meanwhile.
/// </summary>
public class CameraEffectMng : MonoBehaviour
{
    private static CameraEffectMng _instance;

    private bool _blur;
    private bool _requested;

    public static CameraEffectMng Instance
    {
        get { return _instance; }
    }

    public bool IsBlurred
    {
        get { return _blur || _requested; }
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Only one requester (the invite popup) blurs by id, so the id is not kept.
    /// </summary>
    public void Blur(bool enable = true, bool byRequester = false, string id = "")
    {
        if (byRequester)
        {
            _requested = enable;
        }
        else
        {
            _blur = enable;
        }
    }
}
