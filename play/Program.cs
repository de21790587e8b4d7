using System;

namespace Play
{
	static class Program
	{
		/// <summary>Starts the game with its first scene, then runs the commands read from standard input.</summary>
		static void Main()
		{
			Host.Start();
			string line;
			while (!Host.IsFinished && (line = Console.ReadLine()) != null)
			{
				Host.Execute(line);
			}
		}
	}
}
