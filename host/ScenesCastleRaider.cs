// Castle Raider's part of the DemoTarget scene: the moving platform with its creator under the card,
// the knight's spawner, the game manager, the track block, coin, pickup, barrel and enemy prefabs in
// the order the generator indexes them, and a LeanTouch component for the swipes.
using CustomTypes;
using Lean;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the Castle Raider objects and ends by handing the creator, player and manager to the
	/// DetectorManager; the manager's two UI images are added first so the block panel can then be
	/// moved above them.
	/// </summary>
	static void BuildCastleRaider (DetectorManager detector, Transform target, UIController ui)
	{
		Obj ("LeanTouch", null, typeof (LeanTouch));
		CastelRaiderGameManager manager = Add<CastelRaiderGameManager> ("CastelRaiderGameManager", null);
		manager.imgFade = Img ("imgFade", ui.transform);
		// The fade image starts as white with alpha 0 and inactive, so nothing covers the screen
		// until it is switched on.
		manager.imgFade.color = new Color (1, 1, 1, 0);
		manager.imgFade.gameObject.SetActive (false);
		manager.imgSwordCounter = Img ("imgSwordCounter", ui.mainUI.transform);
		// A Filled image draws only the part set by its fillAmount, which lets one image work as a
		// counter.
		manager.imgSwordCounter.type = Image.Type.Filled;
		manager.imgSwordCounter.gameObject.SetActive (false);
		// Moving the block panel to the last sibling after the two images are added keeps it drawn
		// above them, since later siblings in a Unity canvas render on top.
		ui.BlockPanel.transform.SetAsLastSibling ();
		Obj ("CastleRaiderAudioController", null, typeof (CastleRaiderAudioController));

		CastleRaiderCreator creator = Add<CastleRaiderCreator> ("CastleRaiderCreator", target);
		Obj ("PlatformBase", creator.transform);
		// RotationPoint is passed a null parent, while the creator above is passed the card
		// target.
		creator.RotationPoint = Obj ("RotationPoint", null).transform;
		// A linear curve from (0, 0) to (1, 1) returns its input unchanged: 0.25 gives 0.25.
		creator.animTween = AnimationCurve.Linear (0, 0, 1, 1);
		creator.audClpWallHit = Sound ("WallHit");
		creator.matLevel1 = new Material ((Shader)null) { name = "CastleLevel1" };
		creator.matLevel2 = new Material ((Shader)null) { name = "CastleLevel2" };
		creator.matLevel3 = new Material ((Shader)null) { name = "CastleLevel3" };
		// With the End block added below, the list holds Straight, Right, Left, Jump and End at
		// indexes 0 to 4; every block here uses matLevel1.
		creator.lstCastleRaiderItems.Add (Block ("Straight", BlockType.Strait, 5, creator.matLevel1));
		creator.lstCastleRaiderItems.Add (Block ("Right", BlockType.Right, 3, creator.matLevel1));
		creator.lstCastleRaiderItems.Add (Block ("Left", BlockType.Left, 3, creator.matLevel1));
		creator.lstCastleRaiderItems.Add (Block ("Jump", BlockType.Jump, 5, creator.matLevel1));
		// End shares Jump's type and length 5 and is told apart only by its name: Block gives it
		// no show or hide triggers, and it gets the treasure trigger here.
		CastleRaiderEnviromentItem end = Block ("End", BlockType.Jump, 5, creator.matLevel1);
		GameObject treasure = Obj ("Treasure", end.transform, typeof (CREndLevelTrigger));
		Trigger<BoxCollider> (treasure);
		treasure.GetComponent<CREndLevelTrigger> ().clpTreasure = Sound ("Treasure");
		creator.lstCastleRaiderItems.Add (end);
		// Seven coin groups named Coins0 to Coins6, with three coins each, make 21 coins in all.
		for (int i = 0; i < 7; i++)
			creator.lstStarsParents.Add (Coins ("Coins" + i));
		creator.sowrd = Prefab ("SwordPickup", typeof (MeshRenderer), typeof (SowrdCollectable));
		Trigger<BoxCollider> (creator.sowrd);
		GameObject potion = Prefab ("Potion", typeof (MeshRenderer), typeof (CastleRaiderPotion));
		Trigger<BoxCollider> (potion);
		potion.GetComponent<CastleRaiderPotion> ().healthParticles = Obj ("HealthParticles", potion.transform, typeof (ParticleSystem)).GetComponent<ParticleSystem> ();
		potion.GetComponent<CastleRaiderPotion> ().audClpCollect = Sound ("Potion");
		creator.healthPotion = potion;
		GameObject barrel = Prefab ("Barrel");
		// The barrel trigger is a child of the barrel prefab, and the three empty children for
		// barrels, boxes and stacks are children of the trigger.
		BarelsBlock barrels = Obj ("BarrelTrigger", barrel.transform, typeof (BarelsBlock)).GetComponent<BarelsBlock> ();
		Trigger<BoxCollider> (barrels.gameObject);
		barrels.barrels = Obj ("Barrels", barrels.transform);
		barrels.boxes = Obj ("Boxes", barrels.transform);
		barrels.stacks = Obj ("Stacks", barrels.transform);
		creator.barelOpstical = barrel;

		CastleRaiderPlayer player = Add<CastleRaiderPlayer> ("CastleRaiderPlayer", target);
		// The chained assignment gives both the same vector (0, 0, 0.5): for the player it is
		// relative to the card target, for RotationPoint, made with a null parent, it is a world
		// position.
		player.transform.localPosition = creator.RotationPoint.position = new Vector3 (0, 0, 0.5f);
		player.CharacterPrefab = Knight ();
		player.TransitionPrefab = Obj ("TransitionParticles", player.transform, typeof (ParticleSystem));
		player.animTween = AnimationCurve.Linear (0, 0, 1, 1);
		player.audClpDie = Sound ("Die");
		player.audClpHurt = Sound ("Hurt");
		player.audClpRun = Sound ("Run", 2);
		player.audClpSowrdWhoosh = Sound ("Whoosh");
		player.audClpSwipe = Sound ("Swipe");
		player.audClpJump = Sound ("Jump");
		player.audClpWin = Sound ("Win");
		player.audClpAttack = Sound ("Attack");
		player.audClpSwordCollect = Sound ("SwordCollect");

		// The manager and the detector get the same creator and player instances.
		manager.castelRaiderPlayer = player;
		manager.castelRaiderCreator = creator;
		detector.castelRaiderCreator = creator;
		detector.castelRaiderPlayer = player;
		detector.castelRaiderGameManager = manager;
	}

	/// <summary>A track block: its floor lies along local +x, where the generator's rotations point it.</summary>
	static CastleRaiderEnviromentItem Block (string name, BlockType type, int length, Material material)
	{
		// Each call makes a separate prefab, so each of the five blocks has its own floor, points
		// and triggers.
		CastleRaiderEnviromentItem item = Prefab (name, typeof (CastleRaiderEnviromentItem)).GetComponent<CastleRaiderEnviromentItem> ();
		item.Itemname = name;
		item.blockType = type;
		item.length = length;
		MeshRenderer floor = Obj ("Floor", item.transform, typeof (MeshRenderer)).GetComponent<MeshRenderer> ();
		// The floor is centred at half the length, so for a length-5 block it sits at x = 2.5,
		// while NextPoint below sits at x = 5, where the next block is expected to start.
		floor.transform.localPosition = new Vector3 (length / 2f, 0, 0);
		floor.sharedMaterial = material;
		item.transNextPoint = Obj ("NextPoint", item.transform).transform;
		item.transNextPoint.localPosition = new Vector3 (length, 0, 0);
		item.transStarInsPos = Obj ("StarPoint", item.transform).transform;
		// The star spawn point sits above the middle of the block: (2.5, 0.5, 0) for length 5,
		// (1.5, 0.5, 0) for length 3.
		item.transStarInsPos.localPosition = new Vector3 (length / 2f, 0.5f, 0);
		// Only the End block goes without show and hide triggers.
		if (name != "End") {
			item.ShowTrigger = Visibility ("ShowTrigger", item.transform, VisibilityType.Show);
			item.HideTrigger = Visibility ("HideTrigger", item.transform, VisibilityType.Hide);
		}
		// Turn blocks get two trigger colliders: a SwipeActivator and a TurnTrigger whose
		// direction follows the block type, Left to Left and Right to Right.
		if (type == BlockType.Left || type == BlockType.Right) {
			Trigger<BoxCollider> (Obj ("SwipeActivator", item.transform, typeof (SwipeActivator)));
			item.triggerTurn = Obj ("TurnTrigger", item.transform, typeof (TurnTrigger)).GetComponent<TurnTrigger> ();
			item.triggerTurn.turnDirection = type == BlockType.Left ? TurnDirection.Left : TurnDirection.Right;
			Trigger<BoxCollider> (item.triggerTurn.gameObject);
		} else if (name == "Straight") {
			CREnemeyInstantiator spawner = Obj ("EnemySpawner", item.transform, typeof (CREnemeyInstantiator)).GetComponent<CREnemeyInstantiator> ();
			Trigger<BoxCollider> (spawner.gameObject);
			// Each Enemy call builds a new prefab with its own SmokePuff prefab, so the four
			// enemies share no objects.
			spawner.EnemySkeleton = Enemy ("Skeleton", EnemyType.Skeleton);
			spawner.EnemyGhost = Enemy ("Ghost", EnemyType.Ghost);
			spawner.EnemyRockGolem = Enemy ("RockGolem", EnemyType.RocketGolem);
			spawner.EnemyPlantMonster = Enemy ("PlantMonster", EnemyType.MonsterPlant);
		}
		return item;
	}

	static BlockVisibilityTrigger Visibility (string name, Transform block, VisibilityType type)
	{
		BlockVisibilityTrigger t = Obj (name, block, typeof (BlockVisibilityTrigger)).GetComponent<BlockVisibilityTrigger> ();
		t.visibilityType = type;
		Trigger<BoxCollider> (t.gameObject);
		return t;
	}

	/// <summary>
	/// A coin group is a prefab with three trigger coins, named Coin1 to Coin3 and stored in
	/// arrCoins at indexes 0 to 2 in that order.
	/// </summary>
	static GameObject Coins (string name)
	{
		GameObject group = Prefab (name, typeof (CRCoinsParent));
		var coins = new CRCoinsController[3];
		for (int i = 0; i < 3; i++) {
			GameObject coin = Obj ("Coin" + (i + 1), group.transform, typeof (AudioSource), typeof (MeshRenderer), typeof (CRCoinsController));
			Trigger<SphereCollider> (coin);
			// Each coin has its own AudioSource holding the coin sound.
			coin.GetComponent<AudioSource> ().clip = Sound ("Coin");
			coin.transform.localScale = Vector3.one * 3;
			coins [i] = coin.GetComponent<CRCoinsController> ();
		}
		group.GetComponent<CRCoinsParent> ().arrCoins = coins;
		return group;
	}

	static GameObject Enemy (string name, EnemyType type)
	{
		GameObject enemy = Prefab (name, typeof (Animator), typeof (CastleRaiderEnemyControllers));
		// Setting a tag that is not defined in Unity's tag list throws, so Enemy and EnemyWeapon
		// must exist there.
		enemy.tag = "Enemy";
		Trigger<CapsuleCollider> (enemy);
		CastleRaiderEnemyControllers c = enemy.GetComponent<CastleRaiderEnemyControllers> ();
		c.enemyType = type;
		c.SmokePuff = Prefab ("SmokePuff", typeof (ParticleSystem));
		c.audClpEnemyDie = Sound ("EnemyDie");
		c.audclpEnemyLaugh1 = Sound ("Laugh1");
		c.audclpEnemyLaugh2 = Sound ("Laugh2");
		c.audclpEnemyLaugh3 = Sound ("Laugh3");
		c.audclpEnemyLaugh4 = Sound ("Laugh4");
		c.audClpEmenyAttack = Sound ("EnemyAttack");
		c.audClpSwordKill = Sound ("SwordKill");
		c.audClpPlayerHit = Sound ("PlayerHit");
		GameObject weapon = Obj ("EnemyWeapon", enemy.transform, typeof (BoxCollider), typeof (CREnemyWeaponTrigger));
		weapon.tag = "EnemyWeapon";
		// The weapon's BoxCollider comes from the component list given to Obj, so it is made a
		// trigger in place; Trigger<T> would add a second collider.
		weapon.GetComponent<Collider> ().isTrigger = true;
		weapon.GetComponent<CREnemyWeaponTrigger> ().audClpPlayerHit = Sound ("PlayerHit");
		return enemy;
	}

	/// <summary>
	/// The knight prefab is scaled to 0.4 and tagged Player; its kinematic Rigidbody keeps physics
	/// from moving it while its capsule trigger can still report contacts.
	/// </summary>
	static GameObject Knight ()
	{
		GameObject knight = Prefab ("Knight", typeof (Animator), typeof (Rigidbody), typeof (CastleRaiderInput));
		knight.tag = "Player";
		knight.transform.localScale = Vector3.one * 0.4f;
		knight.GetComponent<Rigidbody> ().isKinematic = true;
		Trigger<CapsuleCollider> (knight);
		Obj ("Mesh", knight.transform, typeof (SkinnedMeshRenderer));
		GameObject weapon = Obj ("PlayerWeapon", knight.transform, typeof (BoxCollider));
		weapon.tag = "PlayerWeapon";
		// The player's weapon starts inactive, and its BoxCollider is not set as a trigger here.
		weapon.SetActive (false);
		return knight;
	}
}
