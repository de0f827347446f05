using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

// Steers the girl as a player would, 0.2 s at a time: along the track's edge, where no barrier stands,
// or into a lane (a pick-up's, just before it, or one the test asks for).
public sealed class Autopilot
{
	public static readonly string[] PickUps = { "magnet1", "magnet2", "bigCoin1", "bigCoin2", "invinPot1", "invinPot2", "invisPot1", "invisPot2" };

	readonly LiveHost host;
	float tilt;
	public float X;
	public float Radius;

	public Autopilot(LiveHost host) { this.host = host; }

	public static Dictionary<string, float[]> Positions(string output)
	{
		// Later inspects of the same name overwrite earlier ones.
		Dictionary<string, float[]> found = new Dictionary<string, float[]>();
		string name = null;
		foreach (string line in output.Split('\n'))
		{
			Match m = Regex.Match(line, @"^inspect (\S+)");
			if (m.Success)
			{
				string[] path = m.Groups[1].Value.Split('/');
				// Objects are keyed by the last part of their path, as "girl/wing_L" gives
				// "wing_L".
				name = path[path.Length - 1];
				continue;
			}
			m = Regex.Match(line, @"^  Transform position = \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
			if (m.Success && name != null)
				found[name] = new[] { F(m.Groups[1]), F(m.Groups[2]), F(m.Groups[3]) };
			// Only a position line directly after its inspect line counts; any other line clears
			// the name.
			name = null;
		}
		return found;
	}

	static float F(Group g) { return float.Parse(g.Value, CultureInfo.InvariantCulture); }

	// One step; lane null goes for the edge and the pick-ups. Returns what the host printed, its screen last.
	public string Step(float? lane, bool pickUps, params string[] alsoInspect)
	{
		List<string> commands = new List<string> { "wait 0.2", "inspect girl" };
		if (pickUps)
			foreach (string p in PickUps)
				commands.Add("inspect " + p);
		commands.AddRange(alsoInspect);
		string output = host.Send(commands.ToArray());
		Dictionary<string, float[]> pos = Positions(output);
		// Without a girl position there is nothing to steer by, so the tilt is left as it was.
		if (!pos.ContainsKey("girl"))
			return output;
		float[] girl = pos["girl"];
		X = girl[0];
		// Radius and angle are taken in the y–z plane; x is across the track.
		Radius = (float)Math.Sqrt(girl[1] * girl[1] + girl[2] * girl[2]);
		double angle = Math.Atan2(girl[2], girl[1]);
		// With no lane asked for, the girl heads for the edge on the side she is already on.
		float target = lane ?? (X >= 0 ? 2.3f : -2.3f);
		if (lane == null && pickUps)
			foreach (string p in PickUps)
				if (pos.ContainsKey(p))
				{
					double ahead = (Math.Atan2(pos[p][2], pos[p][1]) - angle) * 150;
					// Only a pick-up from just behind (-1) to 12 units ahead pulls her off the
					// edge.
					if (ahead > -1 && ahead < 12)
						target = pos[p][0];
				}
		// A target at or past ±2.3 gets full tilt toward it. Otherwise the tilt is half the gap,
		// capped at ±0.6: X = 0.4, target 1.0 gives 0.3.
		float next = Math.Abs(target) >= 2.3f ? Math.Sign(target) * 0.6f : Math.Max(-0.6f, Math.Min(0.6f, (target - X) * 0.5f));
		// Only a change of tilt is sent to the host.
		if (next != tilt)
		{
			tilt = next;
			host.Send("tilt " + next.ToString(CultureInfo.InvariantCulture));
		}
		return output;
	}
}
