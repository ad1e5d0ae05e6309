using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Sends APIRequests to GameConfig.API_URL and runs their callbacks on the frame loop. Created on
/// first use. Wire format: {"calls":[{"name":"module.method","params":{...}}]} is answered by
/// {"results":[{"context":{...},"items":[...]}]}, one result per call, in order.
/// </summary>
public class UrbanAPIClient : MonoBehaviour
{
    private static UrbanAPIClient _instance;
    private static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    private int _loadingRequests;

    public static UrbanAPIClient Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("UrbanAPIClient").AddComponent<UrbanAPIClient>();
            }
            return _instance;
        }
    }

    public void DoAPIRequestWithDelay(APIRequest request, float delay = 0)
    {
        StartCoroutine(DoAPIRequest(request, delay));
    }

    private IEnumerator DoAPIRequest(APIRequest request, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A request without calls sends nothing and completes at once.
        if (request.GetAPICallCount() == 0)
        {
            request.Complete(new List<object>());
            yield break;
        }
        bool showLoading = !request.IsMuted() && UrbanGame.Instance != null;
        if (showLoading)
        {
            _loadingRequests++;
            UrbanGame.Instance.ShowNetworkLoading(true, false);
        }
        Task<List<object>> task = Send(request);
        while (!task.IsCompleted)
        {
            yield return null;
        }
        // The loading state ends with the last request that showed it.
        if (showLoading && --_loadingRequests == 0 && UrbanGame.Instance != null)
        {
            UrbanGame.Instance.ShowNetworkLoading(false, false);
        }
        // No server, an HTTP error, a reply that is not JSON or too few results: the transport failed.
        if (task.Status == TaskStatus.RanToCompletion && task.Result != null && task.Result.Count >= request.GetAPICallCount())
        {
            request.Complete(task.Result);
        }
        else
        {
            Debug.Log("API request failed: " + (task.Exception != null ? task.Exception.GetBaseException().Message : "bad reply"));
            request.Fail();
        }
    }

    /// <summary>
    /// Posts the calls and returns the decoded results, null when the reply holds none.
    /// </summary>
    private static async Task<List<object>> Send(APIRequest request)
    {
        List<object> calls = new List<object>();
        foreach (APICall call in request.GetAPICalls())
        {
            calls.Add(new Dictionary<string, object> { { "name", call.GetMethod() }, { "params", call.GetParameters() } });
        }
        string body = JsonSerializer.Serialize(new Dictionary<string, object> { { "calls", calls } });
        using (HttpResponseMessage response = await _http.PostAsync(GameConfig.API_URL, new StringContent(body, Encoding.UTF8, "application/json")).ConfigureAwait(false))
        {
            response.EnsureSuccessStatusCode();
            string reply = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            using (JsonDocument document = JsonDocument.Parse(reply))
            {
                Dictionary<string, object> root = Decode(document.RootElement) as Dictionary<string, object>;
                object results;
                return root != null && root.TryGetValue("results", out results) ? results as List<object> : null;
            }
        }
    }

    /// <summary>
    /// JSON to Dictionary&lt;string, object&gt; / List&lt;object&gt; / long (integers) / double /
    /// bool / string / null.
    /// </summary>
    private static object Decode(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    dictionary[property.Name] = Decode(property.Value);
                }
                return dictionary;
            case JsonValueKind.Array:
                List<object> list = new List<object>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(Decode(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                long integer;
                if (element.TryGetInt64(out integer))
                {
                    return integer;
                }
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
