// The host: starts the logo level as the Unity player would, then reads commands from standard input,
// one a line, until its end or `quit`:
//   wait S                   run S seconds of game time (60 frames a second)
//   key NAME                 KeyCode.NAME is down for the next frame (Escape is Android's back key)
//   tilt X                   the phone's Input.acceleration.x from now on
//   send PATH METHOD [ARG]   GameObject.Find(PATH).SendMessage(METHOD, ARG): a tapped button, or the Android side
//   screen                   the path and text of each shown UILabel, the sprite of each shown UISprite
//   inspect PATH             the public fields of each component on that object
//   add TYPE                 a blank placeholder object (at 0, 10, 0) with that MonoBehaviour attached
// Usage: dotnet run --project host [-- --prefs FILE]   (the player prefs file, playerprefs.json by default)
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--prefs")
				PlayerPrefs.FilePath = args[i + 1];
		Levels.Register();
		EngineLoop.LoadLevel(Levels.Logo);
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit")
				break;
			if (line.Length > 0 && !line.StartsWith("#"))
				Run(line);
		}
		PlayerPrefs.Save();
		return 0;
	}

	static void Run(string line)
	{
		string[] parts = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (parts[0])
			{
				case "wait":
					EngineLoop.RunSeconds(float.Parse(parts[1], CultureInfo.InvariantCulture));
					break;
				case "key":
					EngineLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1]));
					break;
				case "tilt":
					EngineLoop.SetAcceleration(new Vector3(float.Parse(parts[1], CultureInfo.InvariantCulture), 0, 0));
					break;
				case "send":
					GameObject target = GameObject.Find(parts[1]);
					if (target == null)
						Print("no object " + parts[1]);
					else
						target.SendMessage(parts[2], parts.Length > 3 ? parts[3] : null);
					break;
				case "screen":
					Screen();
					break;
				case "inspect":
					Inspect(line.Substring("inspect".Length).Trim());
					break;
				case "add":
					Add(parts[1]);
					break;
				default:
					Print("unknown command: " + line);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Print("bad command: " + line);
		}
	}

	static void Print(string text)
	{
		EngineLoop.Output.WriteLine(text);
		EngineLoop.Output.Flush();
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// What the screen shows: the active, not fully transparent widgets that lie across the screen's width
	// (panels slide off sideways).
	static void Screen()
	{
		Print("screen:");
		foreach (GameObject root in EngineLoop.Roots())
			ScreenOf(root.transform, root.transform.position.x);
		Print("end screen");
	}

	static void ScreenOf(Transform t, float originX)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		if (Math.Abs(t.position.x - originX) <= UnityEngine.Screen.width / 2 + 20)
		{
			UILabel label = t.GetComponent<UILabel>();
			if (label != null && label.enabled && label.color.a > 0)
				Print("label " + PathOf(t) + " = " + label.text);
			UISprite sprite = t.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && sprite.color.a > 0)
				Print("sprite " + PathOf(t) + " = " + sprite.spriteName);
		}
		for (int i = 0; i < t.childCount; i++)
			ScreenOf(t.GetChild(i), originX);
	}

	static void Inspect(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
		{
			Print("no object " + path);
			return;
		}
		Print("inspect " + PathOf(go.transform) + (go.activeInHierarchy ? "" : " (inactive)"));
		Transform t = go.transform;
		Print("  Transform position = " + t.position + ", localPosition = " + t.localPosition + ", rotation = " + t.eulerAngles + ", localScale = " + t.localScale + ", children = " + t.childCount);
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Transform)
				continue;
			StringBuilder sb = new StringBuilder("  " + c.GetType().Name);
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				sb.Append(" | ").Append(f.Name).Append(" = ").Append(Show(f.GetValue(c)));
			Material material = c is Renderer ? ((Renderer)c).sharedMaterial : null;
			if (material != null)
				sb.Append(" | material = ").Append(material.name).Append(" | mainTexture = ").Append(Show(material.mainTexture))
					.Append(" | mainTextureOffset = ").Append(material.mainTextureOffset);
			Print(sb.ToString());
		}
	}

	static string Show(object value)
	{
		if (value == null || (value is UnityEngine.Object && !(UnityEngine.Object)value))
			return "None";
		if (value is UnityEngine.Object)
			return ((UnityEngine.Object)value).name;
		if (value is float)
			return ((float)value).ToString(CultureInfo.InvariantCulture);
		if (value is string)
			return "\"" + value + "\"";
		if (value is IEnumerable && !(value is IDictionary))
		{
			StringBuilder sb = new StringBuilder("[");
			foreach (object item in (IEnumerable)value)
				sb.Append(sb.Length > 1 ? ", " : "").Append(Show(item));
			return sb.Append("]").ToString();
		}
		return value.ToString();
	}

	static void Add(string typeName)
	{
		Type type = typeof(GameMgr).Assembly.GetType(typeName) ?? typeof(MonoBehaviour).Assembly.GetType(typeName);
		if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
		{
			Print("no MonoBehaviour " + typeName);
			return;
		}
		GameObject go = new GameObject(typeName);
		go.transform.position = new Vector3(0, 10, 0);
		go.AddComponent(typeof(MeshRenderer));
		go.AddComponent(typeof(Animation));
		go.AddComponent(typeof(ParticleEmitter));
		go.AddComponent(typeof(Rigidbody));
		go.AddComponent(type);
		Print("added " + typeName);
	}
}
