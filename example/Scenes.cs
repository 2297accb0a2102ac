// Stand-in for the game's two scene files: builds the menu and the board in code, with the objects,
// names and serialized values that the scripts look up. Art is left out: a ball is a named object
// with a "Sphere" child per ball, a spark an empty object, a clip only a name.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene as a tree of named objects. Both builders clear the engine first, so only one
/// scene exists at a time. materials is shared with the board scripts and with Game's colour and
/// board readouts.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// A colour's number is its index here, in materials and in rgb. Board reads each material
	/// name's first letter.
	/// </summary>
	public static readonly string[] colours = { "red", "blue", "yellow", "green", "purple", "orange", "cyan", "white" };
	public static readonly string[] boards = { "SmallGrid", "MediumGrid", "LargeGrid" };
	static readonly Color[] rgb = { new Color(1, 0, 0, 1), new Color(0, 0, 1, 1), new Color(1, 1, 0, 1), new Color(0, 1, 0, 1),
		new Color(0.5f, 0, 0.5f, 1), new Color(1, 0.5f, 0, 1), new Color(0, 1, 1, 1), new Color(1, 1, 1, 1) };
	/// <summary>
	/// Each material is named after its colour and takes the RGB value at the same index.
	/// </summary>
	public static Material[] materials = Array.ConvertAll(colours, c => new Material { name = c, color = rgb[Array.IndexOf(colours, c)] });

	/// <summary>
	/// The position is local to the parent, and the object is activated or deactivated only after
	/// it is placed.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent, bool active = true, float x = 0, float y = 0)
	{
		GameObject g = new GameObject(name);
		if(parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0);
		g.SetActive(active);
		return g;
	}

	/// <summary>Adds a component and sets its fields, serialized or public, by name: name, value, ...</summary>
	public static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
	{
		T c = g.AddComponent<T>();
		for(int i = 0; i < fields.Length; i += 2)
			typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
		return c;
	}

	static UILabel Label(string name, GameObject parent, string text, bool active = true)
	{
		UILabel l = Add<UILabel>(Obj(name, parent, active));
		l.text = text;
		return l;
	}

	/// <summary>
	/// The collider of radius 3 lets a pointer press land on the button.
	/// </summary>
	static GameObject Button(string name, GameObject parent, bool active = true, float x = 0, float y = 0)
	{
		GameObject g = Obj(name, parent, active, x, y);
		Add<UIButton>(g);
		Add<Collider>(g, "radius", 3f);
		return g;
	}

	static AudioClip[] Clips(params string[] names) { return Array.ConvertAll(names, n => new AudioClip { name = n }); }

	/// <summary>
	/// Each of the n "Sphere" children carries a MeshRenderer, which is how the board readout
	/// counts balls. The color component is given all eight materials.
	/// </summary>
	static GameObject Ball(int n)
	{
		GameObject g = new GameObject("sphere_" + n);
		Add<color>(g, "redColor", materials[0], "blueColor", materials[1], "yellowColor", materials[2], "greenColor", materials[3],
			"purpleColor", materials[4], "orangeColor", materials[5], "skyBlueColor", materials[6], "whiteColor", materials[7]);
		Add<Collider>(g);
		for(int i = 0; i < n; i++) Add<MeshRenderer>(Obj("Sphere", g));
		return Engine.Prefab(g);
	}

	/// <summary>
	/// The board scene: colours players, against the bot when sp, online as colour me (-1 offline).
	/// The menu buttons that start a game (not among the scripts) set these before the load.
	/// </summary>
	public static void Board(int players, bool sp, int me)
	{
		Engine.Clear();
		PhotonNetwork.offlineMode = me < 0;
		mode.online = me >= 0;
		PhotonNetwork.player.ID = me + 1;
		Add<mode>(Obj("_PARAMS", null));
		Add<Camera>(Obj("Main Camera", null));

		GameObject hud = Obj("HUD", null);
		// Off until there is a move to take back.
		GameObject undoSmall = Button("undo", Obj("smallUndo", hud));
		Add<undoScript>(undoSmall);
		Add<PhotonView>(undoSmall);
		undoSmall.GetComponent<UIButton>().isEnabled = false;
		GameObject undoBig = Button("undo", Obj("bigUndo", hud));
		Add<undoScript>(undoBig);
		Add<PhotonView>(undoBig);
		undoBig.GetComponent<UIButton>().isEnabled = false;
		UILabel thinking = Label("thinking", hud, "", false);

		// The quit prompt, volume slider and quit button start hidden; back receives these three
		// objects.
		GameObject quitLabel = Label("quitLabel", hud, "Quit the game?", false).gameObject;
		GameObject volume = Obj("volume", hud, false);
		Add<UISlider>(volume);
		Add<VolumeControl>(volume, "label", Label("volumeLabel", volume, ""));
		volume.GetComponent<UISlider>().sliderValue = mode.volume;
		GameObject quit = Button("quit", hud, false);
		Add<closeGame>(quit);

		GameObject chatButton = Button("chatButton", hud);
		UILabel chatLabel = Label("chatLabel", chatButton, "chat");
		GameObject chatBox = Obj("chatBox", hud);
		// The input reports to the chat button, so submitting a line reaches openChat.OnSubmit.
		UIInput input = Add<UIInput>(Obj("chatInput", chatBox), "eventReceiver", chatButton);
		Add<openChat>(chatButton, "chatBox", chatBox, "input", input);
		// Six rows of player and message labels are handed to chat.
		GameObject[] rowPlayer = new GameObject[6], rowMessage = new GameObject[6];
		for(int i = 0; i < 6; i++)
		{
			rowPlayer[i] = Label("player" + i, chatBox, "").gameObject;
			rowMessage[i] = Label("message" + i, chatBox, "").gameObject;
		}

		GameObject uiRoot = Obj("UI Root (2D)", null);
		GameObject panel = Obj("Panel", Obj("Anchor", Obj("Camera", uiRoot, false)));
		Label("Label", panel, "");
		Add<UISprite>(Obj("Sprite", panel, false));
		// The winner panel and its Back and Restart buttons start hidden; AutoBot receives the
		// panel as hasWon.
		GameObject winner = Obj("winner", panel, false);
		Label("winLabel", winner, "", false);
		Button("Back", winner, false);
		Button("Restart", winner, false);

		GameObject grid = Obj("Grid", null);
		GameObject[] boardObjs = new GameObject[3];
		// convertPos depends on mode.GridSize, so it is set to each board's size in turn while
		// that board's markers are placed, then restored.
		int keep = mode.GridSize;
		for(int s = 0; s < 3; s++)
		{
			boardObjs[s] = Obj(boards[s], grid);
			Add<MeshRenderer>(Obj("lines", boardObjs[s]));
			mode.GridSize = s;
			// The cell counts are 7x5, 9x6 and 15x10, matching mode.GridSize 0, 1 and 2.
			int w = s == 0 ? 7 : s == 1 ? 9 : 15, h = s == 0 ? 5 : s == 1 ? 6 : 10;
			for(int x = 0; x < w; x++)
				for(int y = 0; y < h; y++)
				{
					float px, py;
					new gameManager().convertPos(x, y, out px, out py);
					GameObject marker = Obj("position", boardObjs[s]);
					// In front of the balls, so the click's ray meets the marker first.
					marker.transform.position = new Vector3(px, py, -1);
					Add<pos>(marker, "x", x, "y", y);
					// The large board's denser cells get a smaller click radius.
					Add<Collider>(marker, "radius", s == 2 ? 4.5f : 7.5f);
				}
		}
		mode.GridSize = keep;

		// Every game script sits on one object, "_SCRIPTS", which the scripts look up by that
		// name; its PhotonView carries calls such as makeChat.
		GameObject scripts = Obj("_SCRIPTS", null);
		Add<gameManager>(scripts, "sphere_1", Ball(1), "sphere_2", Ball(2), "sphere_3", Ball(3),
			"undoSmall", undoSmall, "undoBig", undoBig, "thinkingLbl", thinking.gameObject);
		Add<turnManager>(scripts, "totalTurns", players, "sp", sp);
		Add<clickManager>(scripts);
		Add<networkManager>(scripts);
		Add<AudioSource>(scripts);
		Add<audioManager>(scripts, "sounds", Clips("plop", "explosion"));
		Add<PhotonView>(scripts);
		Add<chat>(scripts, "chatEntryPlayer", rowPlayer, "chatEntryMessage", rowMessage, "col", materials, "labelObj", chatLabel.gameObject);
		Add<gridInit>(scripts, "SmallGrid", boardObjs[0], "MediumGrid", boardObjs[1], "LargeGrid", boardObjs[2]);
		// The spark prefabs are named "spark...", which Game counts and leaves out of the
		// snapshot.
		Add<ExplosionManager>(scripts, "sparkHigh", Engine.Prefab(new GameObject("sparkHigh")), "sparkMed", Engine.Prefab(new GameObject("sparkMed")));
		Add<back>(scripts, "buttons", new GameObject[] { quitLabel, volume, quit });
		Add<AutoBot>(scripts, "thinking", thinking, "hasWon", winner);
	}

	/// <summary>The menu scene, as the game starts.</summary>
	public static void Menu()
	{
		Engine.Clear();
		PhotonNetwork.offlineMode = false;
		mode.online = false;
		Add<mode>(Obj("_PARAMS", null));
		Add<Camera>(Obj("Main Camera", null));
		// Two sources are for the interface sounds; a separate music object takes its volume from
		// mode.musicVol.
		GameObject am = Obj("audioManager", null);
		Add<AudioSource>(am);
		Add<AudioSource>(am);
		Add<guiAudioManager>(am, "sounds", Clips("click", "back", "slide", "intro"));
		Add<AudioSource>(Obj("music", null), "volume", mode.musicVol);
		Add<animationManager>(Obj("animationManager", null));

		// The rest positions: start in the centre, settings left, the game panel right, the others down.
		GameObject start = Obj("startPanel", null);
		GameObject game = Obj("gamePanel", null, true, 400, 0);
		GameObject setting = Obj("settingPanel", null, true, -400, 0);
		GameObject info = Obj("informationPanel", null, true, 0, -300);
		Obj("instructionPanel", null, true, 0, -300);
		GameObject exit = Obj("exitPanel", null, true, 0, -300);

		// Slides the start panel out and the settings panel in, with direction 2.
		Add<panelOpener>(Button("settings", start), "from", start, "to", setting, "dir", 2);
		Add<goback>(Button("startBack", start), "buttons", new GameObject[0]);
		GameObject rate = Button("rate", start);
		GameObject rateNew = Button("rateNew", start, false);

		GameObject gfx = Obj("gfx", setting);
		Add<UISlider>(gfx);
		Add<GraphicsManager>(gfx, "gfxLabel", Label("gfxLabel", gfx, ""));
		GameObject sound = Obj("sound", setting);
		Add<UISlider>(sound);
		Add<VolumeControl>(sound, "label", Label("soundLabel", sound, ""));
		// Setting sliderValue sends OnSliderChange, so the volume labels are filled in as the
		// scene is built.
		sound.GetComponent<UISlider>().sliderValue = mode.volume;
		GameObject music = Obj("musicSlider", setting);
		Add<UISlider>(music);
		Add<VolumeControl>(music, "isMusic", true, "label", Label("musicLabel", music, ""));
		music.GetComponent<UISlider>().sliderValue = mode.musicVol;
		// Unmute starts hidden. Both buttons, and the init script on the panel, get the same three
		// objects.
		GameObject mute = Button("mute", setting), unmute = Button("unmute", setting, false);
		Add<correctMuteButtonInit>(setting, "mute", mute, "unmute", unmute, "slider", sound);
		foreach(GameObject b in new GameObject[] { mute, unmute }) Add<muteButton>(b, "mute", mute, "unmute", unmute, "slider", sound);
		string[] sizes = { "small", "medium", "large" };
		for(int i = 0; i < 3; i++)
		{
			GameObject size = Button(sizes[i], setting);
			Add<UICheckbox>(size);
			// Size 0, 1 and 2 stand for small, medium and large.
			Add<hdCheck>(size, "gam", am, "Size", i);
		}
		Add<infoOpener>(Button("info", setting));
		Add<goback>(Button("settingsBack", setting), "buttons", new GameObject[0]);

		Label("infoText", info, "How to play");
		Add<goback>(Button("infoBack", info), "buttons", new GameObject[0]);
		Label("exitText", exit, "Quit?");
		Add<closeGame>(Button("quitButton", exit));
		Add<goback>(Button("exitBack", exit), "buttons", new GameObject[0]);

		UIInput input = Add<UIInput>(Obj("Input", game));
		foreach(string name in new string[] { "online", "offline", "Easy", "Hard", "start", "playOnline", "playOffline" }) Button(name, game);
		Add<goback>(Button("gameBack", game), "buttons", new GameObject[0]);
		GameObject accessories = Obj("RoomListAccessories", game);
		UILabel connectionMsg = Label("connectionMsg", accessories, "");
		Label("PlayersOnline", accessories, "");
		// The room row prefab is a top-level object with name and players labels; its collider of
		// radius 4 lets "row N" presses hit a row.
		GameObject item = Obj("item", null);
		Add<Collider>(item, "radius", 4f);
		Label("name", item, "");
		Label("players", item, "");
		GameObject roomList = Obj("RoomList", Obj("DragPanel", game, true, 0, -100));
		Add<UIGrid>(roomList);
		// RefreshRooms receives the row prefab, the connection message label and the name input.
		Add<RefreshRooms>(roomList, "connectionMsg", connectionMsg, "item", Engine.Prefab(item), "input", input);
		GameObject glow = Obj("Glow", game, true, 0, -100);
		Add<UISprite>(Obj("glowSprite", glow));
		Add<GlowBehaviour>(glow);

		GameObject review = Obj("Review", null);
		GameObject[] parts = { Obj("BlackScreen", review, false), Obj("ReviewWindow", review, false), Button("Never", review, false), Button("Hide", review, false) };
		// Every part of the review popup starts invisible, with alpha 0.
		foreach(GameObject part in parts) Add<UISprite>(part).alpha = 0;
		// Never and Hide send their function names to the review object, where
		// ReviewPanelPopupManager runs.
		Add<UIButtonMessage>(parts[2], "target", review, "functionName", "Never");
		Add<UIButtonMessage>(parts[3], "target", review, "functionName", "Hide");
		Add<ReviewPanelPopupManager>(review, "Components", parts, "OldReviewButton", rate, "NewReviewButton", rateNew);
	}
}
