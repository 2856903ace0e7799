// Drives the start program as a player would: typed commands in, printed lines out.
using System.IO;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Play
{
	readonly StringWriter output = new StringWriter ();
	readonly GameHost host;

	public Play ()
	{
		host = new GameHost (output);
		host.Start ();
		UnityEngine.Random.InitState (1);
	}

	/// <summary>Past the splash screen, in the AR scene with no card in view.</summary>
	public static Play InDemoTarget ()
	{
		var play = new Play ();
		play.Run ("wait 6");
		return play;
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run (params string[] commands)
	{
		output.GetStringBuilder ().Clear ();
		foreach (string c in commands)
			foreach (string line in c.Split ('\n'))
				host.Execute (line);
		return output.ToString ();
	}
}
