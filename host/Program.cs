// Starts the game: `Host [--save DIR] [commands.txt]`, then one command a line (standard input without a file).
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] pArgs)
	{
		string save = null, file = null;
		for (int i = 0; i < pArgs.Length; i++)
		{
			if (pArgs[i] == "--save" && i + 1 < pArgs.Length)
			{
				save = pArgs[++i];
			}
			else
			{
				file = pArgs[i];
			}
		}
		GameHost host = new GameHost(save);
		TextReader input = file != null ? new StreamReader(file) : Console.In;
		string line;
		while (!UnityEngine.Engine.quitRequested && (line = input.ReadLine()) != null)
		{
			if (line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line);
			}
			try
			{
				string output = host.Execute(line);
				if (output != null)
				{
					Console.Write(output);
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
			}
		}
		host.Quit();
		return 0;
	}
}
