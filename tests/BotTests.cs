using System.Linq;
using UnityEngine;
using Xunit;

public class BotTests : Session
{
	/// <summary>The player's next move: the first empty or own cell.</summary>
	static string MyMove()
	{
		for(int y = 0; y < gameManager.maxY; y++)
			for(int x = 0; x < gameManager.maxX; x++)
				if(Cell(x, y).itsColor != 1) return "cell " + x + " " + y;
		return "wait 1";
	}

	[Fact]
	public void TheHardBotPlaysToTheEndAndShowsItsFace()
	{
		Run("click small", "bot hard");
		string o = Run(MyMove());
		Assert.Contains("\"thinking\" -> \"thinking.\"", o);
		Assert.Equal(2, Enumerable.Range(0, 35).Count(i => Cell(i % 7, i / 7).itsColor != -1));
		for(int i = 0; i < 200 && GameObject.Find("winner") == null; i++) o = Run(MyMove());
		Assert.NotNull(GameObject.Find("winner"));
		string face = Text("thinking");
		Assert.Contains(face, new[] { ":D", ";)", ">:(", ">:P" });
		Run("wait 0.5");
		Assert.NotEqual(face, Text("thinking"));
	}

	[Fact]
	public void TheEasyBotPlaysOnlyItsOwnOrEmptyCells()
	{
		Run("bot easy");
		for(int i = 0; i < 8; i++)
		{
			int[] red = Enumerable.Range(0, 54).Where(c => Cell(c % 9, c / 9).itsColor == 0).ToArray();
			Run(MyMove());
			Assert.All(red, c => Assert.NotEqual(1, Cell(c % 9, c / 9).itsColor));
		}
	}

	[Fact]
	public void TheHardBotBurstsIntoAFullCellOfTheOpponent()
	{
		Run("bot hard");
		gameManager gm = GameObject.Find("_SCRIPTS").GetComponent<gameManager>();
		gm.grid[0, 0] = new gameManager.cellInfo(1, 1);
		gm.grid[1, 0] = new gameManager.cellInfo(2, 0);
		Turns.turn = 1;
		gm.GetComponent<AutoBot>().DoTurn();
		Run("wait 3");
		Assert.Equal(1, Cell(0, 1).itsColor);
		Assert.DoesNotContain(0, Enumerable.Range(0, 54).Select(i => Cell(i % 9, i / 9).itsColor));
	}

	[Fact]
	public void UndoWhileTheBotThinksTakesBackThePlayersMove()
	{
		Run("bot hard", "cell 0 0");
		string o = Run("cell 4 3; click undo");
		Assert.Equal(-1, Cell(4, 3).itsColor);
		Assert.Equal(2, Enumerable.Range(0, 54).Count(i => Cell(i % 9, i / 9).itsColor != -1));
		Assert.Equal(0, Turns.turn);
		Assert.False(undoScript.doUndo);
		Assert.Contains("1R", Run("cell 4 3"));
	}
}
