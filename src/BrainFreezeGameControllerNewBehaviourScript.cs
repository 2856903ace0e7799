/*
 * Drives a three-level round from FixedUpdate. While startBool is true it mirrors the fountain
 * score and the player's bone count, and starts the waterfall, bone and thief spawner coroutines
 * when their flags are clear. It turns the fountain's WaterAmount into the waterBar fill, which
 * calls Win at 0.95, and a LevelWaterAmount above -0.5 calls Lose. PauseGame switches play between
 * running and frozen: it flips startBool, stops coroutines, and clears the spawner flags on
 * resume. Win saves score, bones and coins and calls Start(int) for the next level, while Start(1)
 * and RestartGame reset to level 1. GameState is a plain string that every menu path writes.
 */
using UnityEngine;

using System.Collections;

using UnityEngine.UI;

using DG.Tweening;



public class BrainFreezeGameControllerNewBehaviourScript : MonoBehaviour, IGameManager

{

	/// <summary>
	/// Overwritten on every running tick from FountainScript.score, so to change what is shown, set
	/// the fountain's score rather than this field.
	/// </summary>
	public int GameScore;

	/// <summary>
	/// Copied on each running tick from BrainFreezePlayerMovment.BonesCount and clamped at zero at
	/// the end of every FixedUpdate.
	/// </summary>
	public int BonesCount;

	/// <summary>
	/// Changed here only through CoinsManager, ResetScore and Start(int); any value above zero
	/// makes FixedUpdate show StoreButton.
	/// </summary>
	public int GoldCoins;

	/// <summary>
	/// The spawner coroutines poll this after their waits, so a spawn that falls due during a pause
	/// is held until PauseGame(false).
	/// </summary>
	public bool isPaused = false;

	/// <summary>
	/// Gates SpawnBone; RestartGame clears it, and while it is false no bones are spawned.
	/// </summary>
	public bool haveDog;



	public GameObject MainUICanvas;

	public GameObject Enviroment;

	public GameObject Water;

	public GameObject Player;

	public GameObject CoinEff;

	public GameObject Coin;

	public GameObject PauseButton;

	public GameObject StoreMenu;

	public bool CanSpawnCoins;



	public Text Score;

	public Text Bones;

	public Text StarText;

	public Image waterBar;



	/// <summary>
	/// Local y that FixedUpdate writes onto Water each tick; above -0.6 it starts the timer sound
	/// once, and above -0.5 it calls Lose. Within this class it is only ever set to -1.4.
	/// </summary>
	public float LevelWaterAmount;

	/// <summary>
	/// Master run flag for FixedUpdate; PauseGame and PreStartGame set it, and while it is false
	/// the controller silences audio on every tick.
	/// </summary>
	public bool startBool;



	public GameObject jemCont;

	public GameObject BFUI;

	public GameObject PauseMenuBool;

	public GameObject LoseScreen;

	public GameObject LoseScreenChiled;

	

	public GameObject StoreButton;

	public GameObject ShotButton;



	public bool PauseMenu;



	/// <summary>
	/// The loops here assume exactly seven entries in this array and in LevelGWater, paired by
	/// index.
	/// </summary>
	public GameObject[] Level1WaterFall = new GameObject[7];

	public GameObject[] LevelGWater = new GameObject[7];



	//Level Assets =-------------------------



	public Texture FountainLevel1;

	public Texture FountainLevel2;

	public Texture FountainLevel3;



	public Texture WallsLevel1;

	public Texture WallsLevel2;

	public Texture WallsLevel3;



	public Texture GroundLevel1;

	public Texture GroundLevel2;

	public Texture GroundLevel3;



	public Texture TreeLevel1;

	public Texture TreeLevel2;

	public Texture TreeLevel3;



	public Vector3 WaterPos;



	// Level one sounds

	public AudioClip Loop;

	public AudioClip TimerS;

	public AudioClip CoinSpawn;

	public AudioClip BoneClip;



	//Level Assets

	public Material wallsArr;

	public Material Ground;

	public Material Fontain;

	public Material Tree;

	public GameObject[] Fountain1; //the FounMod thats spawned on the floor 



	public GameObject[] BonesARR;



	public GameObject[] BonesARR2;



	public GameObject[] BonesARR3;



	//prepare some EvilAnimals

	public GameObject[] ThievesArr1;



	public GameObject Level1Assets;

	public GameObject Level2Assets;

	public GameObject Level3Assets;

	public GameObject LevelTransit;



	/// <summary>
	/// Compared by exact string; the values written in this class are inPlay, inPauseMenu, inStore,
	/// inLoseMenu, inWinScreen, inTutorialScreen and inMainMenu.
	/// </summary>
	public string GameState;//in menu, paused, or in Play, inWinMenu ,inLoseMenu

	/// <summary>
	/// WaterFall, BonesSpawn and ThievesSpawn are set true when a spawner coroutine starts and
	/// false when it finishes, so FixedUpdate does not start another while one is waiting.
	/// StopAllCoroutines leaves them true until PauseGame(false) clears them.
	/// </summary>
	private bool WaterFall;

