/*
 * Turns touches on a GUITexture into the shoot-button flags on Ball, after scaling the texture's
 * inset from an 800x600 layout to the current screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shoot : MonoBehaviour
{

	public Ball Ball;
	GUITexture myGUITexture;

	void Awake ()
	{
		myGUITexture = GetComponent<GUITexture> ();
	}

	void Start ()
	{
		ResizeGUI ();
	}

	void ResizeGUI ()
	{
		float cachedProportion = myGUITexture.pixelInset.width;
		float XPosition = myGUITexture.pixelInset.x;
		float referenceProportionBasedOnPercentOfScreenWidth = 800;
		float shootUpH = GetComponent<GUITexture> ().pixelInset.y;
		// Width and x scale by screen width, and y by screen height; a width of 100 on a 1600-wide
		// screen gives 100/800*1600 = 200, used for both width and height so the button stays
		// square.
		float XproportionX = cachedProportion / referenceProportionBasedOnPercentOfScreenWidth;
		float XproportionY = XproportionX * Screen.width;
		float XproportionX2 = XPosition / referenceProportionBasedOnPercentOfScreenWidth * Screen.width;
		float YProportion = shootUpH / 600 * Screen.height;
		myGUITexture.pixelInset = new Rect (XproportionX2, YProportion, XproportionY, XproportionY);
	}

	void LateUpdate ()
	{
		for (int i = 0; i < Input.touchCount; ++i) {
			Touch touch = Input.GetTouch (i);
			if (myGUITexture.HitTest (touch.position)) {
				// Began or Stationary holds the press; Ended or Canceled clears it and raises the
				// ended flag, which this class never resets.
				if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began) {
					Ball.pressiPhoneShootButton = true;
				} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					Ball.pressiPhoneShootButtonEnded = true;
					Ball.pressiPhoneShootButton = false;
				}
			}     
		}
	}
}
