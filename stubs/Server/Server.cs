// Stand-in for the publisher's servers (version files, licensing scripts, movie files); not their code. Loopback only, reached as an HTTP proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// Serves GET /VERSIONS/<file> from versionsDir, refuses every licensing script, and serves other files by name from filesDir.
public static class StandInServer {
	const string REFUSAL = "{\"error\":false,\"activated\":false,\"id\":0,\"metadata\":\"REFUSED_BY_STAND_IN\"}";

	/// Starts listening on 127.0.0.1 (port 0 = any free one) and returns the port.
	public static int Start(int port, string versionsDir, string filesDir) {
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(async () => {
			while (true) {
				TcpClient client = await listener.AcceptTcpClientAsync();
				_ = Task.Run(() => Handle(client, versionsDir, filesDir));
			}
		});
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void Handle(TcpClient client, string versionsDir, string filesDir) {
		using (client) {
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string[] request = (reader.ReadLine() ?? "").Split(' ');
			string line;
			do
				line = reader.ReadLine();
			while (!string.IsNullOrEmpty(line));
			if (request.Length < 2) {
				Reply(stream, 400, "Bad Request", Encoding.ASCII.GetBytes("bad request"));
				return;
			}
			string path = request[1];
			if (path.Contains("://"))
				path = new Uri(path).AbsolutePath;
			else if (path.IndexOf('?') >= 0)
				path = path.Substring(0, path.IndexOf('?'));
			path = Uri.UnescapeDataString(path);
			string name = Path.GetFileName(path);
			string file = null;
			if (path.Contains("/scripts/android/") && path.EndsWith(".php")) {
				Reply(stream, 200, "OK", Encoding.UTF8.GetBytes(REFUSAL));
				return;
			}
			if (path.StartsWith("/VERSIONS/"))
				file = Path.Combine(versionsDir, name);
			else if (name.Length > 0)
				file = Path.Combine(filesDir, name);
			if (file != null && File.Exists(file))
				Reply(stream, 200, "OK", File.ReadAllBytes(file));
			else
				Reply(stream, 404, "Not Found", Encoding.ASCII.GetBytes("not found"));
		}
	}

	static void Reply(Stream stream, int code, string reason, byte[] body) {
		byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + code + " " + reason + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
		stream.Write(head, 0, head.Length);
		stream.Write(body, 0, body.Length);
	}

	static void Main(string[] args) {
		int port = 8089;
		string versions = "./versions", files = "./files";
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--port")
				port = int.Parse(args[i + 1]);
			else if (args[i] == "--versions")
				versions = args[i + 1];
			else if (args[i] == "--files")
				files = args[i + 1];
		}
		Console.WriteLine("stand-in server on 127.0.0.1:" + Start(port, versions, files));
		Thread.Sleep(Timeout.Infinite);
	}
}