	private bool BonesSpawn;

	private bool ThievesSpawn;

	private int random;



	public int LevelNum = 1;



	/// <summary>
	/// Snapshot taken in Win before moving up a level and restored by Start(int), so a new level
	/// continues the previous totals.
	/// </summary>
	private int LastLevelScore;

	private int LastLevelBones;

	private int LastLevelStars;

	private float LevelScale;



	/// <summary>
	/// Cleared only by the Start overloads, so the timer clip starts at most once per level start;
	/// EndTimerGate makes the switch back to Loop happen once for each drop below -0.6.
	/// </summary>
	private bool TimerGate;

	private bool EndTimerGate;

	bool wining=false;



	/// <summary>
	/// Unity calls this before the first frame, and RestartGame calls it again. It wires the player
	/// into the fountain, thieves, waterfalls and bones, restores the level 1 textures and resets
	/// the level values. It does not set startBool, so nothing runs until PauseGame(false) or
	/// PreStartGame sets it.
	/// </summary>
	public void Start()

	{



		Debug.Log ("in normal start method");



		UISetup (true);



		Fountain1 [0].GetComponent<FountainScript> ().Player = Player;



		ThievesSetup ();



		waterFallSetup ();



		BonesSetup ();



		RestEnviromentColors ();

		

		//init vars

		WaterFall = false;

		BonesSpawn = false;

		ThievesSpawn = false;

		TimerGate = false;



		LastLevelScore = 0;



		BonesCount = 0;



		LevelNum = 1;



		//reset level values 

		LevelWaterAmount = -1.4f;



		// Keeps the current x and z of Water and replaces only y; FixedUpdate writes this vector
		// back on every running tick.
		WaterPos = new Vector3 (Water.transform.localPosition.x, LevelWaterAmount, Water.transform.localPosition.z);



		Player.GetComponent<BrainFreezePlayerMovment> ().LevelNum = LevelNum;



		StarText.color = new Color (16.0f / 255.0f, 184.0f / 255.0f, 254.0f / 255.0f);

		Bones.color = new Color (16.0f / 255.0f, 184.0f / 255.0f, 254.0f / 255.0f);



		ClearIce ();

		ClearGWater ();

	}



	/// <summary>
	/// Starts level LN while keeping the totals saved by Win. For example, winning level 1 with a
	/// score of 120 sets LastLevelScore to 120; Start(2) then writes 120 into the fountain, so the
	/// next FixedUpdate shows 120 again instead of 0.
	/// </summary>
	public void Start(int LN)

	{

		// Level 1 has no snapshot to keep, so it takes the full reset path.
		if (LN == 1)

		{

			RestartGame ();

		}

		else

		{

			ThievesSetup ();



			waterFallSetup ();



			BonesSetup ();



			ResetWaterFall ();



			ClearIce ();

			ClearGWater ();



			// Must come before StartCoroutine(startNewLevel) below, or the level transition would
			// be stopped too; the PauseGame(false) call after it also clears the spawner flags
			// that the stopped coroutines left set.
			StopAllCoroutines ();



			RestartArrays ();



			PauseGame (false);



			Debug.Log ("Game UnPaused from start");



			ThievesSetup ();



			Player.GetComponent<BrainFreezePlayerMovment> ().LevelNum = LN;

			Player.GetComponent<BrainFreezePlayerMovment> ().ResetVal ();



			UISetup (true);



			Fountain1 [0].GetComponent<FountainScript> ().Player = Player;



			//init vars

			WaterFall = false;

			BonesSpawn = false;

			ThievesSpawn = false; 



			TimerGate = false;



			// FixedUpdate reads GameScore from the fountain, so this is what carries the score
			// over; the GameScore assignment below only matches it until that read.
			Fountain1 [0].GetComponent<FountainScript> ().score = LastLevelScore;

			Fountain1 [0].GetComponent<FountainScript> ().WaterAmount = -0.9f;



			GameScore = LastLevelScore;



			// FixedUpdate replaces BonesCount with the player's own count on the next running
			// tick, so this value lasts only until then.
			BonesCount = LastLevelBones;



			GoldCoins = LastLevelStars;



			LevelNum = LN;



			//reset level values 

			LevelWaterAmount = -1.4f;



			WaterPos = new Vector3 (Water.transform.localPosition.x, LevelWaterAmount, Water.transform.localPosition.z);



			startBool = true;



			StartCoroutine (startNewLevel (LevelNum));



			GetComponent<BFStore>().RestAll();

			wining = false;

		}

	}



	public void UISetup(bool Do)

	{

		if (Do) {

			jemCont.SetActive (false);

			BFUI.SetActive (true);

		} else {

			jemCont.SetActive (true);

			BFUI.SetActive (false);

		}

		

	}



	/// <summary>
	/// Each waterfall needs children named exactly Water and PWater; Transform.Find returns null
	/// otherwise, and the GetComponent call that follows throws. Both children get the same Player
	/// and this controller's GameObject.
	/// </summary>
	private void waterFallSetup()

