// Stand-in for the game's server: answers each API call with the reply the world holds for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// Serves POST http://127.0.0.1:PORT/api/ : {"calls":[{"name":"module.method","params":{...}}]}
    /// is answered by {"results":[{"context":{...},"items":[...]}]}, one result per call, in order.
    /// The world maps "name" or "name?param=value&amp;..." to a reply; of the keys whose parameters
    /// all match, the one with the most parameters wins. No game rules.
    /// </summary>
    public class WorldServer
    {
        private static readonly JsonDocumentOptions _options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        private readonly JsonObject _world;
        private HttpListener _listener;

        /// <summary>
        /// Every call received, in order (name, params).
        /// </summary>
        public readonly List<(string name, JsonObject parameters)> Calls = new List<(string name, JsonObject parameters)>();

        public string Url { get; private set; }

        public WorldServer(string worldJson = "{}")
        {
            _world = JsonNode.Parse(worldJson, null, _options).AsObject();
        }

        /// <summary>
        /// Sets or replaces the reply of one key ("name" or "name?param=value").
        /// </summary>
        public void Set(string key, string replyJson)
        {
            lock (_world)
            {
                _world[key] = JsonNode.Parse(replyJson, null, _options);
            }
        }

        /// <summary>
        /// Listens on the loopback port (0 picks a free one) and returns the port.
        /// </summary>
        public int Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int listenPort = port != 0 ? port : FreePort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + listenPort + "/api/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                    listener.Close();
                    continue;
                }
                _listener = listener;
                Url = "http://127.0.0.1:" + listenPort + "/api/";
                Task.Run(() => Serve(listener));
                return listenPort;
            }
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("GameServer: " + e.Message);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            string reply;
            try
            {
                reply = Reply(body);
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 400;
                reply = new JsonObject { ["error"] = "bad request: " + e.Message }.ToJsonString();
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private string Reply(string requestJson)
        {
            JsonArray results = new JsonArray();
            foreach (JsonNode call in JsonNode.Parse(requestJson)["calls"].AsArray())
            {
                string name = (string)call["name"];
                JsonObject parameters = call["params"] as JsonObject ?? new JsonObject();
                lock (Calls)
                {
                    Calls.Add((name, parameters));
                }
                results.Add(Find(name, parameters));
            }
            return new JsonObject { ["results"] = results }.ToJsonString();
        }

        private JsonNode Find(string name, JsonObject parameters)
        {
            lock (_world)
            {
                JsonNode best = null;
                int bestCount = -1;
                foreach (KeyValuePair<string, JsonNode> entry in _world)
                {
                    int count = Matches(entry.Key, name, parameters);
                    if (count > bestCount && entry.Value != null)
                    {
                        best = entry.Value;
                        bestCount = count;
                    }
                }
                if (best != null)
                {
                    return best.DeepClone();
                }
            }
            return new JsonObject
            {
                ["context"] = new JsonObject { ["error"] = true, ["errorMsg"] = "unknown call " + name },
                ["items"] = new JsonArray()
            };
        }

        /// <summary>
        /// The number of parameters the key asks for when the call matches it, -1 when it does not.
        /// </summary>
        private static int Matches(string key, string name, JsonObject parameters)
        {
            int question = key.IndexOf('?');
            if ((question < 0 ? key : key.Substring(0, question)) != name)
            {
                return -1;
            }
            if (question < 0)
            {
                return 0;
            }
            string[] conditions = key.Substring(question + 1).Split('&');
            foreach (string condition in conditions)
            {
                int equals = condition.IndexOf('=');
                string param = Uri.UnescapeDataString(equals < 0 ? condition : condition.Substring(0, equals));
                JsonNode sent;
                if (!parameters.TryGetPropertyValue(param, out sent)
                    || (equals >= 0 && Text(sent) != Uri.UnescapeDataString(condition.Substring(equals + 1))))
                {
                    return -1;
                }
            }
            return conditions.Length;
        }

        /// <summary>
        /// A sent value as written in a key: strings bare, other values as JSON (5, true, null).
        /// </summary>
        private static string Text(JsonNode node)
        {
            JsonValue value = node as JsonValue;
            if (value != null && value.GetValueKind() == JsonValueKind.String)
            {
                return value.GetValue<string>();
            }
            return node == null ? "null" : node.ToJsonString();
        }
    }
}
