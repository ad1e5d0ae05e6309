// Stands in for the SDKs' own background machinery: answers their calls on the next frame.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A hidden object, made on first use, whose coroutines deliver the SDK stand-ins' answers.
/// </summary>
internal class SdkHost : MonoBehaviour
{
    private static SdkHost _host;

    internal static void NextFrame(Action answer)
    {
        if (_host == null)
        {
            _host = new GameObject("~SdkHost").AddComponent<SdkHost>();
        }
        _host.StartCoroutine(Later(answer));
    }

    private static IEnumerator Later(Action answer)
    {
        yield return null;
        answer();
    }
}
