// Stand-in for the Facebook SDK's sign-in service: Init calls back, nobody is ever logged in, a login
// prompt calls back without a login, and FB.API answers with an error (this machine has no network).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
}

namespace Facebook.Unity
{
	public delegate void InitDelegate ();
	public delegate void HideUnityDelegate (bool isUnityShown);
	public delegate void FacebookDelegate<T> (T result) where T : IResult;
	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		bool Cancelled { get; }
	}
	public interface IGraphResult : IResult { Texture2D Texture { get; } }
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }

	class Result : IGraphResult, ILoginResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object> (); } }
		public Texture2D Texture { get { return null; } }
		public AccessToken AccessToken { get { return null; } }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get { return null; } }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
	}

	public static class FB
	{
		static bool initialized;
		static FB () { Engine.OnReset += () => initialized = false; }
		public static bool IsInitialized { get { return initialized; } }
		public static bool IsLoggedIn { get { return false; } }
		public static void Init (InitDelegate onInit, HideUnityDelegate onHide = null)
		{
			initialized = true;
			onInit?.Invoke ();
		}
		public static void ActivateApp () { Debug.Log ("Facebook: app activated"); }
		public static void LogInWithReadPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Debug.Log ("Facebook: login prompt (read), not logged in");
			// The result is always marked Cancelled, has no AccessToken and shows no dialog. The
			// SDK shows its login screen and reports the user's choice.
			callback?.Invoke (new Result { Cancelled = true });
		}
		public static void LogInWithPublishPermissions (IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Debug.Log ("Facebook: login prompt (publish), not logged in");
			callback?.Invoke (new Result { Cancelled = true });
		}
		public static void API (string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
		{
			Debug.Log ("Facebook: " + method + " " + query + " failed, no network");
			callback?.Invoke (new Result { Error = "no network" });
		}
	}
}