	{

		for (int a = 0; a < 7; a++) {

			Level1WaterFall [a].GetComponent<RandomizeWaterFall> ().GWater = LevelGWater [a];



			Level1WaterFall [a].transform.Find("Water").gameObject.GetComponent <WaterFallScript>().Player = Player;

			Level1WaterFall [a].transform.Find("Water").gameObject.GetComponent <WaterFallScript>().Controller = gameObject;



			Level1WaterFall [a].transform.Find("PWater").gameObject.GetComponent <WaterFallScript>().Player = Player;

			Level1WaterFall [a].transform.Find("PWater").gameObject.GetComponent <WaterFallScript> ().Controller = gameObject;



		}

	}



	/// <summary>
	/// Only the first two thieves are wired, matching the two indexes spawnThieve can pick.
	/// </summary>
	private void ThievesSetup()

	{

		for (int a = 0; a < 2; a++) {

			ThievesArr1 [a].GetComponent<ThievesScript> ().Player = Player;

		}

	}

	/// <summary>
	/// Destroys every active object tagged EnemyWeapon; FindGameObjectsWithTag does not return
	/// inactive objects, so disabled ones survive.
	/// </summary>
	private void ClearIce()

	{

		GameObject[] ClearMosq = GameObject.FindGameObjectsWithTag ("EnemyWeapon");



		for ( int i= 0; i<  ClearMosq.Length; i++ )

		{

			Destroy(ClearMosq[i].gameObject);

		}

	}



	/// <summary>
	/// Only BonesARR entries 0 to 2 are wired; BonesARR2 and BonesARR3 are only switched off, by
	/// RestartArrays.
	/// </summary>
	private void BonesSetup()

	{

		BonesARR [0].GetComponent<BoneScript> ().Player = Player;



		BonesARR [0].GetComponent<BoneScript> ().Controller = gameObject;



		BonesARR [1].GetComponent<BoneScript> ().Player = Player;



		BonesARR [1].GetComponent<BoneScript> ().Controller = gameObject;



		BonesARR [2].GetComponent<BoneScript> ().Player = Player;



		BonesARR [2].GetComponent<BoneScript> ().Controller = gameObject;



	}



	/// <summary>
	/// At level 2 with a delay of 5: after 5 s all seven waterfalls are switched off, and after 2
	/// more seconds (4 - LevelNum) one is switched on, so a new one appears about every 7 s. At
	/// level 3 the gap is 6 s.
	/// </summary>
	IEnumerator SpawnWater(float delay) //call spawnwater(x) somewhere to spawn particles after x seconds

	{

		WaterFall = true;



		yield return new WaitForSeconds(delay);



		ResetWaterFall ();



		yield return new WaitForSeconds(4-LevelNum);



		while (isPaused)

			yield return null;



		// Random.Range with floats can return the maximum itself, and the cast truncates, so 0 to
		// 6.9 maps to indexes 0 to 6, covering all seven waterfalls.
		int waterFallIndex = (int)Random.Range (0f, 6.9f);



		Level1WaterFall [waterFallIndex].SetActive (true);



		StopCoroutine (SpawnWater(5));

		WaterFall = false;

	}



	// Update is called once per frame

	void FixedUpdate () 

