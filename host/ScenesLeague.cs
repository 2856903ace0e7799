// League of Leagues' part of the DemoTarget scene: the game manager, the creator under the card with
// the stadium prefab (the match core, both goals, the squads, keepers and ball, the cheering and
// no-tackle zones, the shoot button), and in the UI the goal icons, banners and the teammate picker.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the League of Leagues UI and manager, then the creator under the card with the
	/// stadium prefab, and gives the manager, the creator and a new LeaguePlayer to the
	/// DetectorManager.
	/// </summary>
	static void BuildLeague (DetectorManager detector, Transform target, UIController ui)
	{
		Transform canvas = ui.transform;
		LeagueGameManager manager = Obj ("LeagueOfLeaguesGameManager", null, typeof (AudioSource), typeof (LeagueGameManager)).GetComponent<LeagueGameManager> ();
		manager.localUIController = ui;
		manager.closetutorialButton = ui.btnTutorialClose.gameObject;
		manager.fntLOL = ui.fntLOL;
		manager.Tutorial_1 = Art ("LeagueTutorial1");
		manager.Tutorial_2 = Art ("LeagueTutorial2");
		// GameObject.Find returns null when no active object has this name, so a
		// GeneralAudioManager must already be in the scene or the GetComponent call throws.
		manager.GM = GameObject.Find ("GeneralAudioManager").GetComponent<GeneralAudioManager> ();
		manager.Ambience = manager.GetComponent<AudioSource> ();
		manager.defaultGoalSprite = Art ("GoalEmpty");
		// Six slots are made but only indexes 1 to 5 are filled, so goal n sits at index n and
		// index 0 stays null.
		manager.goalCounter = new Image[6];
		for (int i = 1; i <= 5; i++)
			manager.goalCounter [i] = Img ("goal_" + i, ui.GoalsCounter.transform);
		// The timer text starts at 05:00, the same five minutes as the 300 seconds GoalOf sets as
		// timeMatch.
		manager.goalTimer = Label ("txtGoalTimer", ui.GoalsCounter.transform, "05:00");
		manager.LOLTexts = new[] { manager.goalTimer };
		manager.LevelNumber = Img ("LevelNumber", ui.GoalsCounter.transform);
		manager.GoalUIEffect = Banner ("GoalUIEffect", canvas, "GOAL!", true);
		manager.LevelCompleted = Banner ("LevelCompleted", canvas, "Level completed", false);
		manager.TrophyCup = Img ("TrophyCup", canvas).gameObject;
		manager.TrophyCup.SetActive (false);
		BuildTeammatePicker (manager, canvas);
		BuildTeamSelect (ui.GoalsCounter.transform);
		// Moved last after the banners, trophy, picker and team select are added, so the block
		// panel is drawn above them.
		ui.BlockPanel.transform.SetAsLastSibling ();

		LeagueEnviromentCreator creator = Add<LeagueEnviromentCreator> ("LeagueOfLeaguesEnvironment", target);
		creator.localUIController = ui;
		creator.StadiumPrefab = BuildStadium ();
		manager.lolCreator = creator;
		detector.LeagueOfLeaguesCreator = creator;
		// LeaguePlayer is passed a null parent, not the card target.
		detector.LeaguePlayer = Add<LeaguePlayer> ("LeaguePlayer", null);
		detector.LeagueGameManager = manager;
	}

	/// <summary>A banner that hides itself through its Animator's bool a moment after it shows.</summary>
	static GameObject Banner (string name, Transform canvas, string text, bool goal)
	{
		// isGaolText and isLevelCompleted are always opposite: the GOAL banner passes true, the
		// level banner false. Each banner starts inactive.
		GameObject banner = UI (name, canvas, typeof (Animator));
		Label ("Text", banner.transform, text);
		UIAnims anims = banner.AddComponent<UIAnims> ();
		anims.isGaolText = goal;
		anims.isLevelCompleted = !goal;
		banner.SetActive (false);
		return banner;
	}

	/// <summary>
	/// The picker panel holds four teammate buttons and a confirm button, and its selector and
	/// blocker are handed to the manager.
	/// </summary>
	static void BuildTeammatePicker (LeagueGameManager manager, Transform canvas)
	{
		GameObject picker = Panel ("TeammatePicker", canvas);
		PlayerTeammateSelecter selector = picker.AddComponent<PlayerTeammateSelecter> ();
		selector.holder = picker;
		selector.SelectedRect = Art ("Selected");
		selector.unSelectedRect = Art ("Unselected");
		selector.players = new GameObject[4];
		// isPlayerSelected starts as four zeros, one per button index.
		selector.isPlayerSelected = new int[4];
		var buttons = new Button[4];
		for (int i = 0; i < 4; i++) {
			Image image;
			buttons [i] = Btn ("btnTeammate" + i, picker.transform, out image, null, 1);
			// Each button's persistent listener calls PlayerSelector with its own index i, fixed
			// when the listener is added, so button 2 passes 2.
			buttons [i].onClick.AddPersistentListener (selector, "PlayerSelector", i);
			selector.players [i] = buttons [i].gameObject;
		}
		// Button 0 is hidden, leaving indexes 1 to 3, the same indexes BuildStadium gives
		// Teammate1 to Teammate3 in myPlayers.
		buttons [0].gameObject.SetActive (false);
		Image confirmImage;
		selector.Confirm = Btn ("btnConfirm", picker.transform, out confirmImage, "Confirm", 1);
		selector.Confirm.onClick.AddPersistentListener (selector, "ConfirmSelection");
		blockPlayers block = picker.AddComponent<blockPlayers> ();
		block.playerSelector = selector;
		// blockPlayers gets the same array, hidden button 0 included.
		block.players = buttons;
		manager.playerTeammateObj = picker;
		manager.playerTeammateSelector = selector;
	}

	/// <summary>
	/// Eight team names, also used as the Art keys for the crests; BuildTeamSelect writes them into
	/// shields at indexes 0 to 7.
	/// </summary>
	static readonly string[] Teams = { "France", "England", "Spain", "Brazil", "Argentina", "Italy", "EEUU", "Germany" };

	/// <summary>The crests that pick the Local and the Visit team, each with a kit preview and Up/Down buttons.</summary>
	static void BuildTeamSelect (Transform parent)
	{
		Transform select = UI ("TeamSelect", parent).transform;
		var managers = new SelectTeamManager[2];
		for (int i = 0; i < 2; i++) {
			string side = i == 0 ? "Local" : "Visit";
			SelectTeamManager team = UI ("Team" + side, select, typeof (Image), typeof (SelectTeamManager)).GetComponent<SelectTeamManager> ();
			team.localOrVisiting_PlayerSetting = side;
			team.ps = Obj ("Sparkle", team.transform, typeof (ParticleSystem)).GetComponent<ParticleSystem> ();
			team.meshPlayer = Obj ("KitPreview", team.transform, typeof (SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer> ();
			team.meshPlayer.materials = Kit ();
			// shields is not allocated here, so it must already hold at least eight slots when a
			// SelectTeamManager is added, or the write throws.
			for (int s = 0; s < Teams.Length; s++)
				team.shields [s] = Art (Teams [s]);
			Image up, down;
			Btn ("btnUp" + side, team.transform, out up, null, 1).onClick.AddPersistentListener (team, "Up");
			Btn ("btnDown" + side, team.transform, out down, null, 1).onClick.AddPersistentListener (team, "Down");
			managers [i] = team;
		}
		// The two managers are linked only after the loop, since Visit does not exist yet while
		// Local is being built.
		managers [0].otherManager = managers [1];
		managers [1].otherManager = managers [0];
	}

	/// <summary>
	/// A kinematic footballer with its kit on a Model/Body/Mesh chain of children, placed and
	/// turned about y on the pitch.
	/// </summary>
	static GameObject Footballer (string name, Transform parent, string tag, Vector3 position, float yaw)
	{
		GameObject player = Obj (name, parent, typeof (Animation), typeof (Rigidbody), typeof (CapsuleCollider), typeof (LolPlayer));
		player.tag = tag;
		player.GetComponent<Rigidbody> ().isKinematic = true;
		player.transform.localPosition = position;
		player.transform.localRotation = Quaternion.Euler (0, yaw, 0);
		Obj ("Mesh", Obj ("Body", Obj ("Model", player.transform).transform).transform, typeof (SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer> ().materials = Kit ();
		return player;
	}

	/// <summary>A footballer's two kit materials, coloured by the team's colours 0 and 1.</summary>
	static Material[] Kit ()
	{
		// Each call makes two new materials, so no two footballers or kit previews share a
		// material.
		return new[] { new Material ((Shader)null) { name = "Shirt" }, new Material ((Shader)null) { name = "Shorts" } };
	}

	/// <summary>
	/// The keeper object takes the tag string as its name too; GoalKeeper and GoalKeeper_Opponent
	/// must be defined tags, since Unity throws on an unknown tag.
	/// </summary>
	static GameObject Keeper (string tag, Transform parent, float z, float yaw)
	{
		GameObject keeper = Obj (tag, parent, typeof (Animation), typeof (BoxCollider), typeof (GoalKeeper));
		keeper.tag = tag;
		keeper.transform.localPosition = new Vector3 (0, 0, z);
		keeper.transform.localRotation = Quaternion.Euler (0, yaw, 0);
		return keeper;
	}

	/// <summary>The goal the given keeper guards: its trigger looks out onto the pitch along its local z.</summary>
	static Goal GoalOf (string name, Transform stadium, GameObject keeper, CoreGame core, float z, float yaw, Sprite[] levels)
	{
		Transform post = Obj (name, stadium).transform;
		post.localPosition = new Vector3 (0, 0, z);
		post.localRotation = Quaternion.Euler (0, yaw, 0);
		Goal goal = Obj ("Goal_Trigger", post, typeof (AudioSource), typeof (Goal)).GetComponent<Goal> ();
		// The goal trigger is 6 wide, 3 high and 1 deep in the post's local space.
		Trigger<BoxCollider> (goal.gameObject).size = new Vector3 (6, 3, 1);
		goal.GetComponent<AudioSource> ().clip = Sound ("GoalCheer", 3);
		goal.goal_sound = Sound ("Goal", 2);
		// The same keeper goes into both keeper fields.
		goal.goalKeeper = goal.goalKeeperObj = keeper;
		goal.ingame = core;
		goal.goalSprite = Art ("GoalScored");
		goal.defaultGoalSprite = Art ("GoalEmpty");
		// This array has six empty slots; the goal images are made only for the manager's own
		// goalCounter.
		goal.goalCounter = new Image[6];
		goal.LevelsSprites = levels;
		goal.timeMatch = 300;
		goal.timerSound = Obj ("TimerSound", post, typeof (AudioSource));
		goal.GameWinSound = Obj ("GameWinSound", post, typeof (AudioSource));
		goal.GameOverSound = Obj ("GameOverSound", post, typeof (AudioSource));
		// The timer, win and game-over sound objects all start inactive.
		foreach (GameObject sound in new[] { goal.timerSound, goal.GameWinSound, goal.GameOverSound })
			sound.SetActive (false);
		goal.ChearingUp = Obj ("ChearingUp", post, typeof (AudioSource)).GetComponent<AudioSource> ();
		goal.Ambiance = Obj ("Ambiance", post, typeof (AudioSource)).GetComponent<AudioSource> ();
		return goal;
	}

	/// <summary>
	/// The stadium prefab: the match core with ball, squads and keepers, two goals at either end,
	/// cheering areas, no-tackle zones and the shoot control.
	/// </summary>
	static GameObject BuildStadium ()
	{
		GameObject stadium = Prefab ("LOL_Environment", typeof (AudioSource), typeof (LOLSoundManager));
		Transform t = stadium.transform;
		CoreGame core = Obj ("InGame", t, typeof (AudioSource), typeof (CoreGame)).GetComponent<CoreGame> ();
		core.PlayerTextures = new Texture[] { new Texture2D { name = "Kit1" }, new Texture2D { name = "Kit2" } };
		core.center = Obj ("Center", t).transform;
		GameObject ball = Obj ("Ball", t, typeof (Rigidbody), typeof (Ball));
		ball.tag = "Ball";
		Trigger<SphereCollider> (ball).radius = 0.2f;
		core.Ball = ball.GetComponent<Ball> ();

		core.playersToPlay = new GameObject[3];
		// Opponents stand at x = 3i - 3, that is -3, 0 and 3, on z = 4, turned 180 degrees so they
		// face -z.
		for (int i = 0; i < 3; i++)
			core.playersToPlay [i] = Footballer ("Oponent" + (i + 1), t, "OponentTeam", new Vector3 (3 * i - 3, 0, 4), 180);
		core.myPlayers = new GameObject[4];
		// The controlled player stands at (0, 0, -2) facing +z.
		core.myPlayers [0] = Footballer ("Player_Team1", t, "PlayerTeam1", new Vector3 (0, 0, -2), 0);
		// Teammates stand at x = 3i - 6, giving -3, 0 and 3 for i = 1 to 3, on z = -4, and start
		// inactive.
		for (int i = 1; i < 4; i++) {
			core.myPlayers [i] = Footballer ("Teammate" + i, t, "PlayerTeam1", new Vector3 (3 * i - 6, 0, -4), 0);
			core.myPlayers [i].SetActive (false);
		}

		// Keepers stand at z = -10 and z = 10; the goals below sit just behind them at -10.5 and
		// 10.5 with the same yaw.
		GameObject ownKeeper = Keeper ("GoalKeeper", t, -10, 0);
		GameObject theirKeeper = Keeper ("GoalKeeper_Opponent", t, 10, 180);
		// Only the opponent's keeper is given to the core.
		core.GoalKeeperObj = theirKeeper.GetComponent<GoalKeeper> ();
		var levels = new[] { Art ("Level1"), Art ("Level2"), Art ("Level3") };
		GoalOf ("GoalOpponent", t, theirKeeper, core, 10.5f, 180, levels);
		GoalOf ("GoalOwn", t, ownKeeper, core, -10.5f, 0, levels);

		foreach (string side in new[] { "ChearingAreaLeft", "ChearingAreaRight" }) {
			GameObject area = Obj (side, t, typeof (AudioSource), typeof (BoxCollider), typeof (ChearingArea));
			// The side is read from the name: Left goes to x = -8, Right to x = 8.
			area.transform.localPosition = new Vector3 (side.EndsWith ("Left") ? -8 : 8, 0, 0);
			ChearingArea cheer = area.GetComponent<ChearingArea> ();
			cheer.chearingUp = Sound ("CheerUp", 3);
			cheer.chearingDown = Sound ("CheerDown", 3);
			cheer.ball = core.Ball;
			cheer.chearingUpSource = area.GetComponent<AudioSource> ();
		}
		// The no-tackle zones are trigger boxes left at their default position.
		foreach (string zone in new[] { "NoTackleOwn", "NoTackleOpponent" })
			Trigger<BoxCollider> (Obj (zone, t, typeof (NoTackle)));

		GameObject shoot = Obj ("Shoot", t, typeof (GUITexture), typeof (Shoot));
		// pixelInset places the shoot control as a 100 by 100 pixel square at x 650, y 50.
		shoot.GetComponent<GUITexture> ().pixelInset = new Rect (650, 50, 100, 100);
		shoot.GetComponent<Shoot> ().Ball = core.Ball;
		return stadium;
	}
}
