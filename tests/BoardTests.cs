using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the program afresh at the menu, with the settings' defaults.</summary>
public class Session
{
	protected Game game;

	public Session()
	{
		mode.GridSize = 1;
		mode.gfx = 2;
		mode.volume = mode.musicVol = 1;
		mode.mute = false;
		PhotonServer.reachable = true;
		PhotonServer.rooms.Clear();
		PhotonServer.others = 0;
		Application.quitting = false;
		PlayerPrefs.path = Path.GetTempFileName();
		UnityEngine.Random.InitState(7);
		typeof(guiAudioManager).GetField("hooterPlayed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		game = new Game();
	}

	protected string Run(params string[] lines) { return string.Concat(lines.Select(game.Run)); }

	protected static gameManager.cellInfo Cell(int x, int y) { return GameObject.Find("_SCRIPTS").GetComponent<gameManager>().grid[x, y]; }

	protected static turnManager Turns { get { return GameObject.Find("_SCRIPTS").GetComponent<turnManager>(); } }

	protected static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }
}

public class BoardTests : Session
{
	[Fact]
	public void ABallGoesToAnEmptyOrOwnCellAndTheTurnPasses()
	{
		Run("play 2");
		string o = Run("cell 4 3");
		Assert.Contains("1R", o);
		Assert.Contains("board lines: blue", o);
		Assert.Contains("plop", o);
		Assert.Equal("", Run("cell 4 3"));
		Assert.Equal(1, Turns.turn);
		Run("cell 5 3");
		Assert.Contains("2R", Run("cell 4 3"));
	}

