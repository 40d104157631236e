// The start: does Unity's part for the game's scripts. It builds the two scenes (Scenes.cs), opens the splash scene
// and runs the player loop, taking a player's taps and keys as typed commands (see README.md).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Program
{
	public static int Main(string[] args)
	{
		bool debug = args.Contains("--debug");
		string file = args.FirstOrDefault(a => !a.StartsWith("--"));
		TextReader input = file != null ? new StreamReader(file) : Console.In;

		Scenes.Register(debug);
		if (args.Contains("--news")) Scenes.AddNews();
		UnityHost.LoadScene(0);
		UnityHost.Step();

		string line;
		while (!UnityHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			int comment = line.IndexOf('#');
			if (comment >= 0) line = line.Substring(0, comment);
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + string.Join(" ", words));
			try
			{
				if (!Run(words)) break;
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + e.Message);
			}
		}
		UnityHost.Quit();
		return 0;
	}

	// One command; false ends the program.
	static bool Run(string[] words)
	{
		switch (words[0])
		{
			case "wait": UnityHost.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "click": Console.WriteLine(Click(words[1])); UnityHost.Step(); break;
			case "down": UnityHost.KeyDown(Enum.Parse<KeyCode>(words[1])); UnityHost.Step(); break;
			case "up": UnityHost.KeyUp(Enum.Parse<KeyCode>(words[1])); UnityHost.Step(); break;
			case "drag": Console.WriteLine(Drag(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture))); UnityHost.Step(); break;
			case "screen": Console.Write(Screen()); break;
			case "pause": UnityHost.Pause(true); break;
			case "resume": UnityHost.Pause(false); UnityHost.Step(); break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
		return true;
	}

	static GameObject Find(string name)
	{
		var all = UnityHost.AllObjects.Where(go => go.name == name).ToList();
		return all.FirstOrDefault(go => go.activeInHierarchy) ?? all.FirstOrDefault();
	}

	// A tap on the Button whose GameObject has this name.
	public static string Click(string name)
	{
		GameObject go = Find(name);
		Button button = go != null ? go.GetComponent<Button>() : null;
		if (button == null) return "no button " + name;
		if (!go.activeInHierarchy) return name + " is not shown";
		if (!button.IsInteractable()) return name + " is not interactable";
		if (Covered(go)) return name + " is covered";
		// As Unity's event system does, an exception in a listener is logged and the app goes on.
		try { button.OnPointerClick(new PointerEventData(null)); }
		catch (Exception e) { Debug.LogException(e); }
		return "tapped " + name;
	}

	// As Unity's raycaster does, an active blocker image that the game raised takes a tap meant for a button drawn
	// before it (earlier in the hierarchy, scene roots in their order).
	static bool Covered(GameObject button)
	{
		var drawn = new System.Collections.Generic.List<GameObject>();
		foreach (GameObject root in UnityHost.AllObjects.Where(go => go.transform.parent == null)) Draw(root.transform, drawn);
		return UnityHost.AllObjects.SelectMany(go => new[] {
			go.GetComponent<UI_Handler_OnKadoSakuView>()?.img_blocker, go.GetComponent<GachaController>()?.gachaUI_blocker })
			.Any(blocker => blocker != null && blocker.activeInHierarchy && drawn.IndexOf(blocker) > drawn.IndexOf(button));
	}

	static void Draw(Transform t, System.Collections.Generic.List<GameObject> drawn)
	{
		drawn.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++) Draw(t.GetChild(i), drawn);
	}

	// A drag of the ScrollRect with this name to a horizontal position, with the drag handlers on its object.
	public static string Drag(string name, float x)
	{
		GameObject go = Find(name);
		ScrollRect scroll = go != null ? go.GetComponent<ScrollRect>() : null;
		if (scroll == null || !go.activeInHierarchy) return "no scroll view " + name;
		var data = new PointerEventData(null);
		foreach (var handler in go.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(data);
		scroll.horizontalNormalizedPosition = x;
		// The finger rests a frame at the new position before it lifts.
		UnityHost.Step();
		foreach (var handler in go.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
		return "dragged " + name + " to " + x;
	}

	// What the screen shows: each active Text and each active, interactable Button.
	public static string Screen()
	{
		var text = new System.Text.StringBuilder();
		foreach (GameObject go in UnityHost.AllObjects.Where(o => o.activeInHierarchy))
		{
			Text label = go.GetComponent<Text>();
			if (label != null && label.enabled && label.text != "") text.AppendLine("  text   " + go.name + ": " + label.text.Replace("\n", " | "));
			Button button = go.GetComponent<Button>();
			if (button != null && button.enabled && button.IsInteractable()) text.AppendLine("  button " + go.name);
		}
		return text.ToString();
	}
}
