using System;

// Starts the game in the console host and plays the typed commands, one a line.
public static class Program
{
	public static void Main(string[] args)
	{
		Host host = Host.Start(Environment.GetEnvironmentVariable("GAME_DATA"));
		Console.WriteLine(host.Screen());
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line);
			Console.WriteLine(host.Do(line));
		}
		if (!host.Quit)
			host.Close();
	}
}
