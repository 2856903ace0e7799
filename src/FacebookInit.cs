/*
 * Connects the game to Facebook: it starts the SDK on Awake, keeps per-game high scores in
 * PlayerPrefs, posts their sum as the player's Facebook score and builds a leaderboard panel from
 * the app's scores. UpdateScore stores a game's best and then, after a delay, CheckAndSaveScore
 * reads the current Facebook score and posts the sum only when it is higher, first asking for
 * publish permission if needed. ClickOnLeaderBoard makes sure a read login exists.
 * GetLeaderBoardData then fills the name and score maps, loads missing profile pictures and calls
 * CreateLeaderBoard once every entry has finished. The maps are created in Start, so leaderboard
 * calls need Start to have run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Facebook;
using Facebook.Unity;
using UnityEngine.UI;

public class FacebookInit : MonoBehaviour {

	private Button btnLeaderBoard;
	public Transform LeaderBoardMenu;
	public Transform LeaderBoardCon ;
	public Transform LeaderBoardPrefab;

	/// <summary>
	/// These maps are keyed by Facebook user id. Scores and names are cleared on each leaderboard
	/// fetch, but pictures in LBProfilePics stay cached across fetches, so each user's image loads
	/// only once.
	/// </summary>
	Dictionary<string,int>LBScores;
	Dictionary<string,Texture>LBProfilePics;
	Dictionary<string,string>LBNames;

	static string FACBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	private static FacebookInit instance;
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and then cached; it stays null if no
	/// FacebookInit is in the scene.
	/// </summary>
	public static FacebookInit Instance
	{
		get
		{
			if( instance == null )
			{
				instance = FindObjectOfType(typeof( FacebookInit )) as FacebookInit;
			}
			return instance ;
		}
	}

	void Awake()
	{
		InitializeFacebook();
	}
	private void InitializeFacebook()
	{
		// FB.Init runs only once per session. If the SDK is already up, as when another instance
		// awakes, this just records an app activation.
		if (!FB.IsInitialized) {
			FB.Init(InitCallback, OnHideUnity);
		} else {
			FB.ActivateApp();
		}
	}
	void Start () {
		LBScores = new Dictionary<string,int>();
		LBProfilePics = new Dictionary<string,Texture>();
		LBNames = new Dictionary<string,string>();
	}
	private void InitCallback()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp();
		} else {
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}


	private void OnHideUnity(bool isGameShown)
	{
	}

	public void ClickOnLeaderBoard()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			// Asks for a read login when the user is not logged in or holds publish actions; in
			// that case the leaderboard is fetched from the login callback instead.
			if (!FB.IsLoggedIn || FacebookLogin.HavePublishActions)
			{
				FacebookLogin.PromptForLogin(OnLoginWithReadComplete);
			}
			else
			{
				GetLeaderBoardData();
			}
		}
		else
		{
			//No internet
			DetectorManager.Instance.localUIController.ShowNoInternetMessage();
		}
	}

	void OnLoginWithReadComplete()
	{
		Debug.Log("Login with Read Permissions Done");
		GetLeaderBoardData();
	}
	
	void AuthCallback(ILoginResult result)
	{
		// Logs the user id and granted permissions, then syncs the score; a failed or cancelled
		// login only logs.
		if (FB.IsLoggedIn)
		{
			AccessToken token = AccessToken.CurrentAccessToken;
			Debug.Log(token.UserId);
			foreach(string perm in token.Permissions)
			{
				Debug.Log(perm);
			}
			CheckAndSaveScore();
		}
		else
		{
			Debug.Log("User cancelled login");
		}
	}

	private int GetAllGamesScore()
	{
		// Sums the four stored per-game bests, where a key never set reads as 0; for example 10,
		// 20, unset and 5 give 35.
		return PlayerPrefs.GetInt("MysticalIslandHighScore")+
			PlayerPrefs.GetInt("CastleRaiderHighScore") +
				PlayerPrefs.GetInt("BrainFreezeHighScore") +
				PlayerPrefs.GetInt("LeagueOfLeaguesHighScore");
	}

	IEnumerator CheckForInternetConnection()
	{
		string url="http://unity3d.com/";
		WWW netObj = new WWW(url);
		yield return netObj;
	}
	public void UpdateScore(CustomTypes.TargetType gameType,int newScore)
	{
		Debug.Log("enter UpdateScore");

		// Each case writes only a strictly higher score, so an equal or lower result leaves the
		// stored best alone. A game type not listed stores nothing but still schedules the sync.
		switch (gameType) {

		case CustomTypes.TargetType.MysticalIsland:
			if (newScore > PlayerPrefs.GetInt ("MysticalIslandHighScore")) {
				PlayerPrefs.SetInt ("MysticalIslandHighScore", newScore);

			}	
			break;

		case CustomTypes.TargetType.CastelRaider:
			if (newScore > PlayerPrefs.GetInt ("CastleRaiderHighScore")) {
				PlayerPrefs.SetInt ("CastleRaiderHighScore", newScore);

			}	
			break;

		case CustomTypes.TargetType.BrainFreez:
			if (newScore > PlayerPrefs.GetInt ("BrainFreezeHighScore")) {
				PlayerPrefs.SetInt ("BrainFreezeHighScore", newScore);

			}	
			break;

		case CustomTypes.TargetType.LeagueOfLeage:
			if (newScore > PlayerPrefs.GetInt ("LeagueOfLeaguesHighScore")) {
				PlayerPrefs.SetInt ("LeagueOfLeaguesHighScore", newScore);

			}	
			break;

		}
		// Invoke finds the method by name after 1.6 seconds, so renaming CheckAndSaveScore breaks
		// this call.
		Invoke("CheckAndSaveScore",1.6f);
	}

	public void CheckAndSaveScore()
	{
		Debug.Log ("enter CheckAndSaveScore");

		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			// Without a login or publish permission, this prompts for publish and re-enters the
			// method only when permission was granted, so a refusal ends the sync.
			if( FB.IsLoggedIn && FacebookLogin.HavePublishActions )
			{
				int newScore = GetAllGamesScore();

				FB.API("/me/scores", HttpMethod.GET, result =>
					{
						if (string.IsNullOrEmpty(result.Error))
						{
							Debug.Log("No Error in Get score");

							var scoresList = new List<object>() ;
							object scoresh = null;

							// A missing data key leaves the list empty, which counts as no score
							// yet and posts the new total.
							if (result.ResultDictionary.TryGetValue("data", out scoresh))
								scoresList = (List<object>) scoresh ;

							Debug.Log("scoresList.Count:  "+scoresList.Count);

							if (scoresList.Count > 0)
							{
								// Only the first entry of /me/scores is compared. With a stored 30
								// and a local total of 35 the score is posted; with 35 and 35
								// nothing is sent.
								var scoreH = ( Dictionary<string,object> )scoresList[0];
								int oldScore = Convert.ToInt32(scoreH["score"]) ;
								Debug.Log("oldScore= "+oldScore);
								Debug.Log("newScore= "+newScore);


								if (newScore > oldScore)
								{
									SaveScore(newScore);
								}
							}
							else
							{
								SaveScore(newScore);
							}
						}
						else
						{
							Debug.Log ("Error in getting score");
						}
					});
			}
			else
			{
				Debug.Log ("NOT LOGGED IN");
				// Not logged into FaceBook, prompt and ask ;)
				FacebookLogin.PromptForPublish( () =>
					{
						// if user has granted publish access..
						if(FacebookLogin.HavePublishActions)
						{
							CheckAndSaveScore();
						}
					});


			}
		}
		else
		{
			Debug.Log ("NO INETRNET CONNECTION");
			// No internet connection ...
		}
	}

	void SaveScore(int newScore)
	{


		Dictionary<string, string> scoreData = new Dictionary<string, string>();

		// The Graph call receives the score as a string form field in scoreData.
		scoreData.Add("score", newScore.ToString());
		FB.API("/me/scores", HttpMethod.POST, result =>
			{
				if (string.IsNullOrEmpty(result.Error))
				{
					Debug.Log("score saved successfully");
				}
				else
				{
					Debug.Log ("Error in save score");

				}
			}, scoreData);
	}

	public void GetLeaderBoardData()
	{
		LBScores.Clear();
		LBNames.Clear();
		// Fetches every score entry for the app id in FACBOOK_APP_ID; each entry carries a user
		// id, a name and a score.
		FB.API("/"+FACBOOK_APP_ID + "/scores", HttpMethod.GET, result =>
			{
				if (string.IsNullOrEmpty(result.Error))
				{
					var scoresList = new List<object>() ;
					object scoresh ;
					if (result.ResultDictionary.TryGetValue("data", out scoresh))
						scoresList = (List<object>) scoresh ;


					// Counts finished entries and is shared by all picture callbacks, which count an
					// entry whose picture failed too. The board is built once it reaches the entry
					// count, or at once for an empty data list.
					int count = 0;
					foreach (var scoreh in scoresList)
					{
						var entry = (Dictionary<string,object>) scoreh;

						var user= ( Dictionary<string,object> )entry["user"];

						string userId = (string) user["id"];
						string userName =(string)user["name"];
						int userScore = Convert.ToInt32(entry["score"]);
						Debug.Log ("ID: "+userId + "  score: "+ userScore);
						// Dictionary.Add throws if the same user id appears twice in one response,
						// which aborts the rest of this callback.
						LBScores.Add (userId,userScore);
						LBNames.Add (userId,userName);
						if (!LBProfilePics.ContainsKey(userId))
						{
							LoadFriendImgFromID(userId,
								(pictureTexture) =>{
									// A failed picture leaves no cache entry, so its row shows no
									// image and it is requested again on the next fetch.
									if(pictureTexture!=null)
										LBProfilePics.Add(userId, pictureTexture );
									count++;
									if(count>= scoresList.Count)
									{
										CreateLeaderBoard();
									}
								});
						}
						else
						{
							count++;
							if(count>= scoresList.Count)
							{
								CreateLeaderBoard();
							}	
						}
					}
					// With no entries the loop never reaches the builder, so the empty board is
					// shown from here.
					if (scoresList.Count == 0)
						CreateLeaderBoard();

				}
				else
				{
					Debug.Log("Error in GetLB");
				}
			});
	}
	/// <summary>
	/// Errors and empty results are logged, and the callback then receives null.
	/// </summary>
	static void LoadFriendImgFromID(string userID,System.Action<Texture> callback )
	{
		// Requests a 128 by 128 picture; every path calls the callback exactly once, with either
		// the texture or null.
		FB.API( FacebookInit.GetPictureQuery(userID, 128, 128), HttpMethod.GET, result =>
			{
				if( result.Error!=null)
				{
					Debug.LogError(result.Error + ": for friend "+ userID);
					callback( null );
				}
				else
				{
					if( result.Texture==null)
					{
						Debug.Log("LoadFriendImg: No Texture returned");
						callback( null );
					}
					else
					{
						callback( result.Texture );
					}
				}
			});
	}
	public static string GetPictureQuery(string facebookID, int? width = null, int? height = null, string type = null,bool onlyURL=false)
	{
		// Appends only the options that were given. GetPictureQuery("42", 128, 128) yields
		// "/42/picture?g&width=128&height=128", and with no options the bare "/42/picture" is
		// returned.
		string query = string.Format("/{0}/picture",facebookID);
		string sizeParams = width != null ? "&width=" + width.ToString() : string.Empty;
		sizeParams += height != null ? "&height=" + height.ToString() : string.Empty;
		sizeParams += type != null ? "&type=" + type : string.Empty;		
		if(onlyURL)
		{
			sizeParams +="&redirect=false";
		}
		if(sizeParams!=string.Empty)
		{
			query+="?g"+sizeParams;
		}

		return query;
	}


	//Create LeaderBoard
	public void CreateLeaderBoard()
	{
		// Destroy is deferred to the end of the frame, so the old rows can be removed while the
		// container's children are being iterated.
		foreach (Transform child in LeaderBoardCon)
		{
			Destroy(child.gameObject);
		}
		int count = 0;
		foreach(var item in LBScores)
		{
			Debug.Log("Name: "+ LBNames[item.Key] + "Score:  "+item.Value);
			// Rows and rank numbers follow the order in which LBScores enumerates, starting at 1.
			count++;
			Transform rowObj = Instantiate(LeaderBoardPrefab);
			rowObj.SetParent(LeaderBoardCon);
			rowObj.localScale = new Vector3(.75f,.75f,.75f);

			rowObj.Find("NumCon/txt").GetComponent<Text>().text = count.ToString();
			rowObj.Find("DataCon/txtName").GetComponent<Text>().text = LBNames[item.Key];
			rowObj.Find("DataCon/txtScore").GetComponent<Text>().text = item.Value.ToString();
			// A user without a cached picture gets a null texture.
			rowObj.Find("DataCon/Image").GetComponent<RawImage>().texture= LBProfilePics.ContainsKey(item.Key) ? LBProfilePics[item.Key] : null;

		}

		// The menu is shown only after the rows are built, and this includes the empty case.
		LeaderBoardMenu.gameObject.SetActive(true);


	}

}
