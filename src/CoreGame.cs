/*
 * Runs one football match scene. Awake finds the league manager and sets player roles, speed,
 * textures and difficulty by the current level. ShowPlayers turns on the field players and any
 * chosen helpers, gathers both teams by tag, and colours them from team XML files. Update runs a
 * timed state machine that moves from a goal through celebration and kick-off back to play, using
 * the shared state and the two scored flags. The tagged lists filled by ShowPlayers (or set in the
 * Inspector) must exist before Update reaches PRE_GOAL or KICK_OFF, since those steps loop over
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine.UI;

public class CoreGame : MonoBehaviour
{
	/// <summary>
	/// Start sets FRIENDLY when the "KindCompetition" preference is "Friendly". ONLINE makes Update
	/// skip the celebration and goalkeeper steps and place the ball at the centre instead.
	/// </summary>
	public enum eKindCompetition
	{
		FRIENDLY,
		ONLINE
	}

	public enum LevelOfDifficulty
	{
		EASY,
		MEDIUM,
		HARD
	}

	/// <summary>
	/// Update moves through PRE_GOAL, GOAL, PREPARE_TO_KICK_OFF, KICK_OFF and back to PLAYING.
	/// TRAINING and TRAINING_FINISH do nothing there, and CAMERA_SHOW has no case, so those states
	/// only change when SetState is called.
	/// </summary>
	public enum InGameState{
		CAMERA_SHOW,
		PLAYING,
		TRAINING,
		TRAINING_FINISH,
		PREPARE_TO_KICK_OFF,
		KICK_OFF,
		PRE_GOAL,
		GOAL
	}
	private InGameState state = InGameState.PLAYING;

	/// <summary>
	/// Seconds spent in GOAL before PREPARE_TO_KICK_OFF. Update puts it back to 4 each time it runs
	/// out, so every goal waits the same length of time.
	/// </summary>
	private float timeToKickOff = 4f;
	public LevelOfDifficulty difficulty = LevelOfDifficulty.HARD;

	/// <summary>
	/// Indexed by material position in ChoosePlayerSingle, so a renderer with more than eight
	/// materials would go past the end.
	/// </summary>
	private readonly Color[] colorsTeamLocal = new Color[8];
	private readonly Color[] colorsTeamVisit = new Color[8];

	public LolPlayer[] playersLocal;
	public LolPlayer[] playersVisit;

	public Material localTeam;
	public Material visitTeam;

	/// <summary>
	/// Update reads this to pick who celebrates and which goalkeeper restarts play.
	/// PREPARE_TO_KICK_OFF clears both flags.
	/// </summary>
	[HideInInspector]
	public bool scoredbylocal;

	[HideInInspector]
	public bool scoredbyvisiting;

	public List<GameObject> players;
	public List<GameObject> oponents;
	private GameObject goalkeeper;
	private GameObject GoalKeeper_Opponent;

	public GameObject lastTouched;

	/// <summary>
	/// Update lowers this every frame and only runs the state switch while it is below zero, so a
	/// positive value delays every transition by that many seconds. Nothing here raises it again,
	/// so once it is negative the switch runs every frame.
	/// </summary>
	public float timeToChangeState;

	public Ball Ball;
	public Transform center;

	public LeagueGameManager lolManager;

	public LolPlayer.TypePlayer[] onlineTypePlayers = new LolPlayer.TypePlayer[4]{
		LolPlayer.TypePlayer.ATTACKER,
		LolPlayer.TypePlayer.DEFENDER,
		LolPlayer.TypePlayer.MIDDLER,
		LolPlayer.TypePlayer.MIDDLER
	};

	public string[] onlineNumbers = new string[4]{"2","3","4","9"};

	public InGameState GetState(){
		return state;
	}

	public void SetState(InGameState _state){
		state = _state;
	}

	/// <summary>
	/// GetComponent is called on the result of Find, so the scene must contain an object named
	/// "LeagueOfLeaguesGameManager" or this throws. InitPlayersStates needs lolManager to be set
	/// first.
	/// </summary>
	void Awake(){

		lolManager = GameObject.Find("LeagueOfLeaguesGameManager").GetComponent<LeagueGameManager>();

		InitPlayersStates ();

	}

	/// <summary>
	/// On the first enable this runs after Awake, so lolManager is already set. Clearing
	/// ResetPlayers before the re-init makes each reset request run only once.
	/// </summary>
	void OnEnable(){
		if (lolManager.ResetPlayers) {

			lolManager.ResetPlayers = false;

			Debug.Log ("Reset Players is true");
		
			InitPlayersStates ();

		}
	}		


	/// <summary>
	/// Level 0 makes three Easy defenders. Level 1 makes two defenders and an attacker with texture
	/// 0 on Easy. Levels above 1 use the same roles with texture 1 on Medium. A negative level
	/// matches no branch, so the stored difficulty from before is kept.
	/// </summary>
	public void InitPlayersStates(){
	
		Debug.Log ("Reset Palyers States ");
		Debug.Log ("Current Level " + lolManager.CurrentLevel);

		if (lolManager.CurrentLevel == 0) {

			PlayerPrefs.SetString ("LevelOfDifficulty", "Easy");

			for (int d = 0; d <= 2; d++) {

				playersToPlay [d].SetActive (true);

				playersToPlay [d].GetComponent<LolPlayer> ().Speed = 0.9f;

				playersToPlay [d].GetComponent<LolPlayer> ().type = LolPlayer.TypePlayer.DEFENDER;
			}

		} else if (lolManager.CurrentLevel == 1) {
		
			PlayerPrefs.SetString ("LevelOfDifficulty", "Easy");

			for (int d = 0; d <=2; d++) 
			{
				playersToPlay [d].SetActive (true);

				playersToPlay [d].GetComponent<LolPlayer> ().Speed = 0.9f;

				if (d == 2) {

					playersToPlay [d].GetComponent<LolPlayer> ().type = LolPlayer.TypePlayer.ATTACKER;


				} else {

					playersToPlay [d].GetComponent<LolPlayer> ().type = LolPlayer.TypePlayer.DEFENDER;
				}

				// GetComponentsInChildren returns the object itself at index 0 and then its
				// children in depth-first order, so index 3 depends on the prefab hierarchy.
				// Reading .materials gives per-renderer copies, so the texture change touches only
				// this player.
				Material[] materials = playersToPlay [d].GetComponentsInChildren<Transform> () [3].gameObject.GetComponentInChildren<SkinnedMeshRenderer> ().materials;

				for (int i = 0; i <= materials.Length - 1; i++) {

					materials [i].SetTexture ("_DetailMaskTex", PlayerTextures [0]);

				}
			}

		} else if (lolManager.CurrentLevel > 1) {

			PlayerPrefs.SetString ("LevelOfDifficulty", "Medium");

			for (int d = 0; d <= 2; d++) {
				playersToPlay [d].SetActive (true);

				playersToPlay [d].GetComponent<LolPlayer> ().Speed = 0.9f;

				if (d == 2) 
				{

					playersToPlay [d].GetComponent<LolPlayer> ().type = LolPlayer.TypePlayer.ATTACKER;

				} else {

					playersToPlay [d].GetComponent<LolPlayer> ().type = LolPlayer.TypePlayer.DEFENDER;
				}

				Material[] materials = playersToPlay [d].GetComponentsInChildren<Transform> () [3].gameObject.GetComponentInChildren<SkinnedMeshRenderer> ().materials;

				for (int i = 0; i <= materials.Length - 1; i++) {

					materials [i].SetTexture ("_DetailMaskTex", PlayerTextures [1]);

				}
			}
		}


		// The string is read back from preferences, so a value that matches none of the three
		// checks leaves difficulty unchanged (HARD by default).
		string _difficulty = PlayerPrefs.GetString("LevelOfDifficulty");

		if(_difficulty == "Easy"){
			difficulty = LevelOfDifficulty.EASY;
		}

		if(_difficulty == "Medium"){
			difficulty = LevelOfDifficulty.MEDIUM;
		}

		if(_difficulty == "Hard"){
			difficulty = LevelOfDifficulty.HARD;
		}

		// TEAMS
		string local = PlayerPrefs.GetString("Local");
		string visit = PlayerPrefs.GetString("Visit");
		
		if(local == string.Empty && visit == string.Empty){
			local = "EEUU";
			visit = "Germany";
		}

		// This hides all of playersToPlay, including the three just set up. Their speed, type and
		// texture stay on them, and ShowPlayers turns indices 0 to 2 back on.
		for(int i=0;i< playersToPlay.Length;i++){
			playersToPlay [i].SetActive (false);
		}

		myPlayers [0].SetActive(false);


		// Only levels above 1 call ShowPlayers here. At lower levels the players stay hidden and
		// the lists stay unfilled until ShowPlayers is called.
		if (lolManager.CurrentLevel > 1) {
			ShowPlayers ();
		}

	}


	/// <summary>
	/// Only the array length is used. Indices 1 to Id.Length-1 of myPlayers are turned on, so a
	/// length of 3 turns on myPlayers[1] and myPlayers[2]. Index 0 is skipped.
	/// </summary>
	public void AddTeamMate(int[] Id){

		for (int i = 1; i <= Id.Length - 1; i++) {

			myPlayers [i].SetActive (true);

		}

	}


	/// <summary>
	/// Id is an index into myPlayers, not a player id.
	/// </summary>
	public void RemoveTeamMate(int Id){
	
		myPlayers [Id].SetActive (false);
	}



	/// <summary>
	/// All three level branches turn on the same indices 0 to 2, and a negative level turns on
	/// none. Helper i is shown when selectedPartners[i] &gt; 0, so selectedPartners must not be
	/// longer than myPlayers.
	/// </summary>
	public void ShowPlayers(){
	
		if (lolManager.CurrentLevel == 0) {
		
			for (int i = 0; i <= 2; i++) {

				playersToPlay [i].SetActive (true);

			}
		} else if (lolManager.CurrentLevel == 1) {
		
			for (int i = 0; i <=2; i++) {

				playersToPlay [i].SetActive (true);

			}
		}  else if(lolManager.CurrentLevel > 1) { 
			for (int i = 0; i <= 2; i++) {

				playersToPlay [i].SetActive (true);

			}
		}



		//Set the helper Players in case that they're selected

		myPlayers [0].SetActive (true);

		for (int i = 0; i <= lolManager.selectedPartners.Length - 1; i++) {

			if (lolManager.selectedPartners [i] > 0) {
			
				Debug.Log ("There is a helper");

				myPlayers [i].SetActive (true);
			
			} else {

				Debug.Log ("No Helper");
			}
		}

		// FindGameObjectsWithTag returns only active objects, so the SetActive calls above must
		// come first or the newly shown players would be missed.
		players = new List<GameObject>(GameObject.FindGameObjectsWithTag("PlayerTeam1"));
		oponents = new List<GameObject> (GameObject.FindGameObjectsWithTag("OponentTeam"));
		goalkeeper = GameObject.FindGameObjectWithTag("GoalKeeper");
		GoalKeeper_Opponent = GameObject.FindGameObjectWithTag("GoalKeeper_Opponent");
		// Any value other than "Training" or "Online", including an empty one, loads the team
		// colours. Online sets placeholder team names instead.
		if(PlayerPrefs.GetString("KindCompetition") != "Training" && PlayerPrefs.GetString("KindCompetition") != "Online") {
			this.LoadTeams(PlayerPrefs.GetString("Local"),  PlayerPrefs.GetString("Visit"));
		}
		else if(PlayerPrefs.GetString("KindCompetition") == "Online") {
			PlayerPrefs.SetString("Local","Player_1");
			PlayerPrefs.SetString("Visit","Player_2");
		}

		timeToChangeTimeMatch = 1;

		GoalKeeperObj.FindPlayers ();
	

	}


	/// <summary>
	/// Does the same activation as ShowPlayers but does not refresh the tagged lists or the
	/// colours, so those keep their earlier contents.
	/// </summary>
	public void ShowHidePlayers(){

		if (lolManager.CurrentLevel == 0) {

			for (int i = 0; i <= 2; i++) {

				playersToPlay [i].SetActive (true);

			}
		} else if (lolManager.CurrentLevel == 1) {

			for (int i = 0; i <=2; i++) {

				playersToPlay [i].SetActive (true);

			}
		}  else if(lolManager.CurrentLevel > 1) { 
			for (int i = 0; i <= 2; i++) {

				playersToPlay [i].SetActive (true);

			}
		}



		//Set the helper Players in case that they're selected

		myPlayers [0].SetActive (true);

		for (int i = 0; i <= lolManager.selectedPartners.Length - 1; i++) {

			if (lolManager.selectedPartners [i] > 0) {

				Debug.Log ("There is a helper");

				myPlayers [i].SetActive (true);

			} else {

				Debug.Log ("No Helper");
			}
		}
	}

	/// <summary>
	/// The short wait takes effect only when this is started with StartCoroutine.
	/// </summary>
	private IEnumerator LoadScene(string _name){
		yield return new WaitForSeconds (0.1f);
		Application.LoadLevel (_name);
	}

	private void Nothing() {}

	void Start ()
	{
		string kindCompetition = PlayerPrefs.GetString("KindCompetition");
		if(kindCompetition == "Friendly") {
			this.kindCompetition = eKindCompetition.FRIENDLY;
			PlayerPrefs.SetString("NeverPlayed","Yes");
		}
		if(this.kindCompetition == eKindCompetition.ONLINE) {
			state = InGameState.PLAYING;
		}
		this.bFirstHalf = 0;

	}

	/// <summary>
	/// GameObject.Find returns only active objects, so if "HealthBG" is already hidden or missing,
	/// Find returns null and this throws.
	/// </summary>
	private IEnumerator turnOffGemsUI(float delay) {
		yield return new WaitForSeconds(delay);
		GameObject.Find("HealthBG").SetActive(false);
	}

	/// <summary>
	/// The clip loops on its own. The ten-second wait comes after Play with nothing after it, so
	/// the sound keeps playing after the coroutine ends.
	/// </summary>
	private IEnumerator PlayFinalSound() {
		gameObject.GetComponent<AudioSource>().clip = finalSound;
		gameObject.GetComponent<AudioSource>().loop = true;
		gameObject.GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(10);
	}


	/// <summary>
	/// Returns true while any of the four clear-dive animations plays. The GOAL state uses this so
	/// a diving keeper is not forced into rest.
	/// </summary>
	public bool CheckIfGKisFlying(GoalKeeper gk) {

		if((gk.gameObject.GetComponent<Animation>().IsPlaying("gk_clear_right_up")) || 
		   (gk.gameObject.GetComponent<Animation>().IsPlaying("gk_clear_right_down")) || 
		   (gk.gameObject.GetComponent<Animation>().IsPlaying("gk_clear_left_up")) || 
		   (gk.gameObject.GetComponent<Animation>().IsPlaying("gk_clear_left_down"))) 
			return true;

		return false;
	}

	/// <summary>
	/// Countdown used in PLAYING. In online matches it goes back to 1 once it falls below zero,
	/// about once a second; at 60 fps that is roughly every 60 frames.
	/// </summary>
	private float timeToChangeTimeMatch{ get; set;}

	void Update ()
	{
		timeToChangeState -= Time.deltaTime;
		if(timeToChangeState < 0) {
			switch(state) {
			case InGameState.TRAINING:
				break;
			case InGameState.TRAINING_FINISH:
				break;
			case InGameState.PLAYING:
				timeToChangeTimeMatch -= Time.deltaTime;
				if(kindCompetition == eKindCompetition.ONLINE) {
					if(timeToChangeTimeMatch < 0) {
						timeToChangeTimeMatch = 1;

					}
				}
				break;

			// This state lasts one frame before it switches to GOAL. Offline, if scoredbylocal is
			// false, the local side is set sad and the opponents celebrate, even when neither flag
			// is set.
			case InGameState.PRE_GOAL:
				if(scoredbyvisiting) {
				}
				if(scoredbylocal) {
				}
				if(kindCompetition != eKindCompetition.ONLINE)
				{
					foreach(GameObject player in players) {
						player.GetComponent<Animation>().Play("rest");
						if(scoredbylocal) {
							player.GetComponent<LolPlayer>().SetState(LolPlayer.Player_State.CELEBRATION);
						} else {
							player.GetComponent<LolPlayer>().SetState(LolPlayer.Player_State.SAD);
						}
					}
					foreach(GameObject oponent in oponents) {
						oponent.GetComponent<Animation>().Play("rest");
						if(scoredbylocal) {
							oponent.GetComponent<LolPlayer>().SetState(LolPlayer.Player_State.SAD);
						} else {
							oponent.GetComponent<LolPlayer>().SetState(LolPlayer.Player_State.CELEBRATION);
						}
					}
				}
				state = InGameState.GOAL;

				break;
			// Runs every frame until timeToKickOff expires. The bare object checks use Unity's
			// null test, so a destroyed or missing keeper is skipped.
			case InGameState.GOAL:

				if(kindCompetition != eKindCompetition.ONLINE)
				{
					if(GoalKeeper_Opponent)
						if(!CheckIfGKisFlying(GoalKeeper_Opponent.GetComponent<GoalKeeper>()))
							GoalKeeper_Opponent.GetComponent<GoalKeeper>().SetState(GoalKeeper.GoalKeeper_State.RESTING);

					if(goalkeeper)
						if(!CheckIfGKisFlying(goalkeeper.GetComponent<GoalKeeper>()))
							goalkeeper.GetComponent<GoalKeeper>().SetState(GoalKeeper.GoalKeeper_State.RESTING);
				}
				timeToKickOff -= Time.deltaTime;
				if(timeToKickOff <0) {
					timeToKickOff = 4f;
					state = InGameState.PREPARE_TO_KICK_OFF;
				}
				break;
			// Moves every gathered player back to its initialPosition with automatic movement,
			// then play resumes on the next frame.
			case InGameState.KICK_OFF:
				foreach(GameObject player in players) {
					player.GetComponent<LolPlayer>().SetState(LolPlayer.Player_State.MOVE_AUTOMATIC);
					player.transform.position = player.GetComponent<LolPlayer>().initialPosition;
				}
				
				foreach(GameObject oponent in oponents) {
					oponent.GetComponent<LolPlayer>().SetState(LolPlayer.Player_State.MOVE_AUTOMATIC);
					oponent.transform.position = oponent.GetComponent<LolPlayer>().initialPosition;
				}
				state = InGameState.PLAYING;
				break;
			// Online, the ball goes 10 units from the centre along z: minus 10 when the local side
			// scored, plus 10 otherwise. Offline, the conceding goalkeeper holds a kinematic ball,
			// which physics does not move, and starts a hand pass. If both flags are set, the
			// opponent keeper is assigned last and ends up owning the ball.
			case InGameState.PREPARE_TO_KICK_OFF:
				if(kindCompetition == eKindCompetition.ONLINE) {
					if(scoredbylocal) {
						Ball.transform.position = center.position+new Vector3(0, 0, -10);
					}
					else {
						Ball.transform.position = center.position+new Vector3(0, 0, 10);
					}
					scoredbylocal = false;
					scoredbyvisiting = false;
				}
				else {
					foreach(GameObject player in players) {
						player.transform.LookAt(Ball.transform);
					}
					foreach(GameObject oponent in oponents) {
						oponent.transform.LookAt(Ball.transform);
					}

					if(scoredbyvisiting) {
						Ball.owner = goalkeeper;
						Ball.GetComponent<Rigidbody>().isKinematic = true;
						goalkeeper.GetComponent<Animation>().Play("gk_throw_up");
						goalkeeper.GetComponent<GoalKeeper>().SetState(GoalKeeper.GoalKeeper_State.PASS_HAND);
					}
					if(scoredbylocal) {
						Ball.owner = GoalKeeper_Opponent;
						Ball.GetComponent<Rigidbody>().isKinematic = true;
						GoalKeeper_Opponent.GetComponent<Animation>().Play("gk_throw_up");
						GoalKeeper_Opponent.GetComponent<GoalKeeper>().SetState(GoalKeeper.GoalKeeper_State.PASS_HAND);
					}
					scoredbylocal = false;
					scoredbyvisiting = false;
				}
				state = InGameState.KICK_OFF;
				break;
			}
		}
	}

	/// <summary>
	/// Puts both shield images back to unit scale.
	/// </summary>
	private void finishShieldTween() {
		spriteShieldLocal.gameObject.transform.localScale = new Vector3(1, 1, 1);
		spriteShieldVisit.gameObject.transform.localScale = new Vector3(1, 1, 1);
	}

	/// <summary>
	/// Distance is measured in the ball's local space, so the ball's scale changes it. Players at
	/// 1000 local units or more, or marked temporallyUnselectable, are ignored. Returns null if no
	/// one qualifies, and on a tie keeps the earlier player.
	/// </summary>
	private GameObject SearchPlayerNearBall(List<GameObject> arrayPlayers){
		GameObject nearPlayer = null;
		float minDist = 1000f;
		foreach(GameObject player in arrayPlayers) {
			if(!player.GetComponent<LolPlayer>().temporallyUnselectable) {
				Vector3 relativePosition = Ball.transform.InverseTransformPoint(player.transform.position);
				float dist =  relativePosition.magnitude;
				if(dist < minDist) {
					minDist = dist;
					nearPlayer = player;
				}
			}
		}
		return nearPlayer;
	}

	/// <summary>
	/// Each player of the given type gets a random x and z inside areaCorner's world-space collider
	/// bounds and keeps its own height.
	/// </summary>
	private void PutPlayersInCornerArea(List<GameObject> arrayPlayers, LolPlayer.TypePlayer type) {
		foreach(GameObject player in arrayPlayers) {
			if(player.GetComponent<LolPlayer>().type == type) {
				// find bordex min and max
				float xMin = areaCorner.GetComponent<BoxCollider>().bounds.min.x;
				float xMax = areaCorner.GetComponent<BoxCollider>().bounds.max.x;
				float zMin = areaCorner.GetComponent<BoxCollider>().bounds.min.z;
				float zMax = areaCorner.GetComponent<BoxCollider>().bounds.max.z;
				float randomX = UnityEngine.Random.Range(xMin, xMax);
				float randomZ = UnityEngine.Random.Range(zMin, zMax);
				player.transform.position = new Vector3(randomX, player.transform.position.y, randomZ);
			}
		}
	}
	/// <summary>
	/// Loads the text asset Teams/&lt;team&gt; from Resources and reads the second top-level XML
	/// node, so the file needs a node such as a declaration before the root. Material t gets colour
	/// node t with 0 to 255 values divided by 255: red 255, green 128, blue 0 gives about (1,
	/// 0.502, 0). There must be at least as many colour nodes as materials.
	/// </summary>
	public void SetTeamColorsToPlayer(GameObject _player, string _team, string number) {
		TextAsset o = Resources.Load(@"Teams/" + _team) as TextAsset;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(new System.IO.StringReader(o.text));
		XmlNodeList colors = xmlDoc.ChildNodes[1].SelectSingleNode("colors").ChildNodes;
		int t = 0;
		foreach(Material m in _player.GetComponentInChildren<SkinnedMeshRenderer>().materials) {
			Color color = new Color(float.Parse(colors[t].Attributes["red"].Value) / 255, float.Parse(colors[t].Attributes["green"].Value) / 255, float.Parse(colors[t].Attributes["blue"].Value) / 255);
			m.SetColor("_Color", color);
			m.SetColor("_UnlitColor", color);
			t++;
		}
	}

	/// <summary>
	/// Local players get the first team's colours and opponents get the second's.
	/// </summary>
	private void LoadTeams(string _localTeam, string _visitTeam) {
		foreach(GameObject player in players)
			SetTeamColorsToPlayer(player, _localTeam, null);
		foreach(GameObject oponent in oponents)
			SetTeamColorsToPlayer(oponent, _visitTeam, null);
	}

	/// <summary>
	/// Gives the first two materials the "Specular" shader in light grey with no shininess. The
	/// renderer needs at least two materials.
	/// </summary>
	void ChangeMaterialMacOX(GameObject _go) {
		_go.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].shader =  Shader.Find("Specular");
		_go.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].shader =  Shader.Find("Specular");
		_go.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetColor("_Color", new Color(0.8f,0.8f,0.8f));
		_go.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetColor("_SpecColor", new Color(1,1,1));
		_go.GetComponentInChildren<SkinnedMeshRenderer>().materials[0].SetFloat("_Shininess", 0f);
		_go.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].SetColor("_Color", new Color(0.8f,0.8f,0.8f));
		_go.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].SetColor("_SpecColor", new Color(1,1,1));
		_go.GetComponentInChildren<SkinnedMeshRenderer>().materials[1].SetFloat("_Shininess", 0f);
	}

	public GameObject areaCorner;
	public GameObject goalKeeperIns;
	public GameObject BallIns;

	public GameObject lastCandidate;

	public int score_local;
	public int score_visiting;

	public Transform target_oponent_goal;

	public ScorerTimeHUD scorerTime;

	public int bFirstHalf;
	public eKindCompetition kindCompetition;

	private string whoLastTouched;

	public Image spriteShieldLocal;
	public Image spriteShieldVisit;

	public AudioClip finalSound;

	private bool playedFinalSound;

	public GoalKeeper GoalKeeperObj;

	public Texture[] MyPlayersTextures;


	public Vector3[] onlinePostionPlayers;


	public GameObject[] playersToPlay;
	public Texture[] PlayerTextures;

	public GameObject[] myPlayers;
	public GameObject goalKeeper;

	/// <summary>
	/// i is 1-based: 0 does nothing and 1 means playersLocal[0]. The number texture is loaded by
	/// skin name. A type other than the three listed keeps the current role.
	/// </summary>
	void ChoosePlayerSingle(int i, string name, string skin, string type, ref GameObject player) {
		if(i != 0) { 
			Texture text = new Texture();
			text = Resources.Load("Textures/Numbers/"+skin)as Texture2D;

			Material[] materials = playersLocal[i-1].gameObject.GetComponentInChildren<SkinnedMeshRenderer>().materials;
			int j=0;
			foreach(Material m in materials) {
				m.SetColor("_Color",colorsTeamLocal[j]);
				m.SetColor("_UnlitColor",colorsTeamLocal[j]);
				m.SetTexture("_DetailMaskTex",text);
				j++;
			}
		
			if(type == "Striker") playersLocal[i-1].type = LolPlayer.TypePlayer.ATTACKER;
			if(type == "Middler") playersLocal[i-1].type = LolPlayer.TypePlayer.MIDDLER;
			if(type == "Defender") playersLocal[i-1].type = LolPlayer.TypePlayer.DEFENDER;

			playersLocal[i-1].Name = name;

		}
	}

	/// <summary>
	/// Mirrors ChoosePlayerSingle for the visiting side, using playersVisit and colorsTeamVisit.
	/// </summary>
	void ChooseOponentSingle(int i, string name, string skin, string type, ref GameObject player) {
		if(i != 0) {
			Texture text = new Texture();
			text = Resources.Load("Textures/Numbers/"+skin)as Texture2D;

			Material[] materials = playersVisit[i-1].gameObject.GetComponentInChildren<SkinnedMeshRenderer>().materials;
			
			int j=0;
			foreach(Material m in materials) {
				m.SetColor("_Color",colorsTeamVisit[j]);
				m.SetColor("_UnlitColor",colorsTeamVisit[j]);
				m.SetTexture("_DetailMaskTex",text);
				j++;
			}
			
			if(type == "Striker") playersVisit[i-1].type = LolPlayer.TypePlayer.ATTACKER;
			if(type == "Middler") playersVisit[i-1].type = LolPlayer.TypePlayer.MIDDLER;
			if(type == "Defender") playersVisit[i-1].type = LolPlayer.TypePlayer.DEFENDER;

			playersVisit[i-1].Name = name;
		}
	}

}
