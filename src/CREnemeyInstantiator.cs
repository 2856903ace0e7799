/*
 * Spawns one randomly chosen enemy prefab at this spot when the player first enters the trigger,
 * and parents it here. After a restart clears the detection flag, a new player entry reactivates
 * that same enemy and tells it to attack. The prefab comes from a weighted random draw over
 * enemyPropArr. Restart hides the enemy and forwards the restart to its controller, and pause
 * requests are passed on to that controller. Start deactivates the spawner when its parent
 * environment item is a start block.
 */
using UnityEngine;
using System.Collections;

public class CREnemeyInstantiator : MonoBehaviour {

	internal int levelIndex;
	private Animator animCntEnemy;
	private Transform transEnemy;
	private GameObject Enemy; 

	public GameObject EnemySkeleton;
	public GameObject EnemyGhost;
	public GameObject EnemyRockGolem;
	public GameObject EnemyPlantMonster;

	/// <summary>
	/// Weights for indices 0 to 3 as mapped in SelectRandomEnemy; they sum to 1.00, so each is
	/// directly the chance of that enemy.
	/// </summary>
	private float[] enemyPropArr = new float[] {0.25f, 0.23f, 0.26f, 0.26f};

	private bool playerWasDetected;
	private Coroutine movingCoroutine;

	private GameObject tempEnemy;

	private CastleRaiderEnemyControllers enemyController;
	private CastleRaiderEnviromentItem enviromentItem; 

	void OnEnable(){
	}

	void OnDisable(){
	}

	// Use this for initialization
	void Start () {
		enviromentItem = GetComponentInParent<CastleRaiderEnviromentItem> ();
		if (enviromentItem.isStartBlock)
			gameObject.SetActive (false);
	}


	void OnTriggerEnter(Collider col){
		if (col.CompareTag ("Player") && !playerWasDetected) {
			
			// An enemy spawned by an earlier entry is reused, shown again and told to attack,
			// instead of spawning another.
			if (enemyController != null) {
				tempEnemy.SetActive (true);
				enemyController.ActivateAttack ();
			} else {
				ShowEnemy ();
			}
		} else if (col.CompareTag ("Enemy")) {
			StopEnemyMovement ();
		}
	}

	/// <summary>
	/// StopCoroutine needs a non-null handle, so it is called only when movingCoroutine is set.
	/// </summary>
	private void StopEnemyMovement(){
		if (movingCoroutine != null)
			StopCoroutine (movingCoroutine);
		movingCoroutine = null;
	}

	IEnumerator MovePlayerForward (){
		while (true) {
			while (enemyController.isStartAttacking) {
				yield return null;
			}
			transEnemy.position -= new Vector3 (0, 0, Time.deltaTime * 3);
			yield return null;
		}
	}

	public void ShowEnemy(){		
		// A set tempEnemy means an enemy already exists, so a second call spawns nothing.
		if (tempEnemy == null) {
			playerWasDetected = true;
			SelectRandomEnemy ();

			tempEnemy = Instantiate (Enemy , transform.position, Quaternion.Euler (0, -180, 0)) as GameObject;
			transEnemy = tempEnemy.transform;
			transEnemy.parent = transform;
			animCntEnemy = tempEnemy.GetComponent<Animator> ();
			enemyController = tempEnemy.GetComponent<CastleRaiderEnemyControllers> ();
		}
	}

	private void SelectRandomEnemy(){
		int indexRandom = (int)GetRandomByProb (enemyPropArr);

		switch (indexRandom) {
		case 0:
			Enemy = EnemySkeleton;
			break;
		case 1:
			Enemy = EnemyGhost;
			break;
		case 2:
			Enemy = EnemyPlantMonster;
			break;
		case 3:
			Enemy = EnemyRockGolem;
			break;
		}
	}

	public void HideEnemy(){
	}

	public void CastelRaiderGameManager_OnGameRestart(){
		playerWasDetected = false;
		if (tempEnemy != null)
			tempEnemy.SetActive (false);

		if (enemyController != null)
			enemyController.CastelRaiderGameManager_OnGameRestart ();
	}

	public void PauseEnemyAnimation(bool isPause){
		if (enemyController != null)
			enemyController.PauseEnemy (isPause);
	}

	float GetRandomByProb(float[] probs) {
	    float total = 0;

	    foreach (float elem in probs) {
	        total += elem;
	    }

	    // Draws a point in the range from 0 to total and walks the weights, subtracting each until
	    // the point falls inside one; e.g. 0.40 is not below 0.25, leaving 0.15, which is below
	    // 0.23, giving index 1.
	    float randomPoint = Random.value * total;

	    for (int i= 0; i < probs.Length; i++) {
	        if (randomPoint < probs[i]) {
	            return i;
	        } else {
	            randomPoint -= probs[i];
	        }
	    }
	    // A point equal to total, possible because Random.value can return 1, or a rounding
	    // leftover falls through to the last index.
	    return probs.Length - 1;
	}
}