	{



		// Everything that advances the game sits inside this check, so clearing startBool freezes
		// scoring, spawning and water tracking, while the audio handling and the BonesCount clamp
		// below still run on each tick.
		if (startBool == true) 

		{

			// Overrides on every tick the StoreButton state that CoinsManager and PauseGame set.
			if (GoldCoins > 0) 

			{

				StoreButton.SetActive (true);

				StoreButton.transform.localScale = Vector3.one;

			} 

			else 

			{

				StoreButton.SetActive (false);

			}



			// The fountain's float score is truncated; for example, 12.9 shows as 12.
			GameScore = (int)Fountain1 [0].GetComponent<FountainScript> ().score;



			BonesCount = Player.GetComponent<BrainFreezePlayerMovment> ().BonesCount; 



			if( WaterFall == false )

			{

				StartCoroutine (SpawnWater (5)); 

			}





			if (BonesSpawn == false)

			{

				SpawnBone();

			} 





			if( ThievesSpawn == false )

			{

				StartCoroutine (spawnThieve ());

			}



			//move water





			WaterPos.y = LevelWaterAmount;



			// localPosition returns a copy, so the whole vector is assigned; WaterPos keeps the x
			// and z captured in Start.
			Water.transform.localPosition = WaterPos;



			//water timer trigger



			if(LevelWaterAmount > -0.6f)

			{

				// Above -0.6 the looping game music fades out over 1.2 s, and the timer clip
				// replaces it on this object's AudioSource.
				if(TimerGate == false)

				{

					TimerGate = true;



					//play water timer sound

					GeneralAudioManager.Instance.StopGameLoop (1.2f);



					GetComponent<AudioSource> ().clip = TimerS;

					GetComponent<AudioSource> ().Play ();



					EndTimerGate = false;

				}

			}

			else

			{

				// Below -0.6 the clip is set back to Loop but not played; it resumes with the next
				// Play call, such as the one in PauseGame(false).
				if(EndTimerGate == false)

				{

					EndTimerGate = true;

					GetComponent<AudioSource> ().clip = Loop;

				}

			}



			//lose: if water level higher then container

			if(LevelWaterAmount > -0.5f)

			{

				// Lose pauses the game, which clears startBool, so it runs once rather than on
				// every tick that the water stays high.
				Lose();

			}



			// Higher levels shrink the scale: level 1 gives 4 / 1.2 = 3.33, level 2 gives 2.5 and
			// level 3 gives 1.67.
			LevelScale = (5f - LevelNum)/1.2f;



			CoinsCalc ();



			// Bucket * 10 is passed on as a percentage, so a Bucket of 5 reports 50.
			DetectorManager.Instance.SetHeathPercentage (Player.GetComponent<BrainFreezePlayer> ().Bucket * 10);



			// With the 1.3 factor, the bar reaches the 0.95 win mark when WaterAmount + 0.9 is
			// about 0.22 at level 1, 0.29 at level 2 and 0.44 at level 3, so each level needs more
			// water. A WaterAmount of -0.9 reads as an empty bar.
			waterBar.fillAmount = (Fountain1 [0].GetComponent<FountainScript> ().WaterAmount + 0.9f) * 1.3f * LevelScale;



			Score.text = GameScore.ToString();



			StarText.text = "x"+GoldCoins.ToString();



			Bones.text = "x" + BonesCount.ToString ();



			// wining keeps Win from being called on every tick until Start(LN) or RestartGame
			// clears it. The fountain is reset right away so the bar does not read as full when the
			// next level begins.
			if(waterBar.fillAmount >= 0.95f && !wining)

			{

				wining = true;



				Debug.Log ("Going to win method water fill = " + waterBar.fillAmount);



				waterBar.fillAmount = 0f;

				Fountain1 [0].GetComponent<FountainScript> ().WaterAmount = -0.9f;



				Win ();



			}



			if (GeneralAudioManager.Instance.IsSFXMuted)

				GetComponent<AudioSource> ().mute = true;

			else

				GetComponent<AudioSource> ().mute = false;



		} 

		else 

		{

			// While stopped, the game music and all effects are halted on every tick, not just
			// once.
			GeneralAudioManager.Instance.StopGameLoop (0f);

			GeneralAudioManager.Instance.StopAllSFX ();



			GetComponent<AudioSource> ().mute = true;

		}



		if (BonesCount < 0)

			BonesCount = 0;



		// This runs after the SFX-mute branch above and overrides it, so the source is unmuted
		// whenever the state is anything other than "inMainMenu" and effects are not muted.
		if(GameState == "inMainMenu")

		{

			GetComponent<AudioSource> ().mute = true;

		}

		else

		{

			GetComponent<AudioSource> ().mute = GeneralAudioManager.Instance.IsSFXMuted;

		}



	}





	/// <summary>
	/// Asks each RandomizeWaterFall to reset its ground water, then hides all seven, so SpawnWater
	/// always starts with none visible.
	/// </summary>
	private void ResetWaterFall()

	{



		for(int i = 0; i <= 6; i++)

		{

			Level1WaterFall [i].GetComponent<RandomizeWaterFall> ().ResetGWater ();



			Level1WaterFall [i].SetActive (false);

		}



	}



	public void ClearGWater()

	{

		//ground water not suppose to be destroyed

	}



	/// <summary>
	/// PauseGame(true) freezes play: it clears startBool, stops this object's coroutines and pauses
	/// the player, the waterfalls and the first two thieves. PauseGame(false) undoes that, clears
	/// the three spawner flags so FixedUpdate restarts the spawners, and always ends with GameState
	/// set to inPlay.
	/// </summary>
	public void PauseGame(bool isPause)

