using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

// Runs the built host as its own process, as a user would: its own prefs file in a temporary folder,
// commands on standard input, what it prints on standard output. Several runs share the prefs file.
public sealed class HostSession : IDisposable
{
	/// <summary>
	/// Each session gets a fresh temporary folder of its own, so prefs never carry over between
	/// tests; Dispose deletes it.
	/// </summary>
	public readonly string Dir = Directory.CreateTempSubdirectory("xrunner-").FullName;
	/// <summary>
	/// Until a GameServer is made for this session, the host's HTTP goes to this loopback address;
	/// GameServer overwrites it with its own port.
	/// </summary>
	public string Proxy = "http://127.0.0.1:9";

	public static string HostDllPath() { return Built("host", "Host.dll"); }

	// A program of the solution as built beside the tests.
	public static string Built(string project, string dll)
	{
		string dir = AppContext.BaseDirectory;
		// The configuration is read from the tests' own output path; any path without "/Release/"
		// counts as Debug.
		string config = dir.Contains("/Release/") ? "Release" : "Debug";
		// Climbs parent folders until the one holding Game.sln, then expects
		// project/bin/config/net10.0 under it.
		while (!File.Exists(Path.Combine(dir, "Game.sln")))
			dir = Path.GetDirectoryName(dir.TrimEnd('/'));
		return Path.Combine(dir, project, "bin", config, "net10.0", dll);
	}

	/// <summary>
	/// Every call starts a new host on the same prefs file, so what one run saves is what the next
	/// run loads.
	/// </summary>
	public string Run(params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
			WorkingDirectory = Dir,
		};
		info.ArgumentList.Add(HostDllPath());
		info.ArgumentList.Add("--prefs");
		info.ArgumentList.Add(Path.Combine(Dir, "prefs.json"));
		// Environment names are case-sensitive on Unix, so both spellings are set.
		info.Environment["http_proxy"] = Proxy;
		info.Environment["HTTP_PROXY"] = Proxy;
		// Emptied so no no_proxy inherited from the test's environment sends some host around the
		// proxy.
		info.Environment["no_proxy"] = "";
		using (Process p = Process.Start(info))
		{
			// Output is read before input is written, so a host that fills its stdout pipe cannot
			// stall while commands are still going in.
			Task<string> output = p.StandardOutput.ReadToEndAsync();
			// The appended quit ends the host after the last command; closing stdin marks the end
			// of input.
			p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			p.StandardInput.Close();
			// After three minutes the host is killed and the run fails instead of hanging.
			if (!p.WaitForExit(180000))
			{
				p.Kill();
				throw new TimeoutException("host did not end");
			}
			return output.Result;
		}
	}

	// The blocks the `screen` commands printed, in order.
	public static List<string[]> Screens(string output)
	{
		// Lines between "screen:" and "end screen" form one block; a block with no end line is
		// dropped, and a second "screen:" discards the open one.
		List<string[]> screens = new List<string[]>();
		List<string> cur = null;
		foreach (string line in output.Split('\n'))
		{
			if (line == "screen:")
				cur = new List<string>();
			else if (line == "end screen" && cur != null)
			{
				screens.Add(cur.ToArray());
				cur = null;
			}
			else if (cur != null)
				cur.Add(line);
		}
		return screens;
	}

	// The text of the label (or the sprite) whose path ends with pathEnd, or null when it is not shown.
	public static string Shown(string[] screen, string pathEnd)
	{
		foreach (string line in screen)
		{
			// Lines read "path = text". eq > 0 keeps a line starting with " = " from matching, and
			// the first match wins.
			int eq = line.IndexOf(" = ");
			if (eq > 0 && line.Substring(0, eq).EndsWith(pathEnd))
				return line.Substring(eq + 3);
		}
		return null;
	}

	// What the output's last screen shows at pathEnd.
	public static string ShownLast(string output, string pathEnd) { return Shown(Screens(output).Last(), pathEnd); }

	// The distance label of a round.
	public static int Meters(string[] screen) { return int.Parse(Shown(screen, "Ifo1/UILabel-distance").TrimEnd('m')); }

	/// <summary>
	/// Counts the output lines that begin with start.
	/// </summary>
	public static int Lines(string output, string start)
	{
		return output.Split('\n').Count(l => l.StartsWith(start));
	}

	public void Dispose()
	{
		// Only IOException is ignored, so a file still held open does not fail the test; other
		// errors still surface.
		try { Directory.Delete(Dir, true); } catch (IOException) { }
	}
}

