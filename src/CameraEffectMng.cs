using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blurs the screen behind popups. A plain blur is switched on and off by any caller; a blur asked
/// with an id lasts until that id removes it, whatever plain calls happen meanwhile.
/// </summary>
public class CameraEffectMng : MonoBehaviour
{
    private static CameraEffectMng _instance;

    private bool _blur;
    private HashSet<string> _requesters = new HashSet<string>();

    public static CameraEffectMng Instance
    {
        get { return _instance; }
    }

    public bool IsBlurred
    {
        get { return _blur || _requesters.Count > 0; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void Blur(bool enable = true, bool byRequester = false, string id = "")
    {
        if (!byRequester)
        {
            _blur = enable;
        }
        else if (enable)
        {
            _requesters.Add(id);
        }
        else
        {
            _requesters.Remove(id);
        }
    }
}
