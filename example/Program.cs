/*
 * Drives the game from a console. Start sets the data folder, registers the scenes and queues
 * Splash. Each later line goes through Execute, which turns it into FingerGestures, key, wait or
 * pause calls on the engine. For known commands it then runs a second of frames and returns
 * Screen's text. Target turns a command word into a pixel point, and Pixel and OnScreen share the
 * main camera's 960×640 projection.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays Unity's part: loads "Splash", then turns each typed command into finger touches, keys or
/// application events, runs 1 s of frames and prints the screen.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".balance"));
		Console.WriteLine(Screen());
		string line;
		while((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if(line.Trim().Length > 0)
				Console.WriteLine(Execute(line.Trim()));
		}
		Engine.Quit();
	}

	public static void Start(string dataFolder)
	{
		Application.persistentDataPath = dataFolder;
		Scenes.Register();
		Application.LoadLevel("Splash");
		// LoadLevel only queues the scene; the end of this frame builds Splash and wakes it, so
		// the first Screen already shows it.
		Engine.Step();
	}

	/// <summary>tap T · drag T T · key escape · wait S · pause · resume; T is an object's name or x,y
	/// in screen pixels.</summary>
	public static string Execute(string command)
	{
		string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Main passes only trimmed, non-empty lines. An unresolved target leaves from or to null,
		// and the when guards then fall through to default.
		Vector2? from = words.Length > 1 ? Target(words[1]) : null, to = words.Length > 2 ? Target(words[2]) : null;
		switch(words[0])
		{
			case "tap" when from != null:
				FingerGestures.FingerDown(from.Value);
				FingerGestures.FingerUp(from.Value);
				break;
			case "drag" when from != null && to != null:
				// From 100,100 to 200,300 the first of ten moves lands on 110,120, already past
				// the 5 px tap radius. OnDragBegin fires there, the other nine moves give
				// OnDragMove and the final up gives OnDragEnd.
				FingerGestures.FingerDown(from.Value);
				Engine.Step();
				for(int i = 1; i <= 10; i++)
				{
					FingerGestures.FingerMove(new Vector2(from.Value.x + (to.Value.x - from.Value.x) * i / 10, from.Value.y + (to.Value.y - from.Value.y) * i / 10));
					Engine.Step();
				}
				Engine.Step();
				FingerGestures.FingerUp(to.Value);
				break;
			case "key" when words.Length > 1 && words[1] == "escape":
				Engine.ReleaseKey(KeyCode.Escape);
				break;
			case "wait" when words.Length > 1:
				// Invariant culture, so 0.5 parses the same under any locale.
				Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "pause":
				Engine.Pause(true);
				break;
			case "resume":
				Engine.Pause(false);
				break;
			default:
				return "unknown command or target: " + command;
		}
		// Run(1) rounds 1 s over the 1/30 s step to 30 frames.
		Engine.Run(1);
		return Screen();
	}

	static Vector2? Target(string target)
	{
		string[] xy = target.Split(',');
		if(xy.Length == 2)
		{
			Vector2 p = new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
			return OnScreen(p) ? p : (Vector2?)null;
		}
		// Engine.Objects leaves out prefabs and destroyed or inactive objects. Among objects with
		// the same name, the first one whose pixel is on screen wins.
		return Engine.Objects.Where(go => go.name == target).Select(go => (Vector2?)Pixel(go.transform.position)).FirstOrDefault(p => OnScreen(p.Value));
	}

	static bool OnScreen(Vector2 p)
	{
		return p.x >= 0 && p.x <= Camera.pixelWidth && p.y >= 0 && p.y <= Camera.pixelHeight;
	}

	static Vector2 Pixel(Vector3 world)
	{
		// With the camera at the origin and orthographic size 10 there are 32 px per unit, so
		// world (0,3) becomes (480,416).
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return new Vector2((float)Math.Round(p.x), (float)Math.Round(p.y));
	}

	/// <summary>The scene name, then each live object on screen with a TextMesh, a Renderer or a
	/// touchable collider (children indented), then the sounds playing.</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
		foreach(GameObject go in Engine.Objects.Where(go => go.transform.parent == null))
			Print(go, "", sb);
		foreach(AudioSource source in Engine.Objects.Select(go => go.GetComponent<AudioSource>()).Where(s => s != null && s.isPlaying))
			sb.Append("sound " + source.clip.name + "\n");
		return sb.ToString().TrimEnd();
	}

	static void Print(GameObject go, string indent, StringBuilder sb)
	{
		Vector2 p = Pixel(go.transform.position);
		TextMesh text = go.GetComponent<TextMesh>();
		Renderer renderer = go.GetComponent<Renderer>();
		Collider collider = go.GetComponent<Collider>();
		// Layer 9 marks the non-trigger boxes Scenes gives buttons and draggable objects, so those
		// are listed even without a renderer. Off-screen objects are skipped, but their children
		// are still visited.
		if((text != null || renderer != null || (collider != null && go.layer == 9)) && OnScreen(p))
		{
			sb.Append(indent + go.name + " (" + p.x + "," + p.y + ")");
			if(text != null)
				sb.Append(" \"" + text.text.Replace(Environment.NewLine, "\\n") + "\"");
			if(renderer != null && renderer.material != null)
				sb.Append(" [" + renderer.material.name + (renderer.material.color.Equals(Color.white) ? "" : " " + Rgb(renderer.material.color)) + "]");
			float angle = go.transform.rotation.eulerAngles.z;
			if(Math.Abs(angle) > 0.05f)
				sb.Append(" rot " + angle.ToString("0.0"));
			if(renderer is LineRenderer)
				sb.Append(" line " + Pixel(((LineRenderer)renderer).GetPosition(0)) + "-" + Pixel(((LineRenderer)renderer).GetPosition(1)));
			ParticleEmitter emitter = go.GetComponent<ParticleEmitter>();
			if(emitter != null)
				sb.Append(" particles " + emitter.simulatedTime + "s");
			sb.Append("\n");
		}
		foreach(Transform child in go.transform)
			if(child.gameObject.active)
				Print(child.gameObject, indent + "  ", sb);
	}

	static string Rgb(Color c)
	{
		return "rgb(" + Math.Round(c.r, 2) + "," + Math.Round(c.g, 2) + "," + Math.Round(c.b, 2) + ")";
	}
}
