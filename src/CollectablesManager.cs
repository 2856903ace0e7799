/*
 * Spawns each level's collectables and enemies under this controller at random spots around a
 * per-level centre, and throws star effects when something is caught. Each frame, Update picks the
 * level's pair of spawners. A spawner books a slot by raising CollectableCount or
 * EnemyCollectableCount, then starts a coroutine that waits 2 to 5 seconds of InGame time and
 * creates the object. The Actual counters count objects that were really created. Catch scripts
 * call DecCollectableCount or DecEnemyCollectableCount to free a slot, which lets Update book a
 * new one. SetTransformPosition should run for the current level so spawns use that level's centre
 * and height.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CollectablesManager : MonoBehaviour {

	public GameObject ButterFlyesPrefab;
	public GameObject EnemySpiderPrefab;

	public GameObject FlowerPrefab;
	public GameObject EnemyFlowerPrefab;

	public GameObject HoneyPrefab;
	public GameObject EnemyBeePrefab;

	public GameObject FishPrefab;
	public GameObject EnemyFishBeePrefab;

	public Transform ParentTarget;				//always controller gameobject
	public Transform FishPlace_1;

	public Transform FishPlace_2;

	public Transform FishPlace_3;
											//these trans will dynamic changed by levelNum. to define obsctale position
	public Transform CenterTrans_1;
	public Transform CenterTrans_2;
	public Transform CenterTrans_3;
	public Transform CenterTrans_4;

	private GameManager GMScript;
	public int TotalCollectableCount = 3;				//static value to define enable collectabkle objects number
	public int TotalEnemyCollectableCount = 3;
	/// <summary>
	/// CollectableCount counts booked slots and ActualCollectableCount counts created objects; the
	/// booked count runs ahead while requests wait. The enemy pair works the same way.
	/// </summary>
	public int CollectableCount;							//real time value to define obsctale position
	public int ActualCollectableCount;

	public int EnemyCollectableCount;
	public int ActualEnemyCollectableCount;
	/// <summary>
	/// Base height for spawns, filled in only by SetTransformPosition; it stays 0 until that runs.
	/// </summary>
	public float transYPos;
	public Vector3 CenterPos;

	public GameObject StarPrefab;

	void Start(){
		GMScript =  GameMangerFinder.GMScript;
		ParentTarget = transform;
		// This is a world position; SetTransformPosition later replaces it with a local position,
		// which is how CreateObstacle uses it.
		CenterPos = CenterTrans_1.position;
	}

	void OnDisable(){
		// Drops booked requests that never became objects, so counting starts from the real totals
		// when the component comes back.
		ValidateCollectablesCount ();
	}



	/// <summary>
	/// Brings each booked count down or up to its created count, forgetting requests whose
	/// coroutine ended without spawning.
	/// </summary>
	public void ValidateCollectablesCount(){
		if (CollectableCount != ActualCollectableCount) {
			CollectableCount = ActualCollectableCount;
		}
		if (EnemyCollectableCount != ActualEnemyCollectableCount) {
			EnemyCollectableCount = ActualEnemyCollectableCount;
		}
	}

	void Update () {
		
		if (GMScript.IsGamePaused)
			return;
		
		if (GameManager.CurrentGameState != GameManager.GameState.InGame)
			return;
		
		// Level numbers other than 1 to 4 spawn nothing.
		switch (GMScript.LevelNum) {
		case 1:
			CreateLevel1Prefabs ();
			break;
		case 2:
			CreateLevel2Prefabs ();
			break;
		case 3:
			CreateLevel3Prefabs ();
			break;
		case 4:
			CreateLevel4Prefabs ();
			break;
		}
	}
	#region level1
	void CreateLevel1Prefabs(){
		// This runs every frame, so with TotalCollectableCount 3 and no objects yet, one request
		// is booked in each of the first three frames.
		if(CollectableCount < TotalCollectableCount)
			CreateButterFlyAfterDelay ();
		if (EnemyCollectableCount < TotalEnemyCollectableCount) {
			CreateEnemySpiderAfterDelay ();
		}
	}
	#endregion

	#region level2
	void CreateLevel2Prefabs(){
		if (CollectableCount < TotalCollectableCount)
			CreateFlowerAfterDelay ();
		if (EnemyCollectableCount < TotalEnemyCollectableCount) {
			CreateEnemyFlowerAfterDelay ();
		}
	}
	#endregion

	#region level3
	void CreateLevel3Prefabs(){
		if (CollectableCount < TotalCollectableCount)
			CreateHoneyAfterDelay ();
		if (EnemyCollectableCount < TotalEnemyCollectableCount) {
			CreateEnemyBeeAfterDelay ();
		}
	}

	/// <summary>
	/// Only coroutines stop here, including pending spawns and star flights; the counters keep
	/// their values until ValidateCollectablesCount or ClearCounters runs.
	/// </summary>
	public void CancellAllInvokes(){
		Debug.Log ("CancellAllInvokes");
		StopAllCoroutines ();
	}
	#endregion

	#region level4
	void CreateLevel4Prefabs(){
		if (CollectableCount < TotalCollectableCount)
			CreateFishAfterDelay ();
		if (EnemyCollectableCount < TotalEnemyCollectableCount) {
			CreateEnemyFishAfterDelay ();
		}
	}
	#endregion

	/// <summary>
	/// Instantiates at randomPos and parents the object to ParentTarget. Outside level 4, randomPos
	/// is then applied again as a local position, so those offsets are relative to the controller.
	/// On level 4 the world position of a fish place is kept.
	/// </summary>
	GameObject CreateObstacle(GameObject prefab, Vector3 randomPos){
		Debug.Log ("CreateObstacle");
		GameObject butterfly = Instantiate (prefab, randomPos,Quaternion.identity) as GameObject;
		butterfly.transform.SetParent (ParentTarget);
		if(GMScript.LevelNum != 4)
			butterfly.transform.localPosition = randomPos;
		return butterfly;
	}


	//for butterfly
	#region enable collectabkles

	void CreateButterFlyAfterDelay(){
		CollectableCount ++;
		// The int overload of Random.Range excludes its maximum, so the delay is a whole number
		// from 2 to 5 seconds.
		StartCoroutine (CreateButterFly (Random.Range (2, 6)));
	}

	IEnumerator CreateButterFly(float delay){
		float currentTime =  0;
		// The timer only advances while InGame, so a pause freezes the countdown. A level change
		// or GameOver ends the coroutine without spawning, and its booked count stays raised until
		// ValidateCollectablesCount runs.
		while (true) {
			if (GameManager.CurrentGameState == GameManager.GameState.InGame) {
				currentTime += Time.deltaTime;
			}
			if (GMScript.LevelNum == 1 && GameManager.CurrentGameState != GameManager.GameState.GameOver) {
				if (currentTime >= delay) {
					// Keeps the number of created objects at or below the total even when more
					// requests are pending than free slots.
					if (ActualCollectableCount >= TotalCollectableCount) {
						yield break;
					}
					ActualCollectableCount++;
					// Only the butterfly spawner syncs here. For example, with booked 3 and
					// created 0, the first spawn gives created 1 and booked 1. Update then books
					// two more while two older requests are still waiting, and this check stops
					// any extra ones.
					ValidateCollectablesCount ();
					GameObject butterFly = CreateObstacle (ButterFlyesPrefab,
						               new Vector3 (Random.Range (CenterPos.x - 3f, CenterPos.x + 3f),
							               transYPos + 1.99f,
							                Random.Range (CenterPos.z - 2f, CenterPos.z + 2)));
					// The prefab needs children at "GO" and "GO/Ani"; otherwise Find returns null
					// and reading gameObject throws.
					GMScript.AddAnimationToList (butterFly.transform.Find ("GO").gameObject);
					GMScript.AddAnimationToList (butterFly.transform.Find ("GO/Ani").gameObject);

					yield break;
				}
			} else {
				yield break;
			}


			yield return null;
		
		}
	}




	#endregion

	#region enable spider
	void CreateEnemySpiderAfterDelay(){
		EnemyCollectableCount ++;
		StartCoroutine (CreateEnemySpider (Random.Range (2, 6)));
	}

	IEnumerator CreateEnemySpider(float delay){
		float currentTime =  0;
		while (true) {
			if (GameManager.CurrentGameState == GameManager.GameState.InGame) {
				currentTime += Time.deltaTime;
			}
			if (GMScript.LevelNum == 1 && GameManager.CurrentGameState != GameManager.GameState.GameOver) {
				if (currentTime >= delay) {
					if(ActualEnemyCollectableCount >= TotalEnemyCollectableCount){
						yield break;
					}
					ActualEnemyCollectableCount ++;
					// The spider spawns in a tighter ±1 square, just below the base height, unlike
					// the butterfly's ±3 by ±2 area above it.
					GameObject spider = CreateObstacle (EnemySpiderPrefab, new Vector3 (Random.Range (CenterPos.x- 1f, CenterPos.x+ 1f),
						transYPos - 0.099f ,
						Random.Range (CenterPos.z - 1f, CenterPos.z + 1)));
					GMScript.AddAnimationToList (spider);
					yield break;
				}
			} else {
				yield break;
			}
			yield return null;
		}
	}
	#endregion

	#region enable flowers
	void CreateFlowerAfterDelay(){
		CollectableCount ++;
		StartCoroutine (CreateFlower (Random.Range (2, 6)));
	}

	IEnumerator CreateFlower(float delay){
		float currentTime =  0;
		while (true) {
			if (GameManager.CurrentGameState == GameManager.GameState.InGame) {
				currentTime += Time.deltaTime;
			}
			if (GMScript.LevelNum == 2 && GameManager.CurrentGameState != GameManager.GameState.GameOver) {
				if (currentTime >= delay) {
					if (ActualCollectableCount >= TotalCollectableCount) {
						yield break;
					}
					ActualCollectableCount++;
					GameObject flower = CreateObstacle (FlowerPrefab, new Vector3 (Random.Range (CenterPos.x - 1.1f, CenterPos.x + 1.1f),
						               transYPos - 0.04f,
						               Random.Range (CenterPos.z - 0.65f, CenterPos.z + 0.65f)));
					// The flower starts flat and grows to a Y scale of 0.5 over 0.8 seconds.
					flower.transform.localScale = new Vector3 (flower.transform.localScale.x, 0, flower.transform.localScale.z);
					flower.transform.DOScaleY (0.5f, 0.8f);
					yield break;
				}
			} else {
				yield break;
			}
			yield return null;
		}

	}
	#endregion

	#region enable EnemyFlower
	void CreateEnemyFlowerAfterDelay(){
		EnemyCollectableCount ++;
		StartCoroutine (CreateEnemyFlower (Random.Range (2, 6)));
	}

	IEnumerator CreateEnemyFlower(float delay){
		float currentTime =  0;
		while (true) {
			if (GameManager.CurrentGameState == GameManager.GameState.InGame) {
				currentTime += Time.deltaTime;
			}
			if (GMScript.LevelNum == 2 && GameManager.CurrentGameState != GameManager.GameState.GameOver) {
				if (currentTime >= delay) {
					if (ActualEnemyCollectableCount >= TotalEnemyCollectableCount) {
						yield break;
					}
					ActualEnemyCollectableCount++;
					GameObject flower = CreateObstacle (EnemyFlowerPrefab, new Vector3 (Random.Range (CenterPos.x - 1.1f, CenterPos.x + 1.1f),
						               transYPos - 0.04f,
						               Random.Range (CenterPos.z - 0.8f, CenterPos.z + 0.8f)));
					flower.transform.localScale = new Vector3 (flower.transform.localScale.x, 0, flower.transform.localScale.z);
					flower.transform.DOScaleY (0.5f, 0.8f);
					yield break;
				}
			} else {
				yield break;
			}
			yield return null;
		}

	}
	#endregion

	#region honey

	void CreateHoneyAfterDelay(){
		CollectableCount ++;
		StartCoroutine (CreateHoney (Random.Range (2, 6)));
	}

	IEnumerator CreateHoney(float delay){
		float currentTime =  0;
		while (true) {
			if (GameManager.CurrentGameState == GameManager.GameState.InGame) {
				currentTime += Time.deltaTime;
			}
			if (GMScript.LevelNum == 3 && GameManager.CurrentGameState != GameManager.GameState.GameOver) {
				if (currentTime >= delay) {
					if (ActualCollectableCount >= TotalCollectableCount) {
						yield break;
					}
					ActualCollectableCount++;
					GameObject honey = CreateObstacle (HoneyPrefab, new Vector3 (Random.Range (CenterPos.x- 1f, CenterPos.x+ 1f),
						               transYPos + 0.32f,
						               Random.Range (CenterPos.z - 1f, CenterPos.z + 1)));
					honey.transform.localScale = new Vector3 (honey.transform.localScale.x, 0, honey.transform.localScale.z);
					// The tween target is the honey's own X scale, so it ends with matching X and
					// Y scale.
					honey.transform.DOScaleY (honey.transform.localScale.x, 0.8f);
					GMScript.AddAnimationToList (honey);
					yield break;
				}
			} else {
				yield break;
			}
			yield return null;
		}

	}
	#endregion

	#region enable EnemyBee
	void CreateEnemyBeeAfterDelay(){
		EnemyCollectableCount ++;
		StartCoroutine (CreateEnemyBee (Random.Range (2, 6)));
	}

	IEnumerator CreateEnemyBee(float delay){
		float currentTime =  0;
		while (true) {
			if (GameManager.CurrentGameState == GameManager.GameState.InGame) {
				currentTime += Time.deltaTime;
			}
			if (GMScript.LevelNum == 3 && GameManager.CurrentGameState != GameManager.GameState.GameOver) {
				if (currentTime >= delay) {
					if (ActualEnemyCollectableCount >= TotalEnemyCollectableCount) {
						yield break;
					}
					ActualEnemyCollectableCount++;
					// Unlike honey, the bee is not added to the animation list.
					GameObject obj = CreateObstacle (EnemyBeePrefab, new Vector3 (Random.Range (CenterPos.x- 1f, CenterPos.x+ 1f),
						transYPos + 0.35f,
						Random.Range (CenterPos.z -1f, CenterPos.z + 1)));
					yield break;
				}
			} else {
				yield break;
			}
			yield return null;

		}


	}
	#endregion

	#region fish
	void CreateFishAfterDelay(){
		CollectableCount ++;
		StartCoroutine (CreateFish (Random.Range (2, 6)));
	}

	IEnumerator CreateFish(float delay){
		float currentTime =  0;
		while (true) {
			if (GameManager.CurrentGameState == GameManager.GameState.InGame) {
				currentTime += Time.deltaTime;
			}
			if (GMScript.LevelNum == 4 && GameManager.CurrentGameState != GameManager.GameState.GameOver) {
				if (currentTime >= delay) {
					if (ActualCollectableCount >= TotalCollectableCount) {
						yield break;
					}
					ActualCollectableCount++;

					// The int range 1 to 4 yields 1, 2 or 3, picking one of the three fish places
					// with equal chance.
					int bonNum = Random.Range (1, 4);
					Vector3 pos = Vector3.zero;
					if (bonNum == 1) {
						pos = FishPlace_1.position;
					} else {
						pos = (bonNum == 2) ? FishPlace_2.position : FishPlace_3.position;
					}
					GameObject obj = CreateObstacle (FishPrefab, pos);
					GMScript.AddAnimationToList (obj);
					yield break;
				}
			} else {
				yield break;
			}
			yield return null;
		}

	}
	#endregion

	#region enable EnemyFish
	void CreateEnemyFishAfterDelay(){
		EnemyCollectableCount ++;
		StartCoroutine (CreateEnemyFish (Random.Range (2, 6)));
	}

	IEnumerator CreateEnemyFish(float delay){
		float currentTime =  0;
		while (true) {
			if (GameManager.CurrentGameState == GameManager.GameState.InGame) {
				currentTime += Time.deltaTime;
			}
			if (GMScript.LevelNum == 4 && GameManager.CurrentGameState != GameManager.GameState.GameOver) {
				if (currentTime >= delay) {
					if (ActualEnemyCollectableCount >= TotalEnemyCollectableCount) {
						yield break;
					}
					ActualEnemyCollectableCount++;
					int bonNum = Random.Range (1, 4);
					Vector3 pos = Vector3.zero;
					if (bonNum == 1) {
						pos = FishPlace_1.position;
					} else {
						pos = (bonNum == 2) ? FishPlace_2.position : FishPlace_3.position;
					}
					GameObject obj = CreateObstacle (EnemyFishBeePrefab, pos);
					GMScript.AddAnimationToList (obj);
					yield break;
				}
			} else {
				yield break;
			}
			yield return null;
		}

	}
	#endregion

	public void DecCollectableCount(){
		// Both counters fall together and only while the booked count is above zero, so a repeated
		// call cannot push them below zero.
		if (CollectableCount> 0) {
			CollectableCount --;
			ActualCollectableCount --;
		}
	}

	public void DecEnemyCollectableCount(){
		if (EnemyCollectableCount > 0) {
			EnemyCollectableCount--;
			ActualEnemyCollectableCount --;
		}
	}

	/// <summary>
	/// Resets all four counters at once; coroutines that are still waiting keep running and can
	/// still spawn.
	/// </summary>
	public void ClearCounters(){
		ActualCollectableCount=0;
		CollectableCount=0;
		EnemyCollectableCount =0;
		ActualEnemyCollectableCount=0;
	}
	/// <summary>
	/// Creates three stars at Pos, each with its own random arc.
	/// </summary>
	public void ThroughStars(Vector3 Pos){
		for (int index = 0; index < 3; index++) {
			GameObject star = Instantiate (StarPrefab, Pos, Quaternion.identity) as GameObject;
			StartCoroutine (AnimateStar (star.transform));
			// Assigning parent keeps the world position, so the star stays at Pos.
			star.transform.parent = transform;
		}
	}
	IEnumerator AnimateStar(Transform trans){
		// The int range gives a start angle of 90 to 134 degrees, in radians.
		float angle = (Random.Range (90, 135)) * Mathf.PI / 180;
		// Each horizontal radius gets a random sign, so stars spread to both sides.
		float radius1 = ((Random.Range(0,2)==0) ? 1 : -1) * Random.Range (0.012f, 0.04f);
		float radius2 = ((Random.Range(0,2)==0) ? 1 : -1) * Random.Range (0.012f, 0.04f);
		float radius3 = Random.Range (0.009f, 0.04f);
		float angleInc = Random.Range (4.5f, 5.2f);
		float easingVar = 1;
		Collect collectScript = trans.gameObject.GetComponent<Collect> ();
		while (true) {
			// Stops if the star was destroyed or its Collect component sets stopMoving. A star
			// without Collect would throw when this is read.
			if (trans == null)
				break;
			if (collectScript.stopMoving == true)
				break;
			angle += angleInc * Time.deltaTime * easingVar;
			// The offsets are added once per frame without deltaTime, so the distance a star
			// travels depends on how many frames the arc takes.
			float xPos = trans.localPosition.x + Mathf.Cos (angle) * radius1;
			float zPos = trans.localPosition.z + Mathf.Cos (angle) * radius2;
			float yPos = trans.localPosition.y + Mathf.Sin (angle) * radius3;
			trans.localPosition = new Vector3 (xPos, yPos, zPos);
			// For example, starting at 90 degrees with angleInc 5 rad/s, the arc covers about 2.36
			// radians and ends after roughly 0.47 seconds.
			if (angle * 180 / Mathf.PI >= 225) {
				break;
			}
			yield return null;
		}
	}


	/// <summary>
	/// Uses the level centre's local position, matching CreateObstacle's local placement; the
	/// height offsets are added to transYPos.
	/// </summary>
	public void SetTransformPosition(){
		switch (GMScript.LevelNum) {
		case 1:
			CenterPos = CenterTrans_1.localPosition;
			transYPos = CenterPos.y;
			break;
		case 2:
			CenterPos = CenterTrans_2.localPosition;
			transYPos = CenterPos.y;
			break;
		case 3:
			CenterPos = CenterTrans_3.localPosition;
			transYPos = CenterPos.y;
			break;
		case 4:
			CenterPos = CenterTrans_4.localPosition;
			transYPos = CenterPos.y;
			break;
		}
	}
}
