// Mystical Island's part of the DemoTarget scene: its creator on the card target, its game manager,
// and the island prefab with every child, tag and layer that its scripts find.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The bone chain from hips to right hand, shared by the player's net and the chef's gem so
	/// each ends up on a right hand.
	/// </summary>
	const string Arm = "Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand";

	/// <summary>Creates the children along a path such as "A/B/C" and returns the last.</summary>
	static Transform Chain (Transform root, string path)
	{
		Transform t = root;
		// Transform.Find with a plain name looks only at direct children, so each part is reused
		// if it exists and created otherwise; a second Chain on the same path returns the same
		// transform.
		foreach (string part in path.Split ('/'))
			t = t.Find (part) ?? Obj (part, t).transform;
		return t;
	}

	/// <summary>
	/// Adds a new collider on each call, even if the object has one, and returns it so callers can
	/// set its size or radius.
	/// </summary>
	static T Trigger<T> (GameObject go) where T : Collider
	{
		T c = go.AddComponent<T> ();
		c.isTrigger = true;
		return c;
	}

	/// <summary>
	/// Builds the object with no parent and passes it to Engine.MakeAsset; the result is what
	/// callers use as their prefab.
	/// </summary>
	static GameObject Prefab (string name, params Type[] components)
	{
		return Engine.MakeAsset (Obj (name, null, components));
	}

	/// <summary>
	/// Unlike the other games, the creator and player are components on the card target itself; the
	/// manager is passed a null parent.
	/// </summary>
	static void BuildMysticalIsland (DetectorManager detector, Transform target, UIController ui)
	{
		GameManager manager = Add<GameManager> ("MysticalIslandGameManager", null);
		manager.gameObject.AddComponent<GameMangerFinder> ();
		manager.TutorialImage = ui.TutorialUI;
		// Four health icon sprites, in order 1 to 4.
		manager.HelthIcon = new[] { Art ("HealthIcon1"), Art ("HealthIcon2"), Art ("HealthIcon3"), Art ("HealthIcon4") };
		manager.ChefIntendedPosition_Android = new Vector3 (0.4f, -1.2f, 3);
		manager.ChefTalkAudio = Sound ("ChefTalk", 3);
		manager.ChiefLeaveAudio = Sound ("ChefLeave");
		manager.texGard = new Texture2D { name = "Gardener" };
		manager.texForester = new Texture2D { name = "Forester" };

		MysticalIslandCreator creator = target.gameObject.AddComponent<MysticalIslandCreator> ();
		creator.UIObject = ui.gameObject;
		creator.localUIController = ui;
		creator.GMScript = manager;
		creator.MysticalIslandPref = BuildIsland ();
		MysticalIslandPlayer player = target.gameObject.AddComponent<MysticalIslandPlayer> ();
		player.ParentTarget = target;

		// Find returns null if no active SoundManager exists, and the GetComponent call then
		// throws, so that object must already be in the scene.
		SoundManager sounds = GameObject.Find ("SoundManager").GetComponent<SoundManager> ();
		sounds.Loop0 = Sound ("IslandLoop0", 30);
		sounds.Loop0_4 = Sound ("IslandLoop0_4", 30);

		detector.mysticalIslandCreator = creator;
		detector.mysticalIslandPlayer = player;
		detector.MysticalIslandGameManager = manager;
	}

	/// <summary>
	/// The island prefab: level anchors, floor, a rock, the player, three chasers and a crocodile,
	/// collectables, the chef and a mute button.
	/// </summary>
	static GameObject BuildIsland ()
	{
		GameObject island = Prefab ("MysticalIslandEnvirorment");
		Transform t = island.transform;
		// Level anchors step one unit along -x: Level1Trans at x = 0 down to Level4Trans at x =
		// -3.
		for (int level = 1; level <= 4; level++)
			Obj ("Level" + level + "Trans", t).transform.localPosition = new Vector3 (1 - level, 0, 0);
		GameObject floor = Obj ("Terrain", t, typeof (BoxCollider));
		// NameToLayer returns -1 for an unknown name, which cannot be set as a layer, so a Floor
		// layer must exist.
		floor.layer = LayerMask.NameToLayer ("Floor");
		// A 0.2-high box centred at y = -0.1 puts the floor's top surface at y = 0.
		floor.GetComponent<BoxCollider> ().size = new Vector3 (10, 0.2f, 10);
		floor.transform.localPosition = new Vector3 (0, -0.1f, 0);
		GameObject rock = Obj ("Rock", t, typeof (BoxCollider));
		rock.tag = "EnvironmentBlock";
		rock.transform.localPosition = new Vector3 (-3, 0.5f, 3);

		// The player is built first because the chasers and the crocodile all need its
		// PlayerActions.
		PlayerActions actions = BuildIslandPlayer (t);
		// Chaser types are 1 for the gardener, 2 for the forester and 3 for the bear, each placed
		// in its own corner of the island.
		GardnerController gardener = Chaser ("Gardner", t, 1, actions, new Vector3 (3, 0, 3));
		GardnerController forester = Chaser ("Forestor", t, 2, actions, new Vector3 (3, 0, -3));
		GardnerController bear = Chaser ("bear", t, 3, actions, new Vector3 (-3, 0, -3));
		CrocodileController crocodile = Obj ("Crocodile", t, typeof (Animator), typeof (CrocodileController)).GetComponent<CrocodileController> ();
		crocodile.PlayerActionsScript = actions;
		crocodile.HomeDestination = Obj ("CrocodileHome", t).transform;
		// The crocodile starts at its home point, (0, 0, 4).
		crocodile.HomeDestination.localPosition = crocodile.transform.localPosition = new Vector3 (0, 0, 4);
		crocodile.CrocodileAttack = Sound ("CrocodileAttack");
		Trigger<SphereCollider> (crocodile.gameObject).radius = 1.5f;
		// PlayerActions and the chasers reference each other, so these links are set only after
		// both sides exist.
		actions.GardnerScript = gardener;
		actions.ForesterScript = forester;
		actions.BearScript = bear;
		actions.CrocodileScript = crocodile;

		GameObject collectables = Obj ("Collectables", t, typeof (CollectablesManager), typeof (GameUIScript));
		GameUIScript score = collectables.GetComponent<GameUIScript> ();
		score.EatGemClip = Sound ("EatGem");
		score.PowerDown = Sound ("PowerDown");
		score.CollectStar = Sound ("CollectStar");
		score.TotalCollectablesCount = 3;
		// The star UI prefab is made under no parent and passed through Engine.MakeAsset, as
		// Prefab does.
		score.UIStarPrefab = Engine.MakeAsset (UI ("UIStar", null, typeof (Image), typeof (DestroyStuckUI))).transform;
		StopFollowPlayer stopFollow = Obj ("StopFollowPlayer", t, typeof (StopFollowPlayer)).GetComponent<StopFollowPlayer> ();
		stopFollow.GardScript = gardener;
		stopFollow.ForestorScript = forester;
		stopFollow.BearScript = bear;
		stopFollow.CrocodileScript = crocodile;
		// Each of the four chasers, crocodile included, gets a GardCollider trigger child wired to
		// the same score, stop-follow and player scripts.
		foreach (MonoBehaviour chaser in new MonoBehaviour[] { gardener, forester, bear, crocodile }) {
			GardCollider hit = Obj ("GardCollider", chaser.transform, typeof (GardCollider)).GetComponent<GardCollider> ();
			Trigger<BoxCollider> (hit.gameObject);
			hit.UIScript = score;
			hit.StopFollowPlayerScript = stopFollow;
			hit.PlayerActionsScript = actions;
		}
		BuildSpawner (collectables.GetComponent<CollectablesManager> (), t);
		BuildChef (t);

		Transform canvas = UI ("IslandCanvas", t, typeof (Canvas)).transform;
		Button mute = UI<Button> ("MuteButton", canvas);
		mute.gameObject.AddComponent<MuteScript> ();
		// The Mute image starts inactive and UnMute active.
		Img ("Mute", mute.transform).gameObject.SetActive (false);
		Img ("UnMute", mute.transform);
		return island;
	}

	static PlayerActions BuildIslandPlayer (Transform island)
	{
		// The player is kinematic with gravity off, so only its scripts move it.
		GameObject p = Obj ("MysticalIslandPlayer", island, typeof (Rigidbody), typeof (CapsuleCollider), typeof (PlayerMovement), typeof (PlayerActions));
		p.tag = "Player";
		p.GetComponent<Rigidbody> ().isKinematic = true;
		p.GetComponent<Rigidbody> ().useGravity = false;
		Transform character = Obj ("Character", p.transform, typeof (Animator)).transform;
		// Chain creates the whole arm path under Character and puts an empty NET at the thumb's
		// tip.
		Chain (character, Arm + "/RightHandThumb1/RightHandThumb2/NET");
		// The dizzy particles start inactive, as does the tap hint below.
		Obj ("DizzyParticle", p.transform, typeof (ParticleSystem)).SetActive (false);
		// The net collider is a child with its own Rigidbody and a sphere trigger of radius 0.8.
		Trigger<SphereCollider> (Obj ("NetCollider", p.transform, typeof (Rigidbody))).radius = 0.8f;
		p.GetComponent<PlayerMovement> ().RunAudio = Sound ("Run");
		PlayerActions actions = p.GetComponent<PlayerActions> ();
		actions.AudioClip_Hit = Sound ("Hit");
		actions.AudioClip_Catch = Sound ("Catch");
		actions.AudioClip_Dizzy = Sound ("Dizzy");
		actions.AudioClip_Tap = Sound ("Tap");
		actions.AudioClip_Tired = Sound ("Tired");
		actions.TapHintObj = Obj ("TapHint", p.transform);
		actions.TapHintObj.SetActive (false);
		return actions;
	}

	/// <summary>
	/// A chaser with a sphere trigger of radius 1.5, its type, attack sound and a home point at the
	/// same position it starts from.
	/// </summary>
	static GardnerController Chaser (string name, Transform island, int type, PlayerActions actions, Vector3 home)
	{
		GameObject go = Obj (name, island, typeof (GardnerController));
		// Type 3, the bear, only gets an Animator on its root; the others get an avatar with Body
		// and Head meshes.
		if (type == 3)
			go.AddComponent<Animator> ();
		else {
			Transform avatar = Obj ("GardAvatar", go.transform, typeof (Animator)).transform;
			// Both parts call Chain on the same path; the second call finds the Character/Mesh_GRP
			// made by the first, so Body and Head are siblings, each with its own material named
			// after the chaser.
			foreach (string part in new[] { "Body", "Head" })
				Obj (part, Chain (avatar, "Character/Mesh_GRP"), typeof (SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer> ().sharedMaterial = new Material ((Shader)null) { name = name };
		}
		Trigger<SphereCollider> (go).radius = 1.5f;
		GardnerController c = go.GetComponent<GardnerController> ();
		c.type = type;
		c.PlayerActionsScript = actions;
		c.AttackAudio = Sound (name + "Attack");
		// The home point is a child of the island, not of the chaser, so moving the chaser leaves
		// it in place.
		c.HomeDestination = Obj (name + "Home", island).transform;
		c.HomeDestination.localPosition = go.transform.localPosition = home;
		return c;
	}

	/// <summary>
	/// Fills the collectables manager's level centres, fish places and item and enemy prefabs, then
	/// makes each of those prefabs a tagged trigger.
	/// </summary>
	static void BuildSpawner (CollectablesManager spawner, Transform island)
	{
		spawner.ParentTarget = spawner.transform;
		for (int level = 1; level <= 4; level++) {
			Transform centre = Obj ("CenterIslandTrans_L" + level, spawner.transform).transform;
			// All four centres are at (0, 0.5, 0) under the spawner.
			centre.localPosition = new Vector3 (0, 0.5f, 0);
			// The four ifs map levels 1 to 4 onto the four numbered fields.
			if (level == 1) spawner.CenterTrans_1 = centre;
			if (level == 2) spawner.CenterTrans_2 = centre;
			if (level == 3) spawner.CenterTrans_3 = centre;
			if (level == 4) spawner.CenterTrans_4 = centre;
		}
		// The fish places are children of the island at their default position.
		spawner.FishPlace_1 = Obj ("FishPlace_1", island).transform;
		spawner.FishPlace_2 = Obj ("FishPlace_2", island).transform;
		spawner.FishPlace_3 = Obj ("FishPlace_3", island).transform;

		GameObject butterfly = Prefab ("Butterfly", typeof (SphereCollider), typeof (ButterflyMovement), typeof (ButterFlyCought));
		Transform ani = Obj ("Ani", Obj ("GO", butterfly.transform).transform, typeof (Animator)).transform;
		Obj ("wingL", ani, typeof (MeshRenderer)).GetComponent<MeshRenderer> ().sharedMaterial = new Material ((Shader)null);
		Obj ("wingR", ani, typeof (MeshRenderer)).GetComponent<MeshRenderer> ().sharedMaterial = new Material ((Shader)null);
		butterfly.GetComponent<ButterFlyCought> ().ButterFlyCollect = Sound ("ButterflyCollect");
		// FlyWingsAni is added after the other components and points at the Ani transform that
		// holds both wings.
		butterfly.AddComponent<FlyWingsAni> ().wings = ani;
		spawner.ButterFlyesPrefab = butterfly;

		GameObject spider = Prefab ("Spider", typeof (SphereCollider), typeof (Rigidbody), typeof (SpiderMovement), typeof (SpiderCollision));
		Obj ("Particle", spider.transform, typeof (ParticleSystem));
		spawner.EnemySpiderPrefab = spider;
		spawner.FlowerPrefab = Prefab ("Flower", typeof (SphereCollider), typeof (FlowerCought));
		spawner.EnemyFlowerPrefab = Prefab ("BadFlower", typeof (SphereCollider), typeof (EnemyCought));
		GameObject honey = Prefab ("Honey", typeof (SphereCollider), typeof (BeeHiveCought));
		Obj ("Particle", honey.transform, typeof (ParticleSystem));
		spawner.HoneyPrefab = honey;
		spawner.EnemyBeePrefab = Prefab ("Bee", typeof (SphereCollider), typeof (Rigidbody), typeof (EnemyCollision));
		spawner.EnemyBeePrefab.GetComponent<EnemyCollision> ().FallAudio = Sound ("Fall");
		GameObject fish = Prefab ("Fish", typeof (SphereCollider), typeof (Rigidbody), typeof (Animator), typeof (FishMovement), typeof (FishCought));
		fish.GetComponent<FishMovement> ().JumpAudio = Sound ("Jump");
		fish.GetComponent<FishCought> ().FallAudio = Sound ("Fall");
		spawner.FishPrefab = fish;
		spawner.EnemyFishBeePrefab = Prefab ("BadFish", typeof (SphereCollider), typeof (Rigidbody), typeof (EnemyCollision));
		spawner.EnemyFishBeePrefab.GetComponent<EnemyCollision> ().FallAudio = Sound ("Fall");
		GameObject star = Prefab ("Star", typeof (SphereCollider), typeof (Rigidbody), typeof (Collect), typeof (RotateStar));
		// The star's Rigidbody is kinematic.
		star.GetComponent<Rigidbody> ().isKinematic = true;
		spawner.StarPrefab = star;
		// Each of the nine prefabs was given exactly one SphereCollider, so GetComponent<Collider>
		// finds it and makes it a trigger; all are tagged ForCertainStage.
		foreach (GameObject item in new[] { butterfly, spider, spawner.FlowerPrefab, spawner.EnemyFlowerPrefab, honey, spawner.EnemyBeePrefab, fish, spawner.EnemyFishBeePrefab, star }) {
			item.GetComponent<Collider> ().isTrigger = true;
			item.tag = "ForCertainStage";
		}
	}

	/// <summary>
	/// The chef hangs three inactive gems on its right hand and carries a text canvas with a Talk
	/// panel and a GiveGem panel.
	/// </summary>
	static void BuildChef (Transform island)
	{
		GameObject chef = Obj ("Chef", island, typeof (Animator));
		Transform gem = Chain (chef.transform, Arm + "/Gem");
		for (int i = 1; i <= 3; i++)
			Obj ("Gem-" + i, gem).SetActive (false);
		// Chain creates ChefTextCanvas with ChefText under it, and the canvas gets its Canvas
		// component two lines down through text.parent.
		Transform text = Chain (chef.transform, "ChefTextCanvas/ChefText");
		text.gameObject.AddComponent<DestroyStuckUI> ().justDisableIt = true;
		text.parent.gameObject.AddComponent<Canvas> ();
		Transform talk = Obj ("Talk", text).transform;
		UI<Button> ("Btn_Skip", talk);
		Transform image = Img ("Image", talk).transform;
		// Talk holds four level texts, Text_1 to Text_4, each inactive.
		for (int level = 1; level <= 4; level++)
			Label ("Text_" + level, image, "Level " + level + ": catch what the chef asks for!").gameObject.SetActive (false);
		Transform giveGem = Obj ("GiveGem", text).transform;
		Transform gemImage = Img ("Image", giveGem).transform;
		Label ("AllGemsText", gemImage, "You have all the gems!");
		Label ("GemText", gemImage, "Here is a gem!");
		// Only the GiveGem skip button gets HideChef; the Talk skip button gets no script here.
		UI<Button> ("Btn_Skip", giveGem).gameObject.AddComponent<HideChef> ();
		giveGem.gameObject.SetActive (false);
		// GiveGem and the whole chef text start inactive.
		text.gameObject.SetActive (false);
	}
}
