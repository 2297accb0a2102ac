// The start's command runner: each typed command stands for a click, key or event, then frames run
// until the screen settles, and what changed on it is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Drives the loaded scene one command at a time and reports what changed. shown is the last
/// snapshot of the visible state; Settle replaces it frame by frame and Changes compares it with
/// the snapshot from before the command. sounds and relayed are read positions in the global played
/// and relayed lists, so each entry is printed once.
/// </summary>
public class Game
{
	/// <summary>
	/// Keys are "kind path" (for example "label HUD/thinking") mapped to printable values. It is
	/// cleared on every scene load, so the new scene is reported as new rather than compared with
	/// objects of the same path in the old scene.
	/// </summary>
	Dictionary<string, string> shown = new Dictionary<string, string>();
	/// <summary>
	/// For each label key, the distinct texts it passed through during one Settle, in order; it is
	/// rebuilt at the start of each Settle.
	/// </summary>
	Dictionary<string, List<string>> labelSteps;
	int sounds, relayed;
	/// <summary>
	/// Set by Changes once the application quits; Program stops reading commands then.
	/// </summary>
	public bool over;
	/// <summary>The screen at the start.</summary>
	public string first;

	/// <summary>
	/// Loads the menu and settles from an empty snapshot, so first lists everything the start
	/// screen shows.
	/// </summary>
	public Game()
	{
		Scenes.Menu();
		first = Settle(20);
	}

	/// <summary>
	/// Also returned for any unknown command word.
	/// </summary>
	public static string Help = "commands: play N | bot easy|hard | online ME N | menu | click NAME | cell X Y | key escape | type TEXT | slide NAME V | row N | server on|off | room NAME PLAYERS MAX | players N | remote P X Y | remote undo | say P TEXT | wait S | quit";

	/// <summary>Runs one command and returns what the player would see change.</summary>
	public string Run(string line)
	{
		// Example: "click a;click b" runs "click a" for exactly 0.2 s of frames, then "click b"
		// until the screen settles; the outputs are joined in order.
		if(line.Contains(';'))
		{
			// Commands in quick succession: each but the last gets 0.2 s of frames.
			string[] parts = line.Split(';');
			StringBuilder o = new StringBuilder();
			for(int i = 0; i < parts.Length; i++) o.Append(i < parts.Length - 1 ? Run(parts[i] + " ", 0.2f) : Run(parts[i]));
			return o.ToString();
		}
		return Run(line, -1);
	}

