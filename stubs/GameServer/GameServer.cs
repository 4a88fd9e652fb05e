// Stand-in for the game's server, which is not rebuilt: an HTTP server on 127.0.0.1 that keeps the
// totals of the 32 teams in memory, answers the leaderboard and adds each sent result to its team.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServerStandIn
{
	public class GameServer : IDisposable
	{
		readonly int[] _totals = new int[32];
		readonly int _port;
		HttpListener _listener;

		public GameServer(int port) { _port = port; }

		public string Url { get { return "http://127.0.0.1:" + _port + "/"; } }

		public void Start()
		{
			if (_listener != null) return;
			_listener = new HttpListener();
			_listener.Prefixes.Add(Url);
			_listener.Start();
			_ = _Serve(_listener);
		}

		public void Stop()
		{
			_listener?.Close();
			_listener = null;
		}

		public void Dispose() { Stop(); }

		async Task _Serve(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				_Answer(context);
			}
		}

		void _Answer(HttpListenerContext context)
		{
			var request = context.Request;
			string body = "";
			int status = 200;
			if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/leaderboard")
			{
				lock (_totals)
					body = JsonSerializer.Serialize(_totals.Select((score, team) => new { team, score }).OrderByDescending(r => r.score).ThenBy(r => r.team));
			}
			else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/result")
			{
				var form = System.Web.HttpUtility.ParseQueryString(new System.IO.StreamReader(request.InputStream).ReadToEnd());
				if (int.TryParse(form["team"], out int team) && team >= 0 && team < 32 && int.TryParse(form["juggles"], out int juggles))
				{
					lock (_totals) _totals[team] += juggles;
					body = "{\"ok\":true}";
				}
				else status = 400;
			}
			else status = 404;
			var bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}
}
