/*
 * Tracks in-game progress and drives the HUD. Collected items fill a slider and add to a score
 * that is shown on both the main screen and the end screen. Start waits one second before it looks
 * up scene objects by path, so the slider, gem icons, chef gem and score texts stay unset until
 * then. When the count reaches TotalCollectablesCount, a gem is handed over through the chef after
 * a delay. The third gem either schedules the next level or starts the win sequence. An enemy hit
 * removes one item and 30 points, and an empty count then ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CustomTypes;

public class GameUIScript : MonoBehaviour {
	public Transform MyticalIslandMainParent;
	private GameManager GMScript;
	/// <summary>
	/// Static, so every instance shares one count. GemEaten raises it and ClearGems sets it back to
	/// 0.
	/// </summary>
	public static int NumOfGemsEaten = 0;

	private Transform IslandTrans,ChefGem,PlayerTrans,CenterTrans;
	public AudioClip EatGemClip;
	public AudioClip PowerDown,CollectStar;
	private Transform GemsCon,MainCanvasUI;
	private Slider BarSlider;
	private int NumOfButterFliesCollected;
	private Text ScoreText,EndMenuScoreText;
	private int Score;
	/// <summary>
	/// Items needed for one gem. UpdateMeter also divides by it to get the slider fill.
	/// </summary>
	public int TotalCollectablesCount = 1;
	public Transform UIStarPrefab;


	void Start () {
		StartCoroutine(InitializeReferences ());
	}

	public int GetScore(){
		return Score;
	}

	public void SetScore(int score){
		Score = score;
		UpdateScoreText ();
	}

	public IEnumerator InitializeReferences(){
		// Update skips the slider while BarSlider is still unset, so nothing moves during this
		// one-second wait.
		yield return new WaitForSeconds (1);

		MyticalIslandMainParent = GameObject.Find ("MysticalIslandEnviromentCreator").transform;
		IslandTrans = MyticalIslandMainParent.transform.Find ("MysticalIslandEnvirorment(Clone)");
		GMScript = GameMangerFinder.GMScript;
		ChefGem = GameObject.Find ("Chef/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Gem").transform;
		PlayerTrans = IslandTrans.Find("MysticalIslandPlayer").transform;
		MainCanvasUI = GameObject.Find ("UI").transform;
		ScoreText = MainCanvasUI.Find ("MainScreen/txtScore/txtScoreCounter").gameObject.GetComponent<Text> ();
		BarSlider = MainCanvasUI.Find("MainScreen/HealthContainer/SliderMask/HealthSlider").GetComponent<Slider>();
		EndMenuScoreText = MainCanvasUI.Find("EndScreen/txtFinalScore/txtFinalScoreCounter").gameObject.GetComponent<Text>();
		GemsCon = MainCanvasUI.Find ("MainScreen/JemContainer/HealthBG").transform;
		BarSlider.interactable = false;
		// Only Update moves the bar, because the player cannot drag it while it is not
		// interactable.
		BarSlider.value = 0;
	}

	///////////////////////////////////////////////// Slider handler ///////////////////////////////////////

	private float DesiredSliderValue;
	private float CurrentSliderValue;

	/// <summary>
	/// Sets only the target fill. Update then eases the bar toward it.
	/// </summary>
	private void UpdateMeter()
	{

		if (NumOfButterFliesCollected == 0) {
			DesiredSliderValue = 0;
			return;
		}
		// Example: 3 of 4 gives 0.75. Overshooting is possible, as with 6 of 4, which gives 1.5.
		float FinalNum = (1.0f * NumOfButterFliesCollected) / TotalCollectablesCount;
		DesiredSliderValue = FinalNum;

	}

	void Update()
	{
		if (BarSlider) {
			// The bar eases toward its target: with t = deltaTime*4, a 60 fps frame closes about
			// 6.7% of the remaining gap. It approaches the target ever more slowly and never lands
			// on it exactly.
			CurrentSliderValue = Mathf.Lerp(BarSlider.value, DesiredSliderValue, Time.deltaTime*4);
			BarSlider.value = CurrentSliderValue;
		}
	}
		
	// <summary>
	/// //////////////////////////////////// Animate Slider  /////////////////////////////////////
	/// </summary>
	/// <returns>The slider smoothly.</returns>
	/// <param name="newNum">New number.</param>
	private IEnumerator UpdateMeterSmoothly(float newNum)
	{
		// Steps 0.02 per frame and stops once inside 0.05 of newNum, without writing that last
		// value. Example: from 0 to 0.5 it writes 0.44 last, because 0.46 falls inside the band.
		float curValue = BarSlider.value;
		bool IsInc = false;

		if (curValue < newNum) {

			while (true) {
				curValue += 0.02f;
				if (curValue > newNum - 0.05f && curValue < newNum + 0.05f)
					break;
				BarSlider.value = curValue;
				yield return null;
			}

		} else {
		
			while (true) {
				curValue -= 0.02f;
				if (curValue > newNum - 0.05f && curValue < newNum + 0.05f)
					break;
				BarSlider.value = curValue;
				yield return null;
			}

		}
			

	}

	/// <summary>
	/// The star spawns at the screen point of a world position and grows for 0.4 s. It then fades
	/// over 4 s while flying to the score in 1 s, and is destroyed when the flight ends. The 2 s
	/// Destroy also removes it.
	/// </summary>
	public void AnimateStar(Vector3 pos){
		Transform trans = Instantiate (UIStarPrefab);
		trans.SetParent (MainCanvasUI);
		trans.position = Camera.main.WorldToScreenPoint (pos);
		trans.localScale = Vector3.zero;
		Destroy (trans.gameObject,2);
		trans.DOScale (Vector3.one, 0.4f).SetEase(Ease.Linear).OnComplete (()=>{
			
			trans.GetComponent<Image> ().DOFade (0,4);
			trans.DOMove(ScoreText.gameObject.transform.position,1,false).SetEase(Ease.InQuad).OnComplete (()=>{
				Destroy(trans.gameObject);
			});
		});

	}

	///////////////////////////////////////////// Gem Logic ////////////////////////////////////////

	private void UpdateGemText()
	{
		// Shows Jem1 to Jem3 to match the current count and sets that icon's scale back to one.
		switch(NumOfGemsEaten)
		{
		case 1: GemsCon.Find("Jem1").gameObject.SetActive(true); break;
		case 2: GemsCon.Find("Jem2").gameObject.SetActive(true); break;
		case 3: GemsCon.Find("Jem3").gameObject.SetActive(true); break;
		}
		GemsCon.Find ("Jem"+NumOfGemsEaten).transform.localScale = Vector3.one;
	}

	public void IncNumOfButterFlies(int num)
	{
		// Increments are accepted while the count is at most three times the target. With a target
		// of 4, that means up to 12.
		if (NumOfButterFliesCollected <= TotalCollectablesCount * 3) {
			NumOfButterFliesCollected += num;
			UpdateMeter();
		}
		// Each call made at or above the target schedules its own CollectAll.
		if (NumOfButterFliesCollected >= TotalCollectablesCount) {
			Debug.Log ("gem");
			Invoke ("CollectAll",0.75f);
		}
	}

	/// <summary>
	/// Passes the number of gems already eaten, which picks the chef's gem model, and then empties
	/// the collectable count.
	/// </summary>
	private void CollectAll(){
		GiveGem (NumOfGemsEaten);
		ClearButterFliesNum ();
	}


	public void GiveGem(int gemNum)
	{
		// Leaving InGame makes the InGame checks in the enemy, net and hit code stop acting. They
		// resume once HideChef or NextLevel sets InGame again.
		if (GameManager.CurrentGameState != GameManager.GameState.InGame)
			return;
		GameManager.CurrentGameState = GameManager.GameState.ChefGiveGem;
		ChefGem.gameObject.SetActive (true);
		ChefGem.Find ("Gem-1").gameObject.SetActive (false);
		ChefGem.Find ("Gem-2").gameObject.SetActive (false);
		ChefGem.Find ("Gem-3").gameObject.SetActive (false);
		// Shows the next gem, capped at the third. With 0 eaten it shows Gem-1; with 2 or more it
		// shows Gem-3.
		ChefGem.Find ("Gem-"+(gemNum < 3 ? gemNum + 1:3)).gameObject.SetActive (true);
		 
		GemEaten ();

	}

	public void EatStar(Transform trans){
		AnimateStar (trans.position);
		// Each star is worth 10 points.
		Score += 10;
		UpdateScoreText ();
		SoundManager.Instance.PlaySound (CollectStar, 1, 0.5f);
	}

	/// <summary>
	/// Removes one item and 30 points, with the score floored at 0 (25 becomes 0). For an enemy
	/// hit, an empty count ends the game, even when it was already empty before the call.
	/// </summary>
	public void DecNumOfButterFlies(bool IsGardner)
	{
		if (NumOfButterFliesCollected > 0) {
			SoundManager.Instance.PlaySound (PowerDown, 1, 0.8f);
			NumOfButterFliesCollected --;
			if (Score >= 30)
				Score = Score - 30;
			else
				Score = 0;
			UpdateScoreText ();
			UpdateMeter();
		}
		if (IsGardner && NumOfButterFliesCollected <= 0) {
			GameOver ();
		}
	}
			
	/// <summary>
	/// Collectable spawning and the player stop first. Then the game pauses and the state becomes
	/// GameOver before the end panel and its audio appear.
	/// </summary>
	private void GameOver()
	{
		GMScript.CollectablesManagerScript.CancellAllInvokes ();
		PlayerTrans.gameObject.GetComponent<PlayerMovement> ().StopPlayer ();
		GMScript.PauseGame ();
		GameManager.CurrentGameState = GameManager.GameState.GameOver;
		DetectorManager.Instance.localUIController.ActivateUIPanelByType (UIPanelType.EndPanel);
		GeneralAudioManager.Instance.PlayGameOverAudio ();
	}

	/// <summary>
	/// LevelNum 1 to 4 picks the enemy. Any other value does nothing.
	/// </summary>
	public void ResetPositionForEnemy(){
		switch(GMScript.LevelNum)
		{
		case 1:GMScript.Gardner.GetComponent <GardnerController> ().ResetPosition (); break;
		case 2:GMScript.Forester.GetComponent <GardnerController> ().ResetPosition (); break;
		case 3:GMScript.Bear.GetComponent <GardnerController> ().ResetPosition (); break;
		case 4:GMScript.Crocodile.GetComponent <CrocodileController> ().ResetPosition (); break;
		}
	}

	/// <summary>
	/// The slider eases back to empty through Update.
	/// </summary>
	public void ClearButterFliesNum()
	{
		DesiredSliderValue = 0;
		NumOfButterFliesCollected = 0;
		UpdateMeter();
	}

	/// <summary>
	/// Hides the HUD gem icons and the chef's gem models, and sets the shared gem count back to 0.
	/// </summary>
	public void ClearGems()
	{
		GemsCon.Find ("Jem1").gameObject.SetActive (false);
		GemsCon.Find ("Jem2").gameObject.SetActive (false);
		GemsCon.Find ("Jem3").gameObject.SetActive (false);


		ChefGem.Find ("Gem-1").gameObject.SetActive (false);
		ChefGem.Find ("Gem-2").gameObject.SetActive (false);
		ChefGem.Find ("Gem-3").gameObject.SetActive (false);
		NumOfGemsEaten = 0;
	}

	public void GemEaten()
	{
		NumOfGemsEaten ++;
		UpdateGemText ();
		// The chef is shown for every gem except the third gem on level 4.
		if(GMScript.LevelNum != 4 || NumOfGemsEaten != 3)
			GMScript.ShowChef (false, true);
		SoundManager.Instance.PlaySound (EatGemClip, 2, 0.9f);
		// After the third gem, levels below 4 move on to NextLevel after 5 s, and level 4 starts
		// the win sequence at once.
		if (NumOfGemsEaten == 3) {
			int FinalScore = GMScript.GetFinalScore ();

			GeneralAudioManager.Instance.PlayWinAudio();
			if (GMScript.LevelNum < 4) {
				Invoke ("NextLevel", 5);
			} else {
				Debug.Log("show congratulations screen here");
				DetectorManager.Instance.StartWinSequence();
			}
			
		}
	}


	/// <summary>
	/// The state goes back to InGame before the game resumes, so the gated scripts act again. The
	/// level number rises before the scene changes.
	/// </summary>
	private void NextLevel()
	{
		ClearButterFliesNum ();
		GameManager.CurrentGameState = GameManager.GameState.InGame;
		GMScript.ResumeGame ();
		GMScript.LevelNum ++;
		GMScript.TransformToNextLevel ();
		ClearGems ();
	}

	/// <summary>
	/// Both texts are always written together, so the end screen shows the current score.
	/// </summary>
	private void UpdateScoreText(){
		EndMenuScoreText.text = Score + "";
		ScoreText.text = Score + "";
	}


	/// <summary>
	/// Each frame lowers alpha by 0.05 and lerps toward newPos. It snaps to newPos after 3 s or
	/// once within 0.04 on x and y.
	/// </summary>
	private IEnumerator Animate(Vector3 newPos, Transform ObjToMove){
		float time = 0;
		float op = 1;
		while (true) {
			ObjToMove.GetComponent<MeshRenderer> ().material.color = new Color(ObjToMove.GetComponent<MeshRenderer>().material.color.r, ObjToMove.GetComponent<MeshRenderer>().material.color.g, ObjToMove.GetComponent<MeshRenderer>().material.color.b, op-=0.05f);
			ObjToMove.position = Vector3.Lerp (ObjToMove.position, newPos, Time.deltaTime*2);
			time += Time.deltaTime;
			if (time >= 3 || (ObjToMove.position.x >= newPos.x-0.04f && ObjToMove.position.x <= newPos.x+0.04f
				&& ObjToMove.position.y >= newPos.y-0.04f && ObjToMove.position.y <= newPos.y+0.04f)) {
				ObjToMove.position = newPos;
				break;
			}
			yield return null;
		}
	}
}
