using System;
using System.Linq;

/// <summary>
/// The start: loads one page as the engine would, then passes the typed commands to it.
/// </summary>
public static class Program {
	public static int Main(string[] args) {
		if (args.Length != 1 || !Scenes.names.Contains(args[0])) {
			Console.WriteLine("usage: dotnet run --project host -- " + string.Join("|", Scenes.names));
			return 1;
		}
		Scenes.start(args[0]);
		while (true) {
			// The end of input is a quit, as when the player closes the book.
			string line = Console.ReadLine() ?? "quit";
			try {
				if (!Commands.run(line)) break;
			} catch (Exception e) {
				// As the engine does, an error in a page's script is printed and the page goes on.
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}
}
