// Stand-in for the game's download link service (download.example/service.asmx/GetLink) and the file host behind its
// links: a plain HTTP server on 127.0.0.1. GetLink answers, with no receipt check, the link http://<productType>/<file>;
// a GET of /<productType>/<name>.bytes answers a placeholder bundle that holds only its name. A host name that the
// environment's GAME_HOSTS already maps keeps that mapping.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace DownloadService
{
	public sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly int Port;

		Server()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			listener.Start();
			Task.Run(Listen);
		}

		/// <summary>Starts a server and points the scripts' host names at it (the engine's GAME_HOSTS setting), but for the
		/// names that GAME_HOSTS already maps: those keep the mapping the environment gives.</summary>
		public static Server Serve()
		{
			var server = new Server();
			var address = "127.0.0.1:" + server.Port;
			var given = Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "";
			var hosts = given;
			foreach (var entry in ("download.example=" + address + ",cdn.example=" + address +
				",airplanes=" + address + "/airplanes,cities=" + address + "/cities,cockpits=" + address + "/cockpits" +
				",airplanes.example=" + address + "/airplanes,cities.example=" + address + "/cities").Split(','))
				if (!given.Split(',').Any(g => g.Split('=')[0].Trim() == entry.Split('=')[0]))
					hosts += (hosts.Length > 0 ? "," : "") + entry;
			Environment.SetEnvironmentVariable("GAME_HOSTS", hosts);
			return server;
		}

		async Task Listen()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				Answer(context);
			}
		}

		static void Answer(HttpListenerContext context)
		{
			var request = context.Request;
			var path = request.Url.AbsolutePath;
			string body = null;
			if (request.HttpMethod == "POST" && path == "/service.asmx/GetLink")
			{
				string form;
				using (var reader = new StreamReader(request.InputStream)) form = reader.ReadToEnd();
				var c = HttpUtility.ParseQueryString(form)["c"];
				var parameters = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Convert.FromBase64String(c)));
				body = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<string xmlns=\"http://tempuri.org/\">http://" +
					parameters["productType"] + "/" + parameters["file"] + "</string>";
			}
			else if (request.HttpMethod == "GET" && path.EndsWith(".bytes"))
				body = Path.GetFileNameWithoutExtension(path);
			var response = context.Response;
			if (body == null) response.StatusCode = 404;
			else
			{
				var bytes = Encoding.UTF8.GetBytes(body);
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			response.Close();
		}

		/// <summary>Stops the server: requests to it fail from then on.</summary>
		public void Dispose() { listener.Close(); }
	}
}