	[Fact]
	public void BurstRulesAtEdgeAndInside()
	{
		Run("play 2");
		Run("cell 4 0", "cell 8 2", "cell 4 0", "cell 8 3");
		Assert.Equal(2, Cell(4, 0).numBalls);
		Run("cell 4 0", "cell 8 4");
		Assert.Equal(0, Cell(4, 0).numBalls);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Cell(3, 0), Cell(5, 0), Cell(4, 1) }.Select(c => c.numBalls));
		Run("cell 4 3", "cell 7 5", "cell 4 3", "cell 6 5", "cell 4 3", "cell 5 5");
		Assert.Equal(3, Cell(4, 3).numBalls);
		Run("cell 4 3");
		Assert.Equal(-1, Cell(4, 3).itsColor);
		Assert.All(new[] { Cell(4, 2), Cell(4, 4), Cell(3, 3), Cell(5, 3) }, c => Assert.Equal(0, c.itsColor));
		Assert.Equal(1, Turns.turn);
	}

	[Fact]
	public void ACornerBurstChainsAndCaptures()
	{
		Run("play 2", "cell 0 0", "cell 2 0", "cell 1 0", "cell 7 3", "cell 1 0", "cell 6 3");
		string o = Run("cell 0 0; wait 3");
		Assert.Contains("undo: off", o);
		Assert.Contains("explosion", o);
		Assert.Equal(2, o.Split('\n').Where(l => l.StartsWith("sparks: ")).Sum(l => int.Parse(l.Substring(8))));
		Assert.Equal(new[] { 1, 0, 2, 1, 1 }, new[] { Cell(0, 0), Cell(1, 0), Cell(2, 0), Cell(0, 1), Cell(1, 1) }.Select(c => c.numBalls));
		Assert.Equal(0, Cell(2, 0).itsColor);
		Assert.EndsWith("undo: on", o.Split('\n').Last(l => l.Contains("undo:")));
		Assert.Contains("board lines: blue", o);
	}

	[Fact]
	public void AColourWithNoBallsIsSkippedAndTheLastOneWins()
	{
		Run("play 3", "cell 0 0", "cell 1 0", "cell 2 0");
		Assert.Contains("board lines: yellow", Run("cell 0 0"));
		Run("cell 2 0");
		string o = Run("cell 1 0");
		Assert.Contains("winLabel: \"RED wins!\" (red)", o);
		Assert.Contains("winner/Restart: on", o);
		Assert.Contains("undo: off", o);
		Assert.Equal("", Run("cell 5 5"));
	}

	[Fact]
	public void TheSizeButtonsSetTheNextBoard()
	{
		Assert.Contains("click", Run("click small"));
		Run("play 2");
		Assert.True(GameObject.Find("bigUndo").transform.GetChild(0).gameObject.activeSelf);
		Assert.Equal(7, gameManager.maxX);
		Assert.Contains("balls at size 10", Run("cell 0 0"));
		Run("menu", "click large", "play 2");
		Assert.Equal(new[] { 15, 10 }, new[] { gameManager.maxX, gameManager.maxY });
		Assert.Contains("balls at size 5", Run("cell 14 9"));
		Assert.False(GameObject.Find("bigUndo").transform.GetChild(0).gameObject.activeSelf);
		Run("menu", "click medium", "play 2");
		Assert.Contains("balls at size 8", Run("cell 8 5"));
		Assert.Equal(6, gameManager.maxY);
	}

	[Fact]
	public void UndoTakesBackAPlainMoveAndABurst()
	{
		Run("play 2", "cell 0 0", "cell 8 5");
		Run("cell 3 3", "click undo");
		Assert.Equal(-1, Cell(3, 3).itsColor);
		Assert.Equal(0, Turns.turn);
		Assert.Contains("is off", Run("click undo"));
		string o = Run("cell 0 0", "click undo");
		Assert.Equal(new[] { 1, 0, 0 }, new[] { Cell(0, 0), Cell(1, 0), Cell(0, 1) }.Select(c => c.numBalls));
		Assert.Equal(0, Turns.turn);
		Assert.Contains("1R .  .", o.Substring(o.LastIndexOf("board:")));
	}

	[Fact]
	public void EscapeShowsTheQuitPromptAndStopsTheBoard()
	{
		Run("play 2");
		Assert.Contains("shown: HUD/quit", Run("key escape"));
		Assert.Equal("", Run("cell 3 3"));
		Assert.Contains("hidden: HUD/quit", Run("key escape"));
		Assert.Contains("1R", Run("cell 3 3"));
		Run("key escape");
		Assert.Contains("(the game quits)", Run("click quit"));
	}

	[Fact]
	public void ChatRowsShiftAndEscapeClosesOnlyTheChat()
	{
		Run("online 0 2", "click chatButton");
		for(int i = 1; i <= 7; i++) Run(i % 2 == 1 ? "type line " + i : "say 1 line " + i);
		Assert.Equal("RED:", Text("player0"));
		Assert.Equal("line 7", Text("message0"));
		Assert.Equal("BLUE:", Text("player1"));
		Assert.Equal("line 2", Text("message5"));
		Assert.Equal(Scenes.materials[1].color.b, GameObject.Find("player5").GetComponent<UILabel>().color.b);
		string o = Run("key escape");
		Assert.Contains("hidden: HUD/chatBox", o);
		Assert.DoesNotContain("quit", o);
	}

	[Fact]
	public void OnlineMovesGoOutAndArrive()
	{
		Run("online 0 2");
		string o = Run("cell 2 2");
		Assert.Contains("sent to all: clickedPos(2, 2, 0)", o);
		Assert.Contains("undo: on", o);
		o = Run("remote 1 3 3");
		Assert.Contains("1B", o);
		Assert.Contains("undo: off", o);
		Assert.Equal(0, Turns.turn);
	}

	[Fact]
	public void AnUndoGoesToAllAndAnotherPlayersUndoArrives()
	{
		Run("online 1 3", "remote 0 0 0", "cell 4 4");
		Assert.Contains("sent to all: DoUndoOnline()", Run("click undo"));
		Assert.Equal(-1, Cell(4, 4).itsColor);
		Assert.Equal("", Run("remote 2 8 5"));
		Run("cell 4 4", "remote 2 8 5");
		Assert.Contains("is off", Run("click undo"));
		Run("remote undo");
		Assert.Equal(-1, Cell(8, 5).itsColor);
		Assert.Equal(2, Turns.turn);
	}

	[Fact]
	public void MovesOutOfTurnAreIgnored()
	{
		Run("online 1 2");
		Assert.Equal("", Run("cell 2 2"));
		Assert.Equal("", Run("remote 1 3 3"));
		Assert.Contains("1R", Run("remote 0 3 3"));
		Assert.Contains("sent to all: clickedPos(2, 2, 1)", Run("cell 2 2"));
	}
}
