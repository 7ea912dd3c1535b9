using System;

namespace Example
{
	/// <summary>
	/// Starts the game and reads typed lines from standard input in place of touches; see Host.Command.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			Host host = Host.Start();
			Console.WriteLine(host.Screen());
			string line;
			while (!host.HasQuit && (line = Console.ReadLine()) != null)
			{
				if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
				string output = host.Command(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			// Closing the input closes the game, which saves as on quit.
			if (!host.HasQuit) host.Command("quit");
		}
	}
}
