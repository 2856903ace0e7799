// Brain Freeze's part of the DemoTarget scene: the creator and player adapters, the game controller
// (inactive until the first Play) with its store, the HUD and store UI, and the level, player, dog,
// coin, bone and message prefabs, named and tagged as the scripts find them.
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildBrainFreeze (DetectorManager detector, Transform target, UIController ui)
	{
		Transform canvas = ui.transform;
		// Controller script, hash IDs, audio source and store share one object, so GetComponent on
		// controllerObj reaches any of them.
		GameObject controllerObj = Obj ("BrainFreezeGameController", null, typeof (AudioSource), typeof (BrainFreezeHashIDs), typeof (BrainFreezeGameControllerNewBehaviourScript), typeof (BFStore));
		var controller = controllerObj.GetComponent<BrainFreezeGameControllerNewBehaviourScript> ();
		controller.GameState = "inMainMenu";
		controller.MainUICanvas = canvas.gameObject;
		// Found by path, so BuildUI must have built MainScreen/JemContainer first.
		controller.jemCont = canvas.Find ("MainScreen/JemContainer").gameObject;
		controller.Loop = Sound ("BrainFreezeLoop", 30);
		controller.TimerS = Sound ("Timer", 3);
		controller.CoinSpawn = Sound ("CoinSpawn");
		controller.BoneClip = Sound ("Bone");
		// Level1 to Level3 textures each for fountain, walls, ground and tree.
		controller.FountainLevel1 = new Texture2D { name = "FountainLevel1" };
		controller.FountainLevel2 = new Texture2D { name = "FountainLevel2" };
		controller.FountainLevel3 = new Texture2D { name = "FountainLevel3" };
		controller.WallsLevel1 = new Texture2D { name = "WallsLevel1" };
		controller.WallsLevel2 = new Texture2D { name = "WallsLevel2" };
		controller.WallsLevel3 = new Texture2D { name = "WallsLevel3" };
		controller.GroundLevel1 = new Texture2D { name = "GroundLevel1" };
		controller.GroundLevel2 = new Texture2D { name = "GroundLevel2" };
		controller.GroundLevel3 = new Texture2D { name = "GroundLevel3" };
		controller.TreeLevel1 = new Texture2D { name = "TreeLevel1" };
		controller.TreeLevel2 = new Texture2D { name = "TreeLevel2" };
		controller.TreeLevel3 = new Texture2D { name = "TreeLevel3" };
		// Materials are made with a null shader and only a name.
		controller.wallsArr = new Material ((Shader)null) { name = "Walls" };
		controller.Ground = new Material ((Shader)null) { name = "Ground" };
		controller.Fontain = new Material ((Shader)null) { name = "Fountain" };
		controller.Tree = new Material ((Shader)null) { name = "Tree" };
		// Sizes match what the level holds: one fountain, two thieves, three BonesARR slots and
		// empty BonesARR2 and BonesARR3; the slots are left null here.
		controller.Fountain1 = new GameObject[1];
		controller.ThievesArr1 = new GameObject[2];
		controller.BonesARR = new GameObject[3];
		controller.BonesARR2 = new GameObject[0];
		controller.BonesARR3 = new GameObject[0];
		controller.CoinEff = Prefab ("CoinEff", typeof (ParticleSystem));
		// The coin prefab points its Controller back at controllerObj and has its own UI coin
		// template, made parentless then passed through Engine.MakeAsset.
		GameObject coin = Prefab ("Coin", typeof (Rigidbody), typeof (MeshRenderer), typeof (AudioSource), typeof (BFCoinScript));
		Trigger<SphereCollider> (coin);
		coin.GetComponent<MeshRenderer> ().sharedMaterial = new Material ((Shader)null) { name = "Coin" };
		coin.GetComponent<BFCoinScript> ().UIstarPrefab = Engine.MakeAsset (UI ("UICoin", null, typeof (Image))).gameObject;
		coin.GetComponent<BFCoinScript> ().Controller = controllerObj;
		coin.GetComponent<BFCoinScript> ().CoinSFX = Sound ("Coin");
		controller.Coin = coin;

		// The HUD panel starts inactive, with its counters at 0.
		Transform hud = Panel ("BFUI", canvas).transform;
		controller.BFUI = hud.gameObject;
		controller.Score = Label ("txtBFScore", hud, "0");
		controller.Bones = Label ("txtBones", hud, "x0");
		controller.StarText = Label ("txtCoins", hud, "x0");
		controller.waterBar = Img ("imgFountainBar", hud);
		// Filled type makes the printout show the bar's fill amount.
		controller.waterBar.type = Image.Type.Filled;
		Image shotImage, storeImage;
		Button shot = Btn ("ShotButton", hud, out shotImage, null, 1);
		controller.ShotButton = shot.gameObject;
		// The shot button uses an EventTrigger rather than onClick: pointer-down calls setShot and
		// pointer-up calls removeShot, so hold ShotButton in GameHost keeps shooting until
		// release.
		var pointer = shot.gameObject.AddComponent<EventTrigger> ();
		pointer.triggers.Add (new EventTrigger.Entry { eventID = EventTriggerType.PointerDown });
		// triggers[0] and triggers[1] rely on the Add order: down first, then up.
		pointer.triggers [0].callback.AddPersistentListener (controller, "setShot");
		pointer.triggers.Add (new EventTrigger.Entry { eventID = EventTriggerType.PointerUp });
		pointer.triggers [1].callback.AddPersistentListener (controller, "removeShot");
		Button storeButton = Btn ("StoreButton", hud, out storeImage, null, 1);
		// The store button calls OpenStore on click and starts hidden.
		storeButton.onClick.AddPersistentListener (controller, "OpenStore");
		controller.StoreButton = storeButton.gameObject;
		controller.StoreButton.SetActive (false);

		BFStore store = controllerObj.GetComponent<BFStore> ();
		store.payCoins = Sound ("PayCoins");
		store.noCoins = Sound ("NoCoins");
		Transform storeMenu = Panel ("StoreMenu", canvas).transform;
		// The store menu starts inactive at scale 0, with a DOTween scale animation toward 1.5.
		storeMenu.localScale = Vector3.zero;
		DOTweenAnimation storeTween = storeMenu.gameObject.AddComponent<DOTweenAnimation> ();
		storeTween.animationType = DOTweenAnimationType.Scale;
		storeTween.endValueV3 = Vector3.one * 1.5f;
		controller.StoreMenu = storeMenu.gameObject;
		Image i1, i2, i3, i4;
		// Listeners are bound by method name to the store or, for closing, to the controller.
		Btn ("btnBuyDog", storeMenu, out i1, "Buy dog", 1).onClick.AddPersistentListener (store, "BuyDogs");
		Btn ("btnUpgradeDogs", storeMenu, out i2, "Upgrade dogs", 1).onClick.AddPersistentListener (store, "upgradeDogs");
		Btn ("btnUpgradeGun", storeMenu, out i3, "Upgrade gun", 1).onClick.AddPersistentListener (store, "upgradeGun");
		Btn ("btnCloseStore", storeMenu, out i4, "Close", 1).onClick.AddPersistentListener (controller, "CloseStore");
		store.DogText = Label ("txtDogPrice", storeMenu, "x3");
		store.gunText = Label ("txtGunPrice", storeMenu, "x3");
		// Six gun and six dog pips, all inactive at first.
		store.GunSlider = new GameObject[6];
		store.DogSlider = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			store.GunSlider [i] = Img ("GunPip" + i, storeMenu).gameObject;
			store.DogSlider [i] = Img ("DogPip" + i, storeMenu).gameObject;
			store.GunSlider [i].SetActive (false);
			store.DogSlider [i].SetActive (false);
		}
		// Dogs has six empty slots, the same count as the player's Dogs array.
		store.Dogs = new GameObject[6];
		store.DogPrefab = BuildDog ();
		// The not-enough-coins message template: Image, StoreMsg, a caption and a close button.
		Transform msg = Engine.MakeAsset (UI ("StoreMessage", null, typeof (Image), typeof (StoreMsg))).transform;
		Label ("Text", msg, "Oops, you don't have enough coins.");
		Image closeMsg;
		// Btn runs before Btn_Close because the call's receiver is evaluated before its arguments,
		// so msg.Find already sees btnCloseMessage and the listener is bound to the
		// CloseStoreMessage added to it.
		Btn ("btnCloseMessage", msg, out closeMsg, null, 1).onClick.AddPersistentListener (Btn_Close (msg), "close");
		store.msgPref = msg.gameObject;

		controller.LevelTransit = Img ("LevelTransit", canvas).gameObject;
		controller.LevelTransit.SetActive (false);
		// BFUI, StoreMenu and LevelTransit were added after BlockPanel, so it is moved back to the
		// end of the canvas.
		ui.BlockPanel.transform.SetAsLastSibling ();
		// The object is deactivated only after every reference to it and its components is wired.
		controllerObj.SetActive (false);

		// Creator and player sit under the Brain Freeze card target, so they appear in the
		// printout when that card is tracked.
		BrainFreezeEnviromentCreator creator = Add<BrainFreezeEnviromentCreator> ("BrainFreezeEnviromentCreator", target);
		creator.enviromentPrefab = BuildBrainFreezeLevel (controllerObj);
		creator.BFGameController = controllerObj;
		creator.localUIController = ui;
		BrainFreezPlayer player = Add<BrainFreezPlayer> ("BrainFreezPlayer", target);
		player.transform.localPosition = new Vector3 (-3.6f, -1.5f, 14);
		player.playerPrefab = BuildBrainFreezePlayer ();
		player.BFGameController = controllerObj;
		player.EnviromentCreator = creator.gameObject;

		detector.brainFreezCreator = creator;
		detector.brainFreezPlayer = player;
		detector.brainFreezManager = controller;
	}

	/// <summary>
	/// Adds CloseStoreMessage to the message's close button and returns it as the listener target.
	/// </summary>
	static CloseStoreMessage Btn_Close (Transform msg)
	{
		return msg.Find ("btnCloseMessage").gameObject.AddComponent<CloseStoreMessage> ();
	}

	static GameObject BuildDog ()
	{
		// The dog prefab is tagged Dog, with a collider from Trigger, a skinned mesh child holding
		// the Dog material, one texture per level and speed 8.
		GameObject dog = Prefab ("Dog", typeof (Rigidbody), typeof (Animation), typeof (AudioSource), typeof (DogScript));
		dog.tag = "Dog";
		Trigger<CapsuleCollider> (dog);
		Obj ("spine1_loResSpine1", dog.transform, typeof (SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer> ().sharedMaterial = new Material ((Shader)null) { name = "Dog" };
		DogScript d = dog.GetComponent<DogScript> ();
		d.L1Tex = new Texture2D { name = "Dog1" };
		d.L2Tex = new Texture2D { name = "Dog2" };
		d.L3Tex = new Texture2D { name = "Dog3" };
		d.DogSound = Sound ("Dog");
		d.DogAttack = Sound ("DogAttack");
		d.Fight = Prefab ("Fight", typeof (ParticleSystem));
		d.speed = 8;
		return dog;
	}

	static GameObject BuildBrainFreezePlayer ()
	{
		// Tagged Player; the movement and bucket scripts share this one prefab.
		GameObject p = Prefab ("BrainFreezePlayer", typeof (Animator), typeof (Rigidbody), typeof (AudioSource), typeof (CapsuleCollider), typeof (BrainFreezePlayerMovment), typeof (BrainFreezePlayer));
		p.tag = "Player";
		BrainFreezePlayerMovment move = p.GetComponent<BrainFreezePlayerMovment> ();
		move.GunPar = Obj ("GunParticle", p.transform, typeof (ParticleSystem));
		move.Bone = Prefab ("ThrownBone", typeof (DogBoneScript));
		// The throw-bone button template is a parentless UI object with Image and Button, passed
		// through Engine.MakeAsset.
		move.UIbuttonPrefab = Engine.MakeAsset (UI ("btnThrowBone", null, typeof (Image), typeof (Button))).GetComponent<Button> ();
		move.SplashPrefab = Prefab ("Splash", typeof (ParticleSystem));
		move.WaterSplahWalk = new[] { Sound ("Splash1"), Sound ("Splash2") };
		move.StartShooting = Sound ("StartShooting");
		move.EmptyGun = Sound ("EmptyGun");
		move.Throw = Sound ("Throw");
		move.ButtonPopup = Sound ("ButtonPopup");
		// Six dog slots, matching the store's Dogs array.
		move.Dogs = new GameObject[6];
		BrainFreezePlayer bucket = p.GetComponent<BrainFreezePlayer> ();
		bucket.BucketMod = Obj ("Bucket", p.transform);
		// Bucket and water particle children start inactive.
		bucket.BucketMod.SetActive (false);
		bucket.WaterPartcle = Obj ("WaterParticle", p.transform, typeof (ParticleSystem));
		bucket.WaterPartcle.SetActive (false);
		bucket.PoisondWater = Prefab ("PoisonedWater", typeof (ParticleSystem));
		// The poisoned water prefab is tagged ButterFly.
		bucket.PoisondWater.tag = "ButterFly";
		bucket.LoosWater = Sound ("LoseWater");
		return p;
	}

	static GameObject BuildBrainFreezeLevel (GameObject controller)
	{
		GameObject level = Prefab ("BrainFreezeLevel");
		Transform t = level.transform;
		// The level scales to 1 through its DOTween animation.
		DOTweenAnimation appear = level.AddComponent<DOTweenAnimation> ();
		appear.animationType = DOTweenAnimationType.Scale;
		appear.endValueV3 = Vector3.one;
		GameObject floor = Obj ("Ground", t, typeof (BoxCollider));
		// The ground is a 40 by 0.2 by 40 box on the Floor layer, 3.3 below the level's origin.
		floor.layer = LayerMask.NameToLayer ("Floor");
		floor.GetComponent<BoxCollider> ().size = new Vector3 (40, 0.2f, 40);
		floor.transform.localPosition = new Vector3 (0, -3.3f, 0);
		Obj ("WaterProDaytime", t).transform.localPosition = new Vector3 (0, -1.4f, 0);

		GameObject fountain = Obj ("pref_Fountain", t, typeof (AudioSource), typeof (FountainScript));
		fountain.tag = "Fountain";
		// The fountain is tagged Fountain and its trigger sphere gets radius 2.
		Trigger<SphereCollider> (fountain).radius = 2;
		FountainScript f = fountain.GetComponent<FountainScript> ();
		f.Water = Obj ("FountainWater", fountain.transform);
		f.ScorePrefab = Prefab ("ScorePopup", typeof (TextMesh));
		f.SplashPrefab = Prefab ("FountainSplash", typeof (ParticleSystem));
		f.PourWater = Sound ("PourWater");

		// Two thieves, named Heavy Male2 and Heavy Male2 (1), start inactive at x -10 and 10;
		// their startLocation fields are (7, -1.2, 25) and (-13, -1.2, 25). Each gets its own Ice
		// prefab tagged EnemyWeapon.
		for (int i = 0; i < 2; i++) {
			GameObject thief = Obj (i == 0 ? "Heavy Male2" : "Heavy Male2 (1)", t, typeof (Animator), typeof (Rigidbody), typeof (AudioSource), typeof (ThievesScript));
			thief.tag = "Enemy";
			Trigger<CapsuleCollider> (thief);
			ThievesScript th = thief.GetComponent<ThievesScript> ();
			thief.transform.localPosition = new Vector3 (i == 0 ? -10 : 10, -3.2f, 0);
			th.startLocation = new Vector3 (i == 0 ? 7 : -13, -1.2f, 25);
			GameObject ice = Prefab ("Ice", typeof (BoxCollider), typeof (IceDestroyer));
			ice.tag = "EnemyWeapon";
			th.Ice = ice;
			th.IceEffict = Prefab ("IceEffect", typeof (ParticleSystem));
			th.ThiefAttack = Sound ("ThiefAttack");
			th.GirlAttacked = Sound ("GirlAttacked");
			th.DogAttack = Sound ("DogAttack");
			th.ManAttacked = Sound ("ManAttacked");
			thief.SetActive (false);
		}

		// Seven waterfalls named WaterFall (1) to WaterFall (7) are spaced 4 apart: x = -12 + 4 ×
		// (i - 1), so WaterFall (1) is at -12 and WaterFall (7) at 12.
		for (int i = 1; i <= 7; i++) {
			GameObject fall = Obj ("WaterFall (" + i + ")", t, typeof (AudioSource), typeof (RandomizeWaterFall));
			fall.transform.localPosition = new Vector3 (-12 + 4 * (i - 1), -3.2f, 8);
			RandomizeWaterFall r = fall.GetComponent<RandomizeWaterFall> ();
			r.WaterOnFloor = Sound ("WaterOnFloor");
			// Each fall has a clean Water stream and a poisoned PWater stream as children; their
			// names repeat under every fall.
			r.Water = Stream ("Water", fall.transform, false);
			r.PWater = Stream ("PWater", fall.transform, true);
			r.GSplash = Obj ("GSplash", fall.transform, typeof (ParticleSystem), typeof (AudioSource));
			// Falls start inactive, but each puddle is active at its fall's position, tagged
			// FloorWater with a trigger collider.
			fall.SetActive (false);
			GameObject puddle = Obj ("WaterProDaytime (" + i + ")", t, typeof (MeshRenderer), typeof (BoxCollider), typeof (WaterScript));
			puddle.tag = "FloorWater";
			puddle.GetComponent<Collider> ().isTrigger = true;
			puddle.transform.localPosition = fall.transform.localPosition;
		}

		// Three bones, inactive, each with a trigger sphere and its own UI bone template.
		foreach (string name in new[] { "Bone", "Bone (1)", "Bone (2)" }) {
			GameObject bone = Obj (name, t, typeof (SphereCollider), typeof (BoneScript));
			bone.GetComponent<Collider> ().isTrigger = true;
			bone.GetComponent<BoneScript> ().UIbonePrefab = Engine.MakeAsset (UI ("UIBone", null, typeof (Image))).gameObject;
			bone.GetComponent<BoneScript> ().Bone = Sound ("BonePickup");
			bone.SetActive (false);
		}
		// Three wall objects tagged Wall with default box colliders.
		foreach (string name in new[] { "Walls", "Walls (2)", "Walls (3)" }) {
			GameObject walls = Obj (name, t, typeof (BoxCollider));
			walls.tag = "Wall";
		}
		return level;
	}

	static GameObject Stream (string name, Transform fall, bool poisoned)
	{
		// A stream carries audio, particles and a trigger sphere; isPoisoned marks PWater apart
		// from Water.
		GameObject s = Obj (name, fall, typeof (AudioSource), typeof (ParticleSystem), typeof (WaterFallScript));
		Trigger<SphereCollider> (s);
		WaterFallScript w = s.GetComponent<WaterFallScript> ();
		w.isPoisoned = poisoned;
		w.FillingWater = Sound ("FillingWater");
		w.WaterOnFloor = Sound ("WaterOnFloor");
		return s;
	}
}
