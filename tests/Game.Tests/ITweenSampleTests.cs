/*
 * Checks that a MoveSample object and a RotateSample object, added without an AR card, swing out
 * and then back over timed waits.
 */
using UnityEngine;
using Xunit;

public class ITweenSampleTests
{
	[Fact]
	public void MoveSampleAndRotateSampleGoBackAndForth ()
	{
		var play = new Play ();
		Transform mover = new GameObject ("mover", typeof (MoveSample)).transform;
		Transform rotator = new GameObject ("rotator", typeof (RotateSample)).transform;
		play.Run ("wait 1.1");
		// Precision 2 compares to two decimal places; the rotation checks compare whole degrees.
		Assert.Equal (2f, mover.localPosition.x, 2);
		play.Run ("wait 0.3");
		Assert.Equal (90f, Quaternion.Angle (rotator.localRotation, Quaternion.identity), 0);
		play.Run ("wait 0.7");
		Assert.Equal (0f, mover.localPosition.x, 2);
		play.Run ("wait 0.3");
		Assert.Equal (0f, Quaternion.Angle (rotator.localRotation, Quaternion.identity), 0);
	}
}