	{

		if (isPause) 

		{

			Debug.Log("Game Paused!");



			// OpenStore and TriggerWin set their state before calling, so it is not replaced here;
			// Lose and StartGame set theirs after the call.
			if (GameState == "inPlay") 

			{

				GameState = "inPauseMenu";

			}



			// isPaused is read before it is set below, so this branch only applies when the game
			// was already paused.
			if (isPaused && GameState != "inLoseMenu" && GameState != "inTutorialScreen" && GameState != "inStore" && GameState != "inWinScreen") 

			{

				GameState = "inPauseMenu";

				Debug.Log ("Game State is in pause");

			}

			



			LevelTransit.SetActive (false);



			StoreButton.SetActive (false);



			ShotButton.SetActive (false);





			GetComponent<AudioSource> ().Stop (); 



			startBool = false;



			isPaused = true;



			// After the player is paused, coroutines are kept if the state is inTutorialScreen, so
			// a running PreStartGame keeps waiting for the tutorial through a pause.
			Player.GetComponent<BrainFreezePlayerMovment> ().pause (true);



			//if tutorial



			if(GameState != "inTutorialScreen")

				StopAllCoroutines ();





			for (int i = 0; i < 7; i++) 

			{

				Level1WaterFall [i].GetComponent<RandomizeWaterFall>().Pause (true);

			}



			for (int i = 0; i < 2; i++) 

			{

				ThievesArr1 [i].GetComponent<ThievesScript>().Pause (true);

			}



		} 

		else 



		{

			StoreButton.SetActive (true);





			ShotButton.SetActive (true);



			GetComponent<AudioSource> ().Play (); 



			startBool = true;



			isPaused = false;



			Player.GetComponent<BrainFreezePlayerMovment> ().pause (false);



			// Coroutines were stopped on pause while these flags were still true; clearing them
			// lets the next running FixedUpdate start new spawners.
			ThievesSpawn = false;

			BonesSpawn = false; 

			WaterFall = false; 



			GeneralAudioManager.Instance.PlayGameLoop (LevelNum);



			if (GameState != "inStore") 

			{

				GeneralAudioManager.Instance.PlayGameLoop (LevelNum);

			}



			//unpause all animals especialy the shooting



			for (int i = 0; i < 7; i++) 

			{

				Level1WaterFall [i].GetComponent<RandomizeWaterFall>().Pause (false);

			}



			for (int i = 0; i < 2; i++) 

			{

				ThievesArr1 [i].GetComponent<ThievesScript>().Pause (false);

			}





			// Set last, so whatever state the caller had, including inStore, is replaced on
			// resume.
			GameState = "inPlay";



		}



	}



	public void reloadController()

	{

		PauseButton.SetActive (true);

	}



	/// <summary>
	/// GameState is set after PauseGame(true), replacing the inPauseMenu it writes when called from
	/// play. The clip goes back to Loop, so a later Play does not restart the timer sound.
	/// </summary>
	public void Lose()

	{

		GetComponent<AudioSource> ().Stop ();



		GetComponent<AudioSource> ().clip = Loop;



		DetectorManager.Instance.localUIController.ActivateUIPanelByType (CustomTypes.UIPanelType.EndPanel);



		GeneralAudioManager.Instance.PlayGameOverAudio();



		PauseGame (true);



		GameState = "inLoseMenu";



		//remove poison butterflies



		GameObject[] DestroyButter = GameObject.FindGameObjectsWithTag ("ButterFly");



		// Destroys every active object tagged ButterFly; the restart paths below repeat the same
		// loop.
		for ( int i= 0; i<  DestroyButter.Length; i++ )

		{

			Destroy(DestroyButter[i].gameObject);

		}

	}



	/// <summary>
	/// Below level 3 this advances in place: the current totals become the LastLevel snapshot
	/// before Start(LevelNum) runs, so that order matters. At level 3 it hands over to
	/// DetectorManager's win sequence and leaves the snapshot untouched, and RestartGameByWin later
	/// replays from it.
	/// </summary>
	public void Win()

	{

		Debug.Log ("in Win Method");

		Debug.Log ("waterBar.fillAmount =  " + waterBar.fillAmount);



		if (LevelNum < 3) 

		{



			//It Similar (but not equal) to the Restart Game cause we don't reset score



			LevelNum++;



			Player.GetComponent<BrainFreezePlayerMovment>().LevelNum = LevelNum;



			Player.GetComponent<BrainFreezePlayerMovment>().LastDogsCount = Player.GetComponent<BrainFreezePlayerMovment>().DogsCount;



			LastLevelScore = GameScore;



			LastLevelBones = BonesCount;



			LastLevelStars = GoldCoins;



			Start(LevelNum);



		} 

		else 

		{

			LevelNum = 3;



			DetectorManager.Instance.StartWinSequence ();



		}



	}



	/// <summary>
	/// Full reset to level 1. Start() sets LevelNum to 1 and rewires the scene, PauseGame(false)
	/// sets the game running, and ResetScore zeroes the fountain and the totals. startNewLevel(1)
	/// only shows the level text, because its fade runs only above level 1. StopAllCoroutines comes
	/// before StartCoroutine, so the level text coroutine survives.
	/// </summary>
	public void RestartGame()

	{

		ResetWaterFall();

		wining = false;



		//KILL ALL COURTINES 

		StopAllCoroutines ();



		Start ();



		PauseGame (false);



		ThievesSetup ();



		//reset to false bools of the animals



		RestartArrays();



		CoinDisabler ();



		//reset vars



		Player.GetComponent<BrainFreezePlayerMovment> ().ResetVal ();



		ResetScore ();



		//reset level effects



		StartCoroutine (startNewLevel(LevelNum));



		//remove poison butterflies



		GameObject[] DestroyButter = GameObject.FindGameObjectsWithTag ("ButterFly");



		for ( int i= 0; i<  DestroyButter.Length; i++ )

		{

			Destroy(DestroyButter[i].gameObject);

		}



		haveDog = false;

		RestEnviromentColors ();



		GetComponent<BFStore>().RestAll();



	}



	/// <summary>
	/// Writes to shared Material assets, so every renderer that uses Ground, wallsArr, Fontain or
	/// Tree changes texture at once.
	/// </summary>
	private void RestEnviromentColors()

