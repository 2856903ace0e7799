using System;
using System.Linq;
using Facebook.Unity;

/// <summary>
/// Asks the user to sign in with read or publish permissions; the callback runs whether or not the
/// login succeeded, so callers check HavePublishActions again.
/// </summary>
public static class FacebookLogin
{
	static readonly string[] readPermissions = { "public_profile", "user_friends" };
	static readonly string[] publishPermissions = { "publish_actions" };

	public static bool HavePublishActions
	{
		get
		{
			AccessToken token = AccessToken.CurrentAccessToken;
			return FB.IsLoggedIn && token != null && token.Permissions.Contains ("publish_actions");
		}
	}

	public static void PromptForLogin (Action callback)
	{
		FB.LogInWithReadPermissions (readPermissions, result => callback ());
	}

	public static void PromptForPublish (Action callback)
	{
		FB.LogInWithPublishPermissions (publishPermissions, result => callback ());
	}
}
