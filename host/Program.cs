// The start: plays the Unity player's part. It builds the scenes, loads SplashScreen and turns typed
// commands into frames, camera and touch input.
using System;

public static class Program
{
	public static void Main (string[] args)
	{
		var host = new GameHost (Console.Out);
		host.Start ();
		string line;
		while ((line = Console.ReadLine ()) != null && host.Execute (line))
			;
	}
}