	{

		Ground.mainTexture = GroundLevel1;

		wallsArr.mainTexture = WallsLevel1;

		Fontain.mainTexture = FountainLevel1;

		Tree.mainTexture = TreeLevel1;



		Level1Assets.SetActive (true);

		Level2Assets.SetActive (false);

		Level3Assets.SetActive (false);

	}



	/// <summary>
	/// Above level 1, the asset and texture swap runs in the fade-in's completion callback, while
	/// LevelTransit is fully opaque, and the fade-out starts from there. The level music starts at
	/// once without waiting for the tweens, and the next-level text shows for 2 s in every case.
	/// </summary>
	public IEnumerator startNewLevel (int LevelNo)

	{



		Debug.Log ("Enter startNewLevel IEnum");



		if (LevelNo > 1) {



			//Level Change Visual FX

			GeneralAudioManager.Instance.StopGameLoop (0.5f);

			GeneralAudioManager.Instance.PlayWinAudio ();



			// Alpha starts at 0, so DOFade goes from transparent to opaque over 1 s.
			LevelTransit.GetComponent<Image> ().color = new Color (0, 0, 0, 0);



			LevelTransit.SetActive (true);



			LevelTransit.GetComponent<Image> ().DOFade (1.0f, 1.0f).OnComplete (() => 

				{

					switch (LevelNo) 

					{

					case 1:

						Level1Assets.SetActive (true);

						Level2Assets.SetActive (false);

						Level3Assets.SetActive (false);



						Ground.mainTexture = GroundLevel1;

						wallsArr.mainTexture = WallsLevel1;

						Fontain.mainTexture = FountainLevel1;

						Tree.mainTexture = TreeLevel1;



						break;



					case 2:

						Level1Assets.SetActive (false);

						Level2Assets.SetActive (true);

						Level3Assets.SetActive (false);



						Ground.mainTexture = GroundLevel2;

						wallsArr.mainTexture = WallsLevel2;

						Fontain.mainTexture = FountainLevel2;

						Tree.mainTexture = TreeLevel2;



						break;



					case 3:

						Level1Assets.SetActive (true);

						Level2Assets.SetActive (false);

						Level3Assets.SetActive (true);



						Ground.mainTexture = GroundLevel3;

						wallsArr.mainTexture = WallsLevel3;

						Fontain.mainTexture = FountainLevel3;

						Tree.mainTexture = TreeLevel3;



						break;



					}



					LevelTransit.GetComponent<Image> ().DOFade (0f, 1.0f).OnComplete (() => 

						{

							LevelTransit.SetActive (false);

						});

				});



			//play level music



			GeneralAudioManager.Instance.PlayGameLoop (LevelNum);

		}



		DetectorManager.Instance.localUIController.ShowNextLevelText (true,LevelNo);



		yield return new WaitForSeconds (2);



		DetectorManager.Instance.localUIController.ShowNextLevelText (false,0);



	}



	/// <summary>
	/// The fountain's score and the player's BonesCount must be cleared as well, because
	/// FixedUpdate copies them back into GameScore and BonesCount on every tick.
	/// </summary>
	public void ResetScore()

	{

		Fountain1 [0].GetComponent<FountainScript> ().WaterAmount = -0.9f;

		Fountain1 [0].GetComponent<FountainScript> ().score = 0.0f;



		GoldCoins = 0;



		Player.GetComponent<BrainFreezePlayerMovment> ().BonesCount = 0;



		BonesCount = 0;



		GameScore = 0;



		GameScore = 0;



		GameScore = 0;



		GameScore = 0;





	}



	/// <summary>
	/// Only a FreezesCount of exactly 1 spawns coins, and it is reset to 0 straight after, so one
	/// batch spawns each time it becomes 1.
	/// </summary>
	public void CoinsCalc()

	{

		if (Player.GetComponent<BrainFreezePlayerMovment> ().FreezesCount == 1) 

		{

			SpawnCoins ();

			Player.GetComponent<BrainFreezePlayerMovment> ().FreezesCount = 0;

		}

	}



	/// <summary>
	/// Positive amounts add coins and show StoreButton, negative amounts subtract, and zero changes
	/// nothing. FixedUpdate hides the button again once GoldCoins is 0 or less.
	/// </summary>
	public void CoinsManager(int coin)

	{



		if (coin > 0) 

		{

			GoldCoins += coin;



			//open store indetector



			StoreButton.SetActive(true);

		}

		else if (coin < 0)

			GoldCoins += coin;



	}



	public void CoinDisabler()

	{

	}



	public void setShot()

	{

		Player.GetComponent<BrainFreezePlayerMovment> ().SetShot ();

	}



	public void removeShot()

	{

		Player.GetComponent<BrainFreezePlayerMovment> ().RemoveShot ();

	}



	/// <summary>
	/// The wait scales with the number of dogs: with a DogsCount of 2, a bone appears after 40 / 2
	/// = 20 s, and the spawn is held while paused.
	/// </summary>
	IEnumerator BonesSpawner()

