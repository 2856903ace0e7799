/*
 * Steps the splash sequence by timed waits and checks the logo's alpha, the loading group and the
 * final scene.
 */
using Xunit;

public class SplashTests
{
	[Fact]
	public void LogoFadesInAndOutThenLoadingFillsAndDemoTargetLoads ()
	{
		var play = new Play ();
		Assert.Contains ("imgLogo [image logo, alpha 0]", play.Run ("screen"));
		Assert.Contains ("imgLogo [image logo]", play.Run ("wait 1.2", "screen"));
		// Elapsed time reaches 3.3 seconds here (1.2 plus 2.1), by which point the logo is back at
		// alpha 0.
		string loading = play.Run ("wait 2.1", "screen");
		Assert.Contains ("imgLogo [image logo, alpha 0]", loading);
		Assert.Contains ("cnvGrpLoading [alpha 1]", loading);
		string loaded = play.Run ("wait 2", "screen");
		Assert.Contains ("scene DemoTarget", loaded);
		Assert.DoesNotContain ("imgLogo", loaded);
	}
}
