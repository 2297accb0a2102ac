// The start: `dotnet run --project example`. Reads one command a line and prints what changed.
using System;

public static class Program
{
	public static void Main()
	{
		Game game = new Game();
		Console.WriteLine(Game.Help);
		Console.Write(game.first);
		string line;
		while(!game.over && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(game.Run(line));
		}
	}
}
