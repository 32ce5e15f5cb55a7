// Stand-in for the game's server (db-interface.php): version check, scores kept in memory, the weekly global wall; HTTP on 127.0.0.1, free port.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class GameServer {
	public int currentVersion;
	public string address;
	public List<int> scores = new List<int>();
	HttpListener listener;

	public GameServer(int currentVersion = 1) {
		this.currentVersion = currentVersion;
	}

	public void Start() {
		for (int attempt = 0; listener == null; attempt++) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + port + "/");
			try {
				l.Start();
			} catch (HttpListenerException) {
				l.Close();
				if (attempt > 20) { throw; }
				continue;
			}
			listener = l;
			address = "http://127.0.0.1:" + port + "/db-interface.php";
		}
		HttpListener running = listener;
		new Thread(() => Serve(running)) { IsBackground = true }.Start();
	}

	public void Stop() {
		if (listener != null) {
			listener.Close();
			listener = null;
		}
	}

	void Serve(HttpListener l) {
		while (l.IsListening) {
			HttpListenerContext ctx;
			try {
				ctx = l.GetContext();
			} catch (Exception) {
				return;
			}
			string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			string answer = Answer(ctx.Request.QueryString["action"], HttpUtility.ParseQueryString(body));
			ctx.Response.StatusCode = answer == null ? 400 : 200;
			byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "bad request");
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	string Answer(string action, NameValueCollection form) {
		int value;
		if (action == "11" && int.TryParse(form["version"], out value)) {
			return "{\"need-to-update\": " + (value < currentVersion ? 1 : 0) + "}";
		}
		if (action == "1" && int.TryParse(form["score"], out value)) {
			lock (scores) { scores.Add(value); }
			return "{\"ok\": 1}";
		}
		if (action == "2") {
			lock (scores) { return "{\"sum\": " + scores.Sum(s => (long)s) + "}"; }
		}
		return null;
	}
}
