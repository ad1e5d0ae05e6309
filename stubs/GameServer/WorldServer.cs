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
    /// The world maps "name" or "name?param=value" to a reply; the key with the matching parameter
    /// wins over the plain name. No game rules.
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
            int listenPort = port != 0 ? port : FreePort();
            HttpListener listener = new HttpListener();
            Url = "http://127.0.0.1:" + listenPort + "/api/";
            listener.Prefixes.Add(Url);
            listener.Start();
            _listener = listener;
            Task.Run(() => Serve(listener));
            return listenPort;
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
            byte[] bytes = Encoding.UTF8.GetBytes(Reply(body));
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
        /// 1 when the call matches a "name?param=value" key, 0 for a plain "name" key, -1 otherwise.
        /// </summary>
        private static int Matches(string key, string name, JsonObject parameters)
        {
            string[] parts = key.Split('?', 2);
            if (parts[0] != name)
            {
                return -1;
            }
            if (parts.Length == 1)
            {
                return 0;
            }
            string[] condition = parts[1].Split('=', 2);
            JsonNode sent;
            return parameters.TryGetPropertyValue(condition[0], out sent) && Text(sent) == condition[1] ? 1 : -1;
        }

        /// <summary>
        /// A sent value as written in a key: strings bare, other values as JSON (5, true).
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