	{

		BonesSpawn = true;



		if (haveDog == true) 

		{

			yield return new WaitForSeconds(40f/Player.GetComponent<BrainFreezePlayerMovment> ().DogsCount);



			while (isPaused)

				yield return null;



			// The float bounds are inclusive, so the cast gives 0 or 1, and 2 only when exactly 2
			// is returned; all three BonesARR entries are wired.
			random = (int)Random.Range (0f, 2f);



			BonesARR [random].SetActive (true);



			if (!GeneralAudioManager.Instance.IsSFXMuted)

				GetComponent<AudioSource> ().PlayOneShot (BoneClip);

			StopCoroutine (BonesSpawner());

			BonesSpawn = false;

		}

	}



	/// <summary>
	/// FixedUpdate calls this on every running tick while BonesSpawn is false; without a dog it
	/// does nothing, and the flag stays false.
	/// </summary>
	public void SpawnBone()

	{

		if (haveDog == true) 

			StartCoroutine (BonesSpawner ());



	}









	/// <summary>
	/// Waits 20 - LevelNum * 5 seconds (15, 10 and 5 s for levels 1 to 3), holds while paused, then
	/// activates one of the first two thieves.
	/// </summary>
	IEnumerator spawnThieve()

	{

		ThievesSpawn = true;



		yield return new WaitForSeconds(20-LevelNum*5);



		while (isPaused)

			yield return null;



		random = (int)Random.Range (0f, 1.9f);



		ThievesArr1 [random].SetActive (true);









		StopCoroutine (spawnThieve());

		ThievesSpawn = false;

	}



	/// <summary>
	/// The int overload of Random.Range excludes its maximum, so x runs from -8 to 7 and z from 16
	/// to 24. One effect and five coins are created at that same spot; the coins are parented to
	/// the fountain, which keeps their world position, and each coin's Controller is set to this
	/// GameObject.
	/// </summary>
	private void SpawnCoins()

	{

		float _x = UnityEngine.Random.Range(-8,8);

		float _z = UnityEngine.Random.Range(16,25);

		                                    

		if (!GeneralAudioManager.Instance.IsSFXMuted)

			GetComponent<AudioSource> ().PlayOneShot (CoinSpawn);

		                              

		GameObject CoinEffBuff = (GameObject)Instantiate(CoinEff, new Vector3(_x, 2f, _z), Quaternion.identity);

		                                    

		GameObject CoinBuff = (GameObject)Instantiate(Coin, new Vector3(_x, 2f, _z), Quaternion.identity);

		CoinBuff.GetComponent<BFCoinScript>().Controller = gameObject;

		CoinBuff.transform.parent = Fountain1[0].gameObject.transform;





		GameObject CoinBuff2 = (GameObject)Instantiate(Coin, new Vector3(_x, 2f, _z), Quaternion.identity);

		CoinBuff2.GetComponent<BFCoinScript>().Controller = gameObject;

		CoinBuff2.transform.parent = Fountain1[0].gameObject.transform;





		GameObject CoinBuff3 = (GameObject)Instantiate(Coin, new Vector3(_x, 2f, _z), Quaternion.identity);

		CoinBuff3.GetComponent<BFCoinScript>().Controller = gameObject;

		CoinBuff3.transform.parent = Fountain1[0].gameObject.transform;





		GameObject CoinBuff4 = (GameObject)Instantiate(Coin, new Vector3(_x, 2f, _z), Quaternion.identity);

		CoinBuff4.GetComponent<BFCoinScript>().Controller = gameObject;

		CoinBuff4.transform.parent = Fountain1[0].gameObject.transform;





		GameObject CoinBuff5 = (GameObject)Instantiate(Coin, new Vector3(_x, 2f, _z), Quaternion.identity);

		CoinBuff5.GetComponent<BFCoinScript>().Controller = gameObject;

		CoinBuff5.transform.parent = Fountain1[0].gameObject.transform;

	}



	/// <summary>
	/// GameState is set to inStore before PauseGame(true), so the pause keeps it instead of writing
	/// inPauseMenu.
	/// </summary>
	public void OpenStore()

	{

		GameState = "inStore";



		GeneralAudioManager.Instance.PlayUIButtonSound ();



		DetectorManager.Instance.localUIController.DisablePauseButton ();



		PauseGame (true);

		StoreButton.SetActive (false);

		ShotButton.SetActive (false);

		StoreMenu.SetActive (true);



		StoreMenu.transform.DOScale(Vector3.one * 1.5f , 0.5f).SetEase(Ease.InOutBack);

	}



	/// <summary>
	/// Play resumes only in the scale-down tween's completion callback, so the game stays paused
	/// through the 0.5 s close animation; PauseGame(false) there also resets GameState to inPlay.
	/// </summary>
	public void CloseStore()

