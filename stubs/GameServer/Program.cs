// Stand-in for the game's web server, http://game-server.example/game/Main.php, on loopback. The game reaches
// it through the http_proxy setting, so it takes proxy-form requests. It answers `function=discountSell` with the
// JSON that DiscountMgr reads (rate and times from the command line; errorCode and tips when told to refuse)
// and serves the notice picture as a JPEG.
// Usage: dotnet run --project stubs/GameServer -- [--port N] [--rate R] [--start UNIX] [--end UNIX] [--refuse]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BitMiracle.LibJpeg;

public static class Program
{
	const string NoticeUrl = "http://game-server.example/game/notice.jpg";

	public static void Main(string[] args)
	{
		Dictionary<string, string> options = new Dictionary<string, string>();
		for (int i = 0; i < args.Length; i++)
			options[args[i]] = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : "";
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		string rate = Option(options, "--rate", "20");
		long start = long.Parse(Option(options, "--start", (now - 3600).ToString()));
		long end = long.Parse(Option(options, "--end", (now + 86400).ToString()));
		bool refuse = options.ContainsKey("--refuse");
		byte[] notice = Notice();

		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(Option(options, "--port", "8123")));
		listener.Start();
		Console.WriteLine("game server on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			Task.Run(() =>
			{
				using (client)
				using (NetworkStream stream = client.GetStream())
				{
					string target = ReadRequest(stream, out string body);
					string path = target.StartsWith("http://") ? target.Substring(target.IndexOf('/', "http://".Length)) : target;
					Console.WriteLine("request " + path + " " + body);
					if (path.StartsWith("/game/notice.jpg"))
						Respond(stream, "200 OK", "image/jpeg", notice);
					else if (path.StartsWith("/game/Main.php") && body.Contains("function=discountSell"))
					{
						string json = refuse
							? "{\"errorCode\":1,\"tips\":\"no sale now\"}"
							: "{\"errorCode\":0,\"rate\":" + rate + ",\"start\":" + start + ",\"end\":" + end + ",\"serverTime\":" +
							  DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ",\"noticeUrl\":\"" + NoticeUrl + "\"}";
						Respond(stream, "200 OK", "application/json", Encoding.UTF8.GetBytes(json));
					}
					else
						Respond(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"));
				}
			});
		}
	}

	static string Option(Dictionary<string, string> options, string name, string fallback)
	{
		return options.TryGetValue(name, out string value) ? value : fallback;
	}

	static string ReadLine(Stream stream)
	{
		StringBuilder sb = new StringBuilder();
		int b;
		while ((b = stream.ReadByte()) >= 0 && b != '\n')
			if (b != '\r')
				sb.Append((char)b);
		return sb.ToString();
	}

	// Returns the request target; the body is the form, decoded.
	static string ReadRequest(Stream stream, out string body)
	{
		string[] requestLine = ReadLine(stream).Split(' ');
		int length = 0;
		string header;
		while ((header = ReadLine(stream)).Length > 0)
			if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
				length = int.Parse(header.Substring("Content-Length:".Length).Trim());
		byte[] data = new byte[length];
		for (int read = 0; read < length;)
			read += stream.Read(data, read, length - read);
		body = WebUtility.UrlDecode(Encoding.UTF8.GetString(data));
		return requestLine.Length > 1 ? requestLine[1] : "/";
	}

	static void Respond(Stream stream, string status, string type, byte[] content)
	{
		byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
		stream.Write(head, 0, head.Length);
		stream.Write(content, 0, content.Length);
	}

	// The notice picture: a small gradient.
	static byte[] Notice()
	{
		const int w = 64, h = 32;
		SampleRow[] rows = new SampleRow[h];
		for (int y = 0; y < h; y++)
		{
			byte[] line = new byte[w * 3];
			for (int x = 0; x < w; x++)
			{
				line[x * 3] = (byte)(x * 4);
				line[x * 3 + 1] = (byte)(y * 8);
				line[x * 3 + 2] = 160;
			}
			rows[y] = new SampleRow(line, w, 8, 3);
		}
		using (JpegImage image = new JpegImage(rows, Colorspace.RGB))
		using (MemoryStream stream = new MemoryStream())
		{
			image.WriteJpeg(stream, new CompressionParameters { Quality = 80 });
			return stream.ToArray();
		}
	}
}
