using System;
using System.Collections.Generic;

/// <summary>
/// One server method call ("module.method") inside an APIRequest. A logical error comes back in
/// the context (error, errorMsg) to the success callback; onFail is for a failed transport.
/// </summary>
public class APICall
{
    public delegate void CallCompletedFunction(Properties context, Items items);

    private string _method;
    private Dictionary<string, object> _parameters;
    private CallCompletedFunction _onSuccess;
    private Action _onFail;

    public APICall(string method, Dictionary<string, object> parameters, CallCompletedFunction onSuccess, Action onFail = null)
    {
        _method = method;
        _parameters = parameters ?? new Dictionary<string, object>();
        _onSuccess = onSuccess;
        _onFail = onFail;
    }

    public string GetMethod()
    {
        return _method;
    }

    public Dictionary<string, object> GetParameters()
    {
        return _parameters;
    }

    public void Succeed(Properties context, Items items)
    {
        if (_onSuccess != null)
        {
            _onSuccess(context, items);
        }
    }

    public void Fail()
    {
        if (_onFail != null)
        {
            _onFail();
        }
    }
}
