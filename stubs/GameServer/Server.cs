// Stand-in for the game's own server: answers the model (GET model/GAMENAME with model.json),
// takes every form POST (stats/..., feedback/...) with "ok" and prints a `server: ` line for each request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class Server
	{
		public Action<string> Output = Console.WriteLine;

		private int port;
		private HttpListener listener;
		private Thread thread;

		public Server(int port = 0)
		{
			this.port = port;
		}

		public string BaseUrl
		{
			get { return "http://127.0.0.1:" + port + "/"; }
		}

		public void Start()
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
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
			thread.Join();
			listener = null;
		}

		private void Listen()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch (Exception e)
				{
					Output("server: error " + e.Message);
					context.Response.Abort();
				}
			}
		}

		private void Handle(HttpListenerContext context)
		{
			var request = context.Request;
			string path = request.Url.AbsolutePath.TrimStart('/');
			int status = 200;
			string body = "ok";
			if (request.HttpMethod == "POST")
			{
				string form;
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
					form = reader.ReadToEnd();
				var fields = ParseForm(form);
				var line = new StringBuilder("server: POST /" + path);
				foreach (var field in fields)
					line.Append(' ').Append(field.Key).Append('=').Append(field.Value);
				Output(line.ToString());
			}
			else if (request.HttpMethod == "GET" && path.StartsWith("model/") && path.Length > "model/".Length)
			{
				Output("server: GET /" + path);
				body = File.ReadAllText(ModelPath());
				context.Response.ContentType = "application/json";
			}
			else
			{
				status = 404;
				body = "not found";
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		// model.json is copied next to the assembly; the base directory is where a host finds it.
		private static string ModelPath()
		{
			string nextToAssembly = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "model.json");
			return File.Exists(nextToAssembly) ? nextToAssembly : Path.Combine(AppContext.BaseDirectory, "model.json");
		}

		private static Dictionary<string, string> ParseForm(string form)
		{
			var fields = new Dictionary<string, string>();
			foreach (string pair in form.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? "" : pair.Substring(eq + 1);
				fields[Decode(key)] = Decode(value);
			}
			return fields;
		}

		private static string Decode(string text)
		{
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}
	}
}
