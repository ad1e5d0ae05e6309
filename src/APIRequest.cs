using System;
using System.Collections.Generic;

/// <summary>
/// Calls sent together in one HTTP request. Their callbacks run in the order they were added,
/// then the request's own.
/// </summary>
public class APIRequest
{
    private List<APICall> _calls = new List<APICall>();
    private Action _onSuccess;
    private Action _onFail;
    /// <summary>
    /// A muted request shows no loading state.
    /// </summary>
    private bool _muted;

    public APIRequest(Action onSuccess = null, Action onFail = null)
    {
        _onSuccess = onSuccess;
        _onFail = onFail;
    }

    public void AddApiCall(APICall call)
    {
        _calls.Add(call);
    }

    /// <summary>
    /// A muted request shows no loading state; the second flag has no meaning of its own here.
    /// </summary>
    public void SetMuted(bool muted, bool second = false)
    {
        _muted = muted;
    }

    public bool IsMuted()
    {
        return _muted;
    }

    public int GetAPICallCount()
    {
        return _calls.Count;
    }

    public List<APICall> GetAPICalls()
    {
        return _calls;
    }

    /// <summary>
    /// Each call gets its own result ({"context":{...},"items":[...]}), in order; the request's
    /// success callback runs after all of them, whatever errors the contexts report.
    /// </summary>
    public void Complete(List<object> results)
    {
        for (int i = 0; i < _calls.Count; i++)
        {
            Properties result = new Properties(results[i]);
            _calls[i].Succeed(result.GetProperties("context"), new Items(result["items"] as List<object>));
        }
        if (_onSuccess != null)
        {
            _onSuccess();
        }
    }

    /// <summary>
    /// The transport failed: every call's failure callback, then the request's.
    /// </summary>
    public void Fail()
    {
        foreach (APICall call in _calls)
        {
            call.Fail();
        }
        if (_onFail != null)
        {
            _onFail();
        }
    }
}