	{

		GeneralAudioManager.Instance.PlayUIButtonSound ();



		StoreMenu.GetComponent<DOTweenAnimation> ().DOPlayBackwards ();



		StoreMenu.transform.DOScale(Vector3.zero , 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>

			{

				PauseGame (false);



				StoreButton.SetActive (true);

				ShotButton.SetActive (true);



				StoreMenu.SetActive (false);



				DetectorManager.Instance.localUIController.EnablePauseButton ();

			});

	}



	/// <summary>
	/// Hides every bone in all three bone arrays and resets every thief, so nothing from the
	/// previous level carries over.
	/// </summary>
	private void RestartArrays()

	{

		for (int i = 0; i < BonesARR.Length; i++) {

			BonesARR [i].SetActive (false);

		}

		for (int i = 0; i < BonesARR2.Length; i++) {

			BonesARR2 [i].SetActive (false);

		}

		for (int i = 0; i < BonesARR3.Length; i++) {

			BonesARR3 [i].SetActive (false);

		}



		for (int i = 0; i < ThievesArr1.Length; i++) {

			ThievesArr1 [i].GetComponent<ThievesScript>().ResetAll ();

		}

	}



	/// <summary>
	/// Pausing before the state change stops any old coroutines; PreStartGame is started
	/// afterwards, so it is not among them, and the tutorial state then keeps later pauses from
	/// stopping it.
	/// </summary>
	public void StartGame()

	{

		PauseGame (true);

		GameState = "inTutorialScreen";



		RestEnviromentColors ();



		StartCoroutine (PreStartGame ());



	}

	/// <summary>
	/// Plays Loop on this object's AudioSource while DetectorManager's tutorial coroutine runs,
	/// then stops it and calls RestartGame for a fresh level 1 before starting the level music and
	/// setting startBool.
	/// </summary>
	IEnumerator PreStartGame()

	{

		Debug.Log("Start Start IEnumrator");



		DetectorManager.Instance.localUIController.ShowNextLevelText (false,0);



		GeneralAudioManager.Instance.StopGameLoop (0);



		GameState = "inTutorialScreen";



		GetComponent<AudioSource> ().clip = Loop;



		GetComponent<AudioSource>().mute = false;



		GetComponent<AudioSource> ().Play ();



		// ------ wait for tutoroal is called here ------ //



		yield return StartCoroutine(DetectorManager.Instance.WaitForTutorial());



		GetComponent<AudioSource> ().Stop ();





		GameState = "inPlay";



		RestartGame ();





		GeneralAudioManager.Instance.PlayGameLoop (LevelNum);



		startBool = true;

	}





	public void EndGame()

	{

	}



	/// <summary>
	/// With LevelNum 1, Start(LevelNum) goes through RestartGame and zeroes everything; for 2 or 3
	/// it restores the snapshot from the last Win.
	/// </summary>
	public void RestartLevel()

	{

		Start (LevelNum);



		Debug.Log ("Restart from pause");



		//remove poison butterflies



		GameObject[] DestroyButter = GameObject.FindGameObjectsWithTag ("ButterFly");



		for ( int i= 0; i<  DestroyButter.Length; i++ )

		{

			Destroy(DestroyButter[i].gameObject);

		}

	}



	public void RestartLevelByGameOver()

	{

		Start (LevelNum);



		//remove poison butterflies



		GameObject[] DestroyButter = GameObject.FindGameObjectsWithTag ("ButterFly");



		for ( int i= 0; i<  DestroyButter.Length; i++ )

		{

			Destroy(DestroyButter[i].gameObject);

		}

	}



	/// <summary>
	/// Plays Loop, but once GameState is inMainMenu the end of FixedUpdate mutes this AudioSource
	/// on every tick.
	/// </summary>
	public void RestartByReturnHome()

	{

		//update music

		GetComponent<AudioSource> ().clip = Loop;



		GetComponent<AudioSource> ().Play ();





		//remove poison butterflies



		GameObject[] DestroyButter = GameObject.FindGameObjectsWithTag ("ButterFly");



		for ( int i= 0; i<  DestroyButter.Length; i++ )

		{

			Destroy(DestroyButter[i].gameObject);

		}



		DetectorManager.Instance.localUIController.ShowNextLevelText (false,0);



		GameState = "inMainMenu";

	}



	/// <summary>
	/// Start(3) replays level 3 from the totals saved when level 2 was won, since winning level 3
	/// does not update the snapshot.
	/// </summary>
	public void RestartGameByWin()

	{

		//remove poison butterflies



		GameObject[] DestroyButter = GameObject.FindGameObjectsWithTag ("ButterFly");



		for ( int i= 0; i<  DestroyButter.Length; i++ )

		{

			Destroy(DestroyButter[i].gameObject);

		}



		Debug.Log ("Restart By Win");



		GameState = "inPlay";



		Start (3);



	}





	public void PauseGameByTargetLoose()

	{

	}

	/// <summary>
	/// inWinScreen is set before PauseGame(true), and both of its state checks leave that value in
	/// place.
	/// </summary>
	public void TriggerWin()

	{

		GameState = "inWinScreen";

		PauseGame (true);

	}



	public int GetFinalScore()

	{
		return GameScore;
	}
}