	/// <summary>
	/// quick is a fixed number of seconds to run, or negative to settle normally. A missing target
	/// returns a message at once, and no frames run.
	/// </summary>
	string Run(string line, float quick)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) return "";
		// rest is everything after the command word with inner spaces kept, so names and chat text
		// may contain spaces.
		string rest = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : "";
		float wait = -1;
		switch(w[0])
		{
		// A missing or unparsable count reads as 0 and is clamped to 2; "play 12" gives 8 colours.
		case "play": Scenes.Board(Clamp(Int(w, 1), 2, 8), false, -1); shown.Clear(); break;
		// Any word other than "easy" selects bot mode 1; the bot game always has 2 colours.
		case "bot": AutoBot.botMode = w[1] == "easy" ? 0 : 1; Scenes.Board(2, true, -1); shown.Clear(); break;
		// "online 1 3" loads a 3-colour board where this player is colour 1; ME is clamped to the
		// range 0 to N-1.
		case "online": Scenes.Board(Clamp(Int(w, 2), 2, 8), false, Clamp(Int(w, 1), 0, Int(w, 2) - 1)); shown.Clear(); break;
		case "menu": Scenes.Menu(); shown.Clear(); break;
		case "click":
			GameObject b = GameObject.Find(rest);
			if(b == null) return "no visible button " + rest + "\n";
			// A disabled UIButton gets no OnClick, as in NGUI. An object without a UIButton still
			// receives the message.
			if(b.GetComponent<UIButton>() != null && !b.GetComponent<UIButton>().isEnabled) return rest + " is off\n";
			b.SendMessage("OnClick");
			break;
		case "cell":
			// Uses the first board name that GameObject.Find resolves.
			GameObject board = Scenes.boards.Select(GameObject.Find).FirstOrDefault(g => g != null);
			pos cell = board == null ? null : board.GetComponentsInChildren<pos>().FirstOrDefault(p => p.x == Int(w, 1) && p.y == Int(w, 2));
			if(cell == null) return "no such cell\n";
			// The mouse is moved onto the cell's marker and the left button pressed, so the click
			// goes through the scripts' own input handling instead of SendMessage.
			Input.mousePosition = cell.transform.position;
			Input.Press(KeyCode.Mouse0);
			break;
		case "row":
			// Takes the first UIGrid in the scene. Rows are numbered from 1, so "row 1" presses on
			// child 0.
			UIGrid list = Engine.All().Select(g => g.GetComponent<UIGrid>()).FirstOrDefault(c => c != null);
			if(list == null || Int(w, 1) < 1 || Int(w, 1) > list.transform.childCount) return "no such row\n";
			Input.mousePosition = list.transform.GetChild(Int(w, 1) - 1).position;
			Input.Press(KeyCode.Mouse0);
			break;
		case "key":
			if(w.Length < 2 || w[1] != "escape") return "keys: escape\n";
			Input.Press(KeyCode.Escape);
			break;
		case "type":
			// Only an active UIInput with an event receiver is used. On the board that is the chat
			// input, which reports to the chat button; the menu's Input has no receiver and is
			// never picked.
			UIInput input = Engine.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UIInput>()).FirstOrDefault(i => i != null && i.eventReceiver != null);
			if(input == null) return "no open input\n";
			input.text = rest;
			input.Submit();
			break;
		case "slide":
			// Setting sliderValue clamps the value to 0–1 and sends OnSliderChange. A disabled
			// slider, such as the sound slider while muted, refuses the command.
			GameObject s = GameObject.Find(w.Length > 1 ? w[1] : "");
			if(s == null || s.GetComponent<UISlider>() == null) return "no visible slider\n";
			if(!s.GetComponent<UISlider>().enabled) return w[1] + " is off\n";
			s.GetComponent<UISlider>().sliderValue = Float(w, 2);
			break;
		// Any word other than "on", or none, makes the server unreachable.
		case "server": PhotonServer.reachable = w.Length > 1 && w[1] == "on"; break;
		case "room": PhotonServer.OpenRoom(w.Length > 1 ? w[1] : "", Int(w, 2), Int(w, 3)); break;
		case "players": PhotonServer.others = Int(w, 1); break;
		case "remote":
			if(w.Length > 1 && w[1] == "undo") PhotonServer.Deliver("DoUndoOnline");
			else PhotonServer.Deliver("clickedPos", Int(w, 2), Int(w, 3), Int(w, 1));
			break;
		case "say":
			// The text is whatever follows the player number. The name index is clamped to 0–7,
			// but the player number is passed unclamped.
			string text = w.Length > 2 ? rest.Substring(w[1].Length).Trim() : "";
			PhotonServer.Deliver("makeChat", Int(w, 1), chat.turnToName[Clamp(Int(w, 1), 0, 7)], text);
			break;
		// "wait 3" runs exactly 3 seconds of frames, even if the screen stays still.
		case "wait": wait = Float(w, 1); break;
		case "quit": Application.Quit(); break;
		default: return Help + "\n";
		}
		// A chained step takes precedence over wait. Otherwise the screen settles for up to 20 s.
		return quick >= 0 ? Settle(quick, true) : wait >= 0 ? Settle(wait, true) : Settle(20);
	}

	/// <summary>
	/// A missing or unparsable word gives 0. Float reads with the invariant culture, so "0.5"
	/// parses the same in every locale.
	/// </summary>
	static int Int(string[] w, int i) { int v; return i < w.Length && int.TryParse(w[i], out v) ? v : 0; }
	static float Float(string[] w, int i) { float v; return i < w.Length && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }
	static int Clamp(int v, int lo, int hi) { return v < lo ? lo : v > hi ? hi : v; }

	/// <summary>
	/// Runs frames until nothing on the screen has changed for 1.5 s (at most max seconds), or for
	/// exactly max seconds when exact, and prints the changes.
	/// </summary>
	string Settle(float max, bool exact = false)
	{
		labelSteps = new Dictionary<string, List<string>>();
		// Sparks are reported as the net change in spark objects between the start and the end of
		// the run.
		int sparksBefore = Sparks();
		// before keeps the old dictionary, because the loop replaces shown rather than changing
		// it.
		Dictionary<string, string> before = shown;
		float still = 0, ran = 0;
		// ran adds up game time. Example: if the last change comes at 3 s, still reaches 1.5 s at
		// about 4.5 s and the loop stops; the run never goes past max.
		while(ran < max && (exact || still < 1.5f) && !Application.quitting)
		{
			Engine.Frame();
			ran += Time.deltaTime;
			Dictionary<string, string> now = Snapshot();
			// The screen is unchanged only when both snapshots have the same keys with equal
			// values. Any difference resets still to 0.
			still = now.Count == shown.Count && !now.Any(kv => !shown.ContainsKey(kv.Key) || shown[kv.Key] != kv.Value) ? still + Time.deltaTime : 0;
			foreach(KeyValuePair<string, string> kv in now)
				if(kv.Key.StartsWith("label "))
				{
					if(!labelSteps.ContainsKey(kv.Key)) labelSteps[kv.Key] = new List<string>();
					// A text is recorded only when it differs from the last one, so "3", "3", "2"
					// records 3 -> 2.
					if(labelSteps[kv.Key].LastOrDefault() != kv.Value) labelSteps[kv.Key].Add(kv.Value);
				}
			shown = now;
		}
		return Changes(before, Sparks() - sparksBefore);
	}

	static int Sparks() { return Engine.All().Count(g => g.name.StartsWith("spark")); }

	/// <summary>
	/// Reports, in order: changed or new entries, labels that changed and then vanished, hidden
	/// objects, sparks, new sounds, new relayed messages, and quitting.
	/// </summary>
	string Changes(Dictionary<string, string> before, int sparks)
	{
		StringBuilder o = new StringBuilder();
		foreach(KeyValuePair<string, string> kv in shown)
		{
			string old;
			// Unchanged entries are skipped, and so are new labels with empty text.
			if(before.TryGetValue(kv.Key, out old) ? old == kv.Value : kv.Value == "\"\"") continue;
			// A new object is printed only if its parent was not newly shown as well, so an opened
			// panel prints once instead of once per descendant.
			if(kv.Key.StartsWith("shown ")) { if(!Under(kv.Key, shown, before)) o.AppendLine(kv.Key.Replace("shown ", "shown: ")); continue; }
			if(kv.Key == "board") { o.AppendLine("board:"); o.Append(kv.Value); continue; }
			List<string> steps;
			// A label with more than two recorded texts prints its last six as a chain. With only
			// an old and a new text, just the final value is printed.
			if(labelSteps.TryGetValue(kv.Key, out steps) && steps.Count > 2)
				o.AppendLine(kv.Key + ": " + string.Join(" -> ", steps.Skip(Math.Max(0, steps.Count - 6))));
			else
				o.AppendLine(kv.Key + ": " + kv.Value);
		}
		// These labels are gone from the final snapshot. They are printed if they first appeared
		// in this run or passed through more than one text.
		foreach(KeyValuePair<string, List<string>> kv in labelSteps)
			if(!shown.ContainsKey(kv.Key) && (!before.ContainsKey(kv.Key) || kv.Value.Count > 1))
				o.AppendLine(kv.Key + ": " + string.Join(" -> ", kv.Value.Skip(Math.Max(0, kv.Value.Count - 6))) + " (then hidden)");
		foreach(string k in before.Keys)
			if(k.StartsWith("shown ") && !shown.ContainsKey(k) && !Under(k, before, shown)) o.AppendLine(k.Replace("shown ", "hidden: "));
		if(sparks > 0) o.AppendLine("sparks: " + sparks);
		while(sounds < AudioSource.played.Count) o.AppendLine("sound " + AudioSource.played[sounds++]);
		while(relayed < PhotonServer.relayed.Count) o.AppendLine("sent to all: " + PhotonServer.relayed[relayed++]);
		if(Application.quitting) { o.AppendLine("(the game quits)"); over = true; }
		return o.ToString();
	}

	/// <summary>True when the object's parent changed with it, so that only the parent is printed.</summary>
	static bool Under(string key, Dictionary<string, string> inA, Dictionary<string, string> notInB)
	{
		int cut = key.LastIndexOf('/');
		if(cut < 0) return false;
		string parent = key.Substring(0, cut);
		return inA.ContainsKey(parent) && !notInB.ContainsKey(parent);
	}

	/// <summary>
	/// Builds the path from the root down, joining names with '/'.
	/// </summary>
	static string Path(GameObject g)
	{
		Transform p = g.transform.parent;
		if(p == null) return g.name;
		// Siblings of one name are told apart by their order: item#1, item#2.
		int same = 0, index = 0;
		for(int i = 0; i < p.childCount; i++)
			if(p.GetChild(i).name == g.name && ++same > 0 && p.GetChild(i) == g.transform) index = same;
		return Path(p.gameObject) + "/" + g.name + (same > 1 ? "#" + index : "");
	}

	static string Colour(Color c)
	{
		// Compares only red, green and blue exactly; alpha is ignored.
		foreach(Material m in Scenes.materials) if(m.color.r == c.r && m.color.g == c.g && m.color.b == c.b) return m.name;
		return "";
	}

	/// <summary>
	/// Example: 0.333 prints as "0.33" and 1 as "1".
	/// </summary>
	static string Num(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

	/// <summary>What the player sees, a line a thing.</summary>
	Dictionary<string, string> Snapshot()
	{
		Dictionary<string, string> s = new Dictionary<string, string>();
		foreach(GameObject g in Engine.All())
		{
			// Cell markers, ball models and sparks are left out of the object list. The board is
			// summarised once, at the end.
			if(!g.activeInHierarchy || g.name == "position" || g.name == "Sphere" || g.name.StartsWith("sphere_") || g.name.StartsWith("spark") || g.name == "PhotonMono") continue;
			string path = Path(g);
			s["shown " + path] = "";
			UILabel l = g.GetComponent<UILabel>();
			// The text is quoted with line breaks escaped. The colour name is added unless it is
			// white or unknown, and alpha is added below 1.
			if(l != null) s["label " + path] = "\"" + l.text.Replace("\n", "\\n") + "\"" + (Colour(l.color) == "" || Colour(l.color) == "white" ? "" : " (" + Colour(l.color) + ")") + (l.alpha < 1 ? " alpha " + Num(l.alpha) : "");
			else if(g.GetComponent<UIWidget>() != null) s["alpha " + path] = Num(Math.Max(0, g.GetComponent<UIWidget>().color.a));
			if(g.GetComponent<UIButton>() != null) s["button " + path] = g.GetComponent<UIButton>().isEnabled ? "on" : "off";
			if(g.GetComponent<UISlider>() != null) s["slider " + path] = Num(g.GetComponent<UISlider>().sliderValue) + (g.GetComponent<UISlider>().enabled ? "" : " (off)");
			if(g.GetComponent<UIInput>() != null) s["input " + path] = "\"" + g.GetComponent<UIInput>().text + "\"";
			// Each AudioSource is numbered by its position on the object, for example "volume
			// audioManager#1".
			foreach(AudioSource a in g.GetComponents<AudioSource>()) s["volume " + path + "#" + Array.IndexOf(g.GetComponents<AudioSource>(), a)] = Num(a.volume);
			// The key has no path, so a change of the board lines' material, the colour to move,
			// prints as one line.
			if(g.name == "lines") s["board lines"] = g.GetComponent<MeshRenderer>().material == null ? "" : g.GetComponent<MeshRenderer>().material.name;
			if(g.name == "Glow") s["position Glow"] = "(" + Num(g.transform.position.x) + ", " + Num(g.transform.position.y) + ")";
			// A top-level panel within 1 unit of the origin is the one in the centre of the
			// screen.
			if(g.name.EndsWith("Panel") && g.transform.parent == null && Math.Abs(g.transform.position.x) < 1 && Math.Abs(g.transform.position.y) < 1) s["centre: " + g.name] = "";
		}
		GameObject board = Scenes.boards.Select(GameObject.Find).FirstOrDefault(g => g != null);
		if(board != null) s["board"] = Board(board);
		return s;
	}

	/// <summary>The board from the ball objects in the scene: count and colour's initial a cell, "." for empty.</summary>
	static string Board(GameObject board)
	{
		pos[] cells = board.GetComponentsInChildren<pos>();
		int w = cells.Max(p => p.x) + 1, h = cells.Max(p => p.y) + 1;
		string[,] grid = new string[w, h];
		float size = 0;
		// Only active balls whose collider is enabled are placed.
		foreach(GameObject ball in Engine.All().Where(g => g.activeInHierarchy && g.name.StartsWith("sphere_") && g.GetComponent<Collider>().enabled))
		{
			// A ball belongs to a cell when it is within 1 unit of the marker in both x and y.
			pos at = cells.FirstOrDefault(p => Math.Abs(p.transform.position.x - ball.transform.position.x) < 1 && Math.Abs(p.transform.position.y - ball.transform.position.y) < 1);
			if(at == null) continue;
			MeshRenderer[] parts = ball.GetComponentsInChildren<MeshRenderer>();
			size = ball.transform.localScale.x;
			// Example: a ball with two Sphere models in blue prints "2B".
			grid[at.x, at.y] = parts.Length + (parts[0].material == null ? "?" : parts[0].material.name.Substring(0, 1).ToUpper());
		}
		StringBuilder o = new StringBuilder();
		// The size is taken from the last ball placed.
		if(size > 0) o.AppendLine("  (balls at size " + size + ")");
		for(int y = 0; y < h; y++)
		{
			o.Append("  ");
			// Every cell is padded to 3 characters so the columns line up.
			for(int x = 0; x < w; x++) o.Append((grid[x, y] ?? ".").PadRight(3));
			o.AppendLine();
		}
		return o.ToString();
	}
}
