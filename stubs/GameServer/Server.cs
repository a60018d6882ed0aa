// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that answers the client's JSON-RPC
// calls (POST /api) with the body read from data/<method>.json, serves CDN files from data/cdn/, keeps
// uploaded images (/img/) and answers any web page (/web/) with a small html page.
// data/<method>.<field>=<value>.json (and .then.json), if present, answers (follows) the calls whose request body
// has that field value (getLicenseInfo.userId=.json: the player's own card; getWorkItemInfo.itemId=6.json: item 6; a
// list by its JSON: execReceivePresent.receiveIdList=[11].json), unless SetBody or a .then set the method's own answers.
// A data file holding an array gives the method's answers in turn, the last one repeating.
// data/<method>.header.json (an object of header fields) is merged into that method's answer headers.
// After a call to <method>, data/<method>.then.json (an object of method -> body, and "<method>.header" ->
// header fields), if present, replaces those for later calls (e.g. execTutorial makes userExists true); a
// .then.json holding an array applies its Nth object after the method's Nth answer (counted from when its
// answers were last set; the last object after every later answer).
// Variants (data/<variant>/, named at the start) hold files that are read in place of data/'s.
// "{base}" in a data file stands for this server's address (image and page URLs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public sealed class Server : IDisposable
	{
		// A blank 1x1 PNG: the images of the game's servers are not here.
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		readonly string dataDir;
		readonly string[] variants;
		readonly int requestedPort;
		readonly Dictionary<string, List<string>> bodies = new Dictionary<string, List<string>>();
		readonly Dictionary<string, JsonObject> methodHeaders = new Dictionary<string, JsonObject>();
		readonly Dictionary<string, int> given = new Dictionary<string, int>();
		readonly HashSet<string> answersSet = new HashSet<string>();
		readonly Dictionary<string, object> commonHeader = new Dictionary<string, object>();
		HttpListener listener;
		Thread thread;

		public Server(string dataDir = null, int port = 0, params string[] variants)
		{
			this.dataDir = Path.GetFullPath(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
			requestedPort = port;
			this.variants = variants ?? new string[0];
			foreach (string variant in this.variants)
			{
				if (variant.IndexOfAny(new[] { '/', '\\', '.' }) >= 0 || !Directory.Exists(Path.Combine(this.dataDir, variant)))
					throw new ArgumentException("no data variant " + variant);
			}
		}

		public int Port { get; private set; }
		public string BaseUrl => "http://127.0.0.1:" + Port + "/";
		public string ApiUrl => BaseUrl + "api";
		public string CdnUrl => BaseUrl + "cdn/";
		public string ImgUrl => BaseUrl + "img/";
		public string WebUrl => BaseUrl + "web/";
		public List<(string method, string paramsJson)> Calls { get; } = new List<(string method, string paramsJson)>();
		public Dictionary<string, byte[]> Uploads { get; } = new Dictionary<string, byte[]>();

		// bodyJson: one body, or an array of the answers in turn.
		public void SetBody(string method, string bodyJson)
		{
			var answers = Answers(JsonNode.Parse(bodyJson));
			lock (bodies)
			{
				bodies[method] = answers;
				given.Remove(method);
				answersSet.Add(method);
			}
		}

		public void SetHeader(string field, object value)
		{
			lock (commonHeader) commonHeader[field] = value;
		}

		public void Start()
		{
			Port = requestedPort;
			if (Port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				Port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			thread = new Thread(Listen) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null)
				return;
			listener.Close();
			listener = null;
		}

		public void Dispose()
		{
			Stop();
		}

		void Listen()
		{
			HttpListener l = listener;
			while (l != null && l.IsListening)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = l.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			try
			{
				string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
				string verb = ctx.Request.HttpMethod;
				if (path == "api" || path == "api/")
				{
					Reply(ctx, 200, "application/json; charset=UTF-8", Encoding.UTF8.GetBytes(Rpc(ReadBody(ctx))));
				}
				else if (path.StartsWith("cdn/"))
				{
					string file = DataFile("cdn", path.Substring(4));
					if (file != null && File.Exists(file))
						Reply(ctx, 200, "application/octet-stream", File.ReadAllBytes(file));
					else
						Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
				}
				else if (path.StartsWith("img/"))
				{
					string key = path.Substring(4).TrimStart('/');
					if (verb == "POST" || verb == "PUT")
					{
						byte[] data = ReadBytes(ctx);
						lock (Uploads) Uploads[key] = data;
						Reply(ctx, 200, "application/json", Encoding.UTF8.GetBytes("{\"result\":\"ok\"}"));
						return;
					}
					byte[] image;
					lock (Uploads) Uploads.TryGetValue(key, out image);
					string file = DataFile("img", key);
					if (image == null && file != null && File.Exists(file))
						image = File.ReadAllBytes(file);
					Reply(ctx, 200, "image/png", image ?? BlankPng);
				}
				else if (path.StartsWith("web/") || path == "web")
				{
					string page = "<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(path) + "</title></head><body><p>"
						+ WebUtility.HtmlEncode(path) + "</p></body></html>";
					Reply(ctx, 200, "text/html; charset=UTF-8", Encoding.UTF8.GetBytes(page));
				}
				else
				{
					Reply(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e.Message);
				try { Reply(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
			}
		}

		string Rpc(string requestJson)
		{
			JsonNode request;
			try
			{
				request = JsonNode.Parse(requestJson);
			}
			catch (JsonException)
			{
				return Error(null, -32700, "Parse error");
			}
			JsonNode id = request?["id"]?.DeepClone();
			string method = (string)request?["method"];
			JsonNode prms = request?["params"];
			// The call is listed once its answer and its .then are set, so a caller that sees it and then sets a body keeps it.
			try
			{
				if (string.IsNullOrEmpty(method))
					return Error(id, -32600, "Invalid Request");

				int index;
				var asked = prms?["body"] as JsonObject;
				string body = NextBody(AnswerKey(method, asked, ".json"), out index);
				if (body == null)
				{
					Console.Error.WriteLine("GameServer: no data file for method " + method);
					return Error(id, -32601, "Method not found: " + method);
				}

				var head = new JsonObject
				{
					["userId"] = "100001",
					["userName"] = "トラッカー",
					["apiVer"] = "1.0.0",
					["redirectScene"] = null,
					["redirectUrl"] = null,
					["debug"] = false,
					["uiData"] = new JsonArray(),
				};
				JsonObject fields;
				lock (methodHeaders) methodHeaders.TryGetValue(method, out fields);
				fields = fields ?? Read(method + ".header.json")?.AsObject();
				foreach (var pair in fields ?? new JsonObject())
					head[pair.Key] = pair.Value?.DeepClone();
				lock (commonHeader)
				{
					foreach (var pair in commonHeader)
						head[pair.Key] = JsonSerializer.SerializeToNode(pair.Value);
				}
				var response = new JsonObject
				{
					["jsonrpc"] = "2.0",
					["id"] = id,
					["result"] = new JsonObject { ["header"] = head, ["body"] = JsonNode.Parse(body) },
				};
				ApplyThen(AnswerKey(method, asked, ".then.json"), index);
				return response.ToJsonString(new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
			}
			finally
			{
				lock (Calls) Calls.Add((method, prms == null ? "null" : prms.ToJsonString()));
			}
		}

		// "<method>.<field>=<value>" when a body field's value has answers (suffix ".json") or a then (".then.json") of
		// its own, else the method (always once the method's own answers were set).
		string AnswerKey(string method, JsonObject body, string suffix)
		{
			lock (bodies)
			{
				if (answersSet.Contains(method))
					return method;
			}
			foreach (var pair in body ?? new JsonObject())
			{
				// A value, or a list of values by its JSON ("receiveIdList=[11]").
				string value = pair.Value is JsonValue one ? one.ToString() : pair.Value is JsonArray list ? list.ToJsonString() : null;
				if (value == null)
					continue;
				string key = method + "." + pair.Key + "=" + value;
				bool known;
				lock (bodies) known = suffix == ".json" && answersSet.Contains(key);
				if (known || Read(key + suffix) != null)
					return key;
			}
			return method;
		}

		// The method's next answer of its answers in turn (data file or SetBody; the last one repeats); index: which.
		string NextBody(string method, out int index)
		{
			lock (bodies)
			{
				List<string> answers;
				index = 0;
				if (!bodies.TryGetValue(method, out answers))
				{
					JsonNode node = Read(method + ".json");
					if (node == null)
						return null;
					bodies[method] = answers = Answers(node);
				}
				given.TryGetValue(method, out index);
				given[method] = index + 1;
				return answers[Math.Min(index, answers.Count - 1)];
			}
		}

		static List<string> Answers(JsonNode node)
		{
			var answers = new List<string>();
			if (node is JsonArray list)
			{
				foreach (JsonNode item in list)
					answers.Add(item == null ? "null" : item.ToJsonString());
			}
			else
			{
				answers.Add(node == null ? "null" : node.ToJsonString());
			}
			return answers;
		}

		// data/<method>.then.json: the bodies (and "<other>.header" fields) that later calls return once <method> was called.
		void ApplyThen(string method, int index)
		{
			JsonNode then = Read(method + ".then.json");
			if (then is JsonArray steps)
				then = steps.Count == 0 ? null : steps[Math.Min(index, steps.Count - 1)];
			if (then == null)
				return;
			foreach (var pair in then.AsObject())
			{
				if (pair.Key.EndsWith(".header"))
				{
					lock (methodHeaders) methodHeaders[pair.Key.Substring(0, pair.Key.Length - 7)] = pair.Value?.DeepClone().AsObject() ?? new JsonObject();
				}
				else
				{
					SetBody(pair.Key, pair.Value == null ? "null" : pair.Value.ToJsonString());
				}
			}
		}

		// A data file's JSON ("{base}" filled in), from the first variant that has it, else from data/; null when none has it.
		JsonNode Read(string name)
		{
			foreach (string folder in variants)
			{
				string file = DataFile(folder, name);
				if (file != null && File.Exists(file))
					return JsonNode.Parse(File.ReadAllText(file).Replace("{base}", BaseUrl));
			}
			string main = DataFile(null, name);
			return main != null && File.Exists(main) ? JsonNode.Parse(File.ReadAllText(main).Replace("{base}", BaseUrl)) : null;
		}

		static string Error(JsonNode id, int code, string message)
		{
			var response = new JsonObject
			{
				["jsonrpc"] = "2.0",
				["id"] = id,
				["error"] = new JsonObject { ["code"] = code, ["message"] = message },
			};
			return response.ToJsonString();
		}

		// A file under dataDir (or dataDir/folder); null when the path would leave that folder.
		string DataFile(string folder, string relative)
		{
			string root = folder == null ? dataDir : Path.Combine(dataDir, folder);
			string full = Path.GetFullPath(Path.Combine(root, relative.TrimStart('/')));
			return full.StartsWith(root + Path.DirectorySeparatorChar) ? full : null;
		}

		static byte[] ReadBytes(HttpListenerContext ctx)
		{
			using (var copy = new MemoryStream())
			{
				ctx.Request.InputStream.CopyTo(copy);
				return copy.ToArray();
			}
		}

		static string ReadBody(HttpListenerContext ctx)
		{
			return Encoding.UTF8.GetString(ReadBytes(ctx));
		}

		static void Reply(HttpListenerContext ctx, int status, string contentType, byte[] data)
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = data.Length;
			ctx.Response.OutputStream.Write(data, 0, data.Length);
			ctx.Response.OutputStream.Close();
		}
	}
}
