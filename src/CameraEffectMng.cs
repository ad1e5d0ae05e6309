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
    /// Only one requester (the invite popup) blurs by id, so the id is not kept. Without a state
    /// the blur stays as it was.
    /// </summary>
    public void Blur(bool? enable = null, bool byRequester = false, string id = "")
    {
        if (enable == null)
        {
            return;
        }
        if (byRequester)
        {
            _requested = enable.Value;
        }
        else
        {
            _blur = enable.Value;
        }
    }
}