// The host kept running: commands go in as the test decides them, each batch answered up to its closing `screen`.
public sealed class LiveHost : IDisposable
{
	readonly Process process;

	/// <summary>
	/// A given prefsJson overwrites the prefs file before the host starts, so the host loads it at
	/// startup.
	/// </summary>
	public LiveHost(HostSession session, string prefsJson = null)
	{
		if (prefsJson != null)
			File.WriteAllText(Path.Combine(session.Dir, "prefs.json"), prefsJson);
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, WorkingDirectory = session.Dir };
		info.ArgumentList.Add(HostSession.HostDllPath());
		info.ArgumentList.Add("--prefs");
		info.ArgumentList.Add(Path.Combine(session.Dir, "prefs.json"));
		info.Environment["http_proxy"] = session.Proxy;
		info.Environment["HTTP_PROXY"] = session.Proxy;
		process = Process.Start(info);
	}

	// Runs the commands, then `screen`; returns what was printed, the screen last.
	public string Send(params string[] commands)
	{
		// The appended screen gives the read loop its stopping line. Without the Flush the
		// commands may stay buffered while ReadLine waits, and both sides block.
		process.StandardInput.Write(string.Join("\n", commands.Concat(new[] { "screen" })) + "\n");
		process.StandardInput.Flush();
		List<string> lines = new List<string>();
		string line;
		// Stops at "end screen" or at end of stream, so a host that exits early yields what it
		// printed so far.
		while ((line = process.StandardOutput.ReadLine()) != null)
		{
			lines.Add(line);
			if (line == "end screen")
				break;
		}
		return string.Join("\n", lines);
	}

	// Runs a second at a time until the over board shows; returns the last answer.
	public string UntilOver()
	{
		string output = "";
		// At most 120 one-second waits; the last answer is returned even if the over board never
		// showed.
		for (int i = 0; i < 120 && HostSession.ShownLast(output = Send("wait 1"), "OverBoard/board/UILabel-score") == null; i++) { }
		return output;
	}

	public void Dispose()
	{
		// Waits up to a minute for the host to quit but never kills it.
		process.StandardInput.Write("quit\n");
		process.StandardInput.Close();
		process.WaitForExit(60000);
		process.Dispose();
	}
}

// The game server's stand-in on a free loopback port; the session's host reaches it through http_proxy.
// Once disposed, Output holds the requests it printed.
public sealed class GameServer : IDisposable
{
	readonly Process process;
	public string Output;

	public GameServer(HostSession session, params string[] args)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(HostSession.Built("stubs/GameServer", "GameServer.dll"));
		info.ArgumentList.Add("--port");
		// Port 0 lets the OS pick a free port. The stub's first line must end in ":port", and only
		// hosts started after this constructor use it.
		info.ArgumentList.Add("0");
		foreach (string a in args)
			info.ArgumentList.Add(a);
		process = Process.Start(info);
		string first = process.StandardOutput.ReadLine();
		session.Proxy = "http://127.0.0.1:" + first.Substring(first.LastIndexOf(':') + 1);
	}

	public void Dispose()
	{
		// ReadToEnd returns only at end of stream, which comes once the process has ended, so the
		// kill comes first.
		process.Kill();
		Output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		process.Dispose();
	}
}
