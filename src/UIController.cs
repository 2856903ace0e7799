/*
 * Drives the game's Unity UI screens. Buttons wired in Start call handlers that either ask
 * DetectorManager to change game state or request a panel through ActivateUIPanelByType. Each
 * request runs AnimateUIElementsByPannel as a coroutine, which usually waits for the previous
 * panel to shrink away through DeactivateLastPanelByType and then pops the new panel's children in
 * with staggered DOTween scale tweens, keeping BlockPanel active until it finishes. Shared flags
 * (isStartUIHidden, waitingForTutorial, isBtnCloseTutClicked, isStartTouch, isPauseActive)
 * sequence the tutorial, start-touch and settings flows. SwitchUIElementsTextures reskins sprites,
 * fonts and colours for a target type.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening.Plugins;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One MonoBehaviour owns all panel references, their show and hide animations, the per-target
/// skinning and every button handler, so panel state lives only in the fields below and in the
/// active flags and scales of the referenced GameObjects.
/// </summary>
public class UIController : MonoBehaviour {

	internal bool isTutorialShown = false;
	/// <summary>
	/// Set by the tutorial close button and polled each frame by WaitForTutorialClose, which resets
	/// it to false so the next tutorial waits for a fresh click.
	/// </summary>
	private bool isBtnCloseTutClicked = false;
	/// <summary>
	/// Set when a Tutorial panel is requested and cleared when the tutorial closes; while it is
	/// true, the GameCounter transition turns TutorialUI back on so the tutorial stays visible
	/// behind the game panel.
	/// </summary>
	private bool waitingForTutorial = false;
	/// <summary>
	/// ShowStartTouch waits until this becomes true, then resets it to false, so each call of that
	/// coroutine needs its own touch.
	/// </summary>
	internal bool isStartTouch = false;
	/// <summary>
	/// Turned on at the start of every AnimateUIElementsByPannel run and off at its end, covering
	/// the screen while panels are mid-transition.
	/// </summary>
	public GameObject BlockPanel;
	/// <summary>
	/// Becomes true once the start panel has been hidden by DeactivateLastPanelByType and false
	/// again after it animates back in; the Tutorial transition waits on it so the tutorial never
	/// pops up over the start panel.
	/// </summary>
	private bool isStartUIHidden = false;
	/// <summary>
	/// True between the pause button and leaving the pause menu; the settings back button reads it
	/// to decide whether to return to the pause menu or to the start panel.
	/// </summary>
	private bool isPauseActive = false;

	/// <summary>
	/// Handle for EndPanel and GameCounter transitions; the four handles let IneruptAnimation stop
	/// a transition in flight. A handle is not cleared when its coroutine ends normally, so
	/// IneruptAnimation also disables all panels for any handle stored since its last call.
	/// </summary>
	private Coroutine animatCor;
	private Coroutine animTut;
	private Coroutine animHomeReset;
	private Coroutine animUIDefault;

	public Button btnPlay, BtnLeaderBoard, BtnPause, btnContinuePause, btnRestartPause, btnSettingsPause, btnHomePause, btnRestartEndLevel, btnHomeEndLevel, btnTutorialClose, btnReplayWin, btnleaderboardWin, btnHomeWin, btnSettingsHome, btnMusicEffect, btnSoundEffect, btnBackSettings, btnCredits;
	public GameObject StartUI, mainUI, PauseUI, EndUI, startMessageUI, TutorialUI, winScreenUI, settingsUI, CreditsScreen, GoalsCounter, GoalsEffects, NoInternetPopUp;
	public Image imgLogo, imgBtnStart, igmBtnSettingsHome, imgBtnLeaderBoard, imgBtnPause, imgBtnContinue, imgBtnReplay, imgBtnSettingsHome, imgBtnSettingsPause, imgBtnHome, imgBtnReplayEnd, imgBtnHomeEnd, imgHealthBG, imgHealthSlider, imgHealthIcon, imgJimBackground, imgJim1, imgJim2, imgJim3, imgTutorial, imgBtnClose, imgBtnLeaderboardWin, imgBtnReplayWin, imgBtnHomeWin, imgBtnMusicEffect, imgBtnSoundEffect, imgBtnSettingsBack, imgBtnCredits, imgOverLay, imgBtnBackLeaderBoard;
	public Slider sldrHealth;
	public Text txtScoreMainStatic, txtScoreMain, txtScoreEndStatic, txtScoreEnd, txtGameOver, txtLevelNumb, txtWin, txtScoreWinStatic, txtScoreWin, txtStartMessage, txtSettings;
	public Font fntMysticalIsland, fntCastleRaider, fntBrainFreeze, fntLOL;

	/// <summary>
	/// Only ever set to StartPanel in this class, so after the first LoadGameUIByTargetType call
	/// later calls skip reskinning and replay the start panel.
	/// </summary>
	internal CustomTypes.UIPanelType activePanel = CustomTypes.UIPanelType.Idle;
	/// <summary>
	/// Text labels of the buttons gathered in Start, restyled as a group by
	/// SwitchUIElementsTextures; the pause and tutorial close buttons are not in it.
	/// </summary>
	private List<Text> lstButtonsText = new List<Text>();
	/// <summary>
	/// Per-target sprite sets filled in the Inspector; lookups match gameType against the target
	/// type and then elementType within lstGameSprites.
	/// </summary>
	public List<CustomTypes.UIGameContainer> lstGameUI = new List<CustomTypes.UIGameContainer>();

	/// <summary>
	/// Wires every button to its handler and collects button labels; GetComponentInChildren(true)
	/// also finds labels on inactive children, so labels are gathered even while their panel is
	/// off.
	/// </summary>
	void Start () {
			btnPlay.onClick.AddListener(btnPlay_OnClick); lstButtonsText.Add(btnPlay.GetComponentInChildren<Text>(true));
			BtnLeaderBoard.onClick.AddListener(BtnLeaderBoard_OnCLick); lstButtonsText.Add(BtnLeaderBoard.GetComponentInChildren<Text>(true));
			BtnPause.onClick.AddListener(BtnPause_OnClick);
			btnContinuePause.onClick.AddListener(btnContinuePause_OnCLick); lstButtonsText.Add(btnContinuePause.GetComponentInChildren<Text>(true));
			btnRestartPause.onClick.AddListener(btnRestartPause_OnClick); lstButtonsText.Add(btnRestartPause.GetComponentInChildren<Text>(true));
			btnSettingsPause.onClick.AddListener(btnSettingsPause_OnClick); lstButtonsText.Add(btnSettingsPause.GetComponentInChildren<Text>(true));
			btnSettingsHome.onClick.AddListener(BtnSettingsHome_OnCLick); lstButtonsText.Add(btnSettingsHome.GetComponentInChildren<Text>(true));
			btnHomePause.onClick.AddListener(btnHomePause_OnClick); lstButtonsText.Add(btnHomePause.GetComponentInChildren<Text>(true));
			btnRestartEndLevel.onClick.AddListener(btnRestartEndLevel_OnClick); lstButtonsText.Add(btnRestartEndLevel.GetComponentInChildren<Text>(true));
			btnHomeEndLevel.onClick.AddListener(btnHomeEndLevel_OnClick); lstButtonsText.Add(btnHomeEndLevel.GetComponentInChildren<Text>(true));
			btnTutorialClose.onClick.AddListener(btnTutorialClose_Click);
			btnReplayWin.onClick.AddListener(BtnReplayWin_OnClick); lstButtonsText.Add(btnReplayWin.GetComponentInChildren<Text>(true));
			btnleaderboardWin.onClick.AddListener(btnleaderboardWin_OnClick); lstButtonsText.Add(btnleaderboardWin.GetComponentInChildren<Text>(true));
			btnHomeWin.onClick.AddListener(btnHomeWin_OnClick); lstButtonsText.Add(btnHomeWin.GetComponentInChildren<Text>(true));
			btnMusicEffect.onClick.AddListener(BtnMusicEffect_OnClick); lstButtonsText.Add(btnMusicEffect.GetComponentInChildren<Text>(true));
			btnSoundEffect.onClick.AddListener(BtnSoundEffect_OnClick); lstButtonsText.Add(btnSoundEffect.GetComponentInChildren<Text>(true));
			btnBackSettings.onClick.AddListener(BtnBackSettings_OnCLick); lstButtonsText.Add(btnBackSettings.GetComponentInChildren<Text>(true));
			btnCredits.onClick.AddListener(BtnCredits_OnClick); lstButtonsText.Add(btnCredits.GetComponentInChildren<Text>(true));
		}

		/// <summary>
		/// On the first call (panel still Idle) the UI is reskinned for targetType and the start
		/// panel animates in; on later calls the stored panel is animated again with the current
		/// skin.
		/// </summary>
		public void LoadGameUIByTargetType(CustomTypes.TargetType targetType) {
			if(activePanel == CustomTypes.UIPanelType.Idle) {
				SwitchUIElementsTextures(targetType);
				ActivateUIPanelByType(CustomTypes.UIPanelType.StartPanel);
			} else {
				ActivateUIPanelByType(activePanel);
			}
		} // LoadGameUIByTargetType

		#region TO ANIMATE UI
		/// <summary>
		/// Starts the transition coroutine and keeps its handle in one of four fields by panel
		/// group so IneruptAnimation can stop it. For example, HomePause goes into animHomeReset,
		/// while StartPanel, PausePanel, GamePanel and the settings panels fall to the last branch
		/// and keep no handle, so they cannot be interrupted.
		/// </summary>
		public void ActivateUIPanelByType(CustomTypes.UIPanelType panelType) {
			if(panelType == CustomTypes.UIPanelType.EndPanel || panelType == CustomTypes.UIPanelType.GameCounter) { //Coroutine to wait to show char to deactivate pannel
				animatCor = StartCoroutine(AnimateUIElementsByPannel(panelType));
			} else if(panelType == CustomTypes.UIPanelType.Tutorial) {
				animTut = StartCoroutine(AnimateUIElementsByPannel(panelType));
			} else if(panelType == CustomTypes.UIPanelType.HomeLoose || panelType == CustomTypes.UIPanelType.HomePause || panelType == CustomTypes.UIPanelType.HomeWin) {
				animHomeReset = StartCoroutine(AnimateUIElementsByPannel(panelType));
			} else if(panelType == CustomTypes.UIPanelType.GamePanelLoos || panelType == CustomTypes.UIPanelType.GamePanelPauseReplay) {
				animUIDefault = StartCoroutine(AnimateUIElementsByPannel(panelType));
			}else {
				StartCoroutine(AnimateUIElementsByPannel(panelType));
			}
		} // ActivateUIPanelByType

		/// <summary>
		/// Stops any tracked transition and, if one was found, switches all panels off.
		/// StopCoroutine does not kill DOTween tweens already started, and a
		/// DeactivateLastPanelByType run started with its own StartCoroutine keeps going, so panels
		/// can still change scale or turn off after this returns.
		/// </summary>
		public void IneruptAnimation() {
			if(animatCor != null) {
				StopCoroutine(animatCor);
				animatCor = null;
				DisableAllPanels();
			}
			if(animTut != null) {
				StopCoroutine(animTut);
				animTut = null;
				DisableAllPanels();
			}
			if(animHomeReset != null) {
				StopCoroutine(animHomeReset);
				animHomeReset = null;
				DisableAllPanels();
			}
			if(animUIDefault != null) {
				StopCoroutine(animUIDefault);
				animUIDefault = null;
				DisableAllPanels();
			}
		} // IneruptAnimation

		/// <summary>
		/// Shows one panel. GetComponentsInChildren&lt;Transform&gt;() returns the panel root at
		/// index 0 followed by its active descendants depth-first, which is why every loop starts
		/// at 1 and picks children by index; reordering the hierarchy changes which objects
		/// animate. Each picked child scales to 1 after a delay that grows by 0.1 s per child, so
		/// items pop in one after another. Children must already sit at scale 0 from an earlier
		/// hide, otherwise nothing visible happens.
		/// </summary>
		private IEnumerator AnimateUIElementsByPannel(CustomTypes.UIPanelType panelType) {
			BlockPanel.SetActive(true);

			// The tutorial waits, frame by frame, until another transition has hidden the start
			// panel, then pops TutorialUI in over 0.15 s and returns early, skipping the
			// BlockPanel reset at the end.
			if(panelType == CustomTypes.UIPanelType.Tutorial) {
				waitingForTutorial = true;
				while(!isStartUIHidden)
					yield return null;
				TutorialUI.SetActive(true);
				TutorialUI.transform.DOScale(1f, .15f).SetEase(Ease.OutBack);
				BlockPanel.SetActive(false);
				yield break;
			}

			float delay = 0;
			Transform[] transChileds;
			switch(panelType) {
			// Animates the logo at index 1 plus every even index. With seven transforms, indices
			// 1, 2, 4 and 6 start at 0, 0.1, 0.2 and 0.3 s, delay ends at 0.4, and the coroutine
			// waits 0.45 s before marking the start panel shown.
			case CustomTypes.UIPanelType.StartPanel:
				StartUI.SetActive(true);
				transChileds = StartUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i == 1) { //Logo
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					} else if(i == 4 || i % 2 == 0) {
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				yield return new WaitForSeconds(delay + .05f);
				isStartUIHidden = false;
				activePanel = CustomTypes.UIPanelType.StartPanel;
				break;
			case CustomTypes.UIPanelType.GamePanel:
				// Waits for the pause menu to shrink away before the game panel returns; only
				// children 1, 8, 10 and 12 animate, the rest keep whatever scale they have.
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.PausePanel));
				mainUI.SetActive(true);
				transChileds = mainUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i == 1 || i == 8 || i == 10 || i == 12) {
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				BtnPause.interactable = true;
				break;
			case CustomTypes.UIPanelType.PausePanel:
				// The pause button is disabled while the pause menu is up and re-enabled by the
				// GamePanel or GamePanelPauseReplay transitions; odd indices animate here, at 0.15
				// s each.
				BtnPause.interactable = false;
				PauseUI.SetActive(true);
				transChileds = PauseUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i % 2 != 0) {
						transChileds[i].DOScale(1f, .15f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				break;
			case CustomTypes.UIPanelType.EndPanel:
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.GamePanel));
				EndUI.SetActive(true);
				transChileds = EndUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i % 2 == 0 || i == 1) {
						transChileds[i].DOScale(1f, .15f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				break;
			case CustomTypes.UIPanelType.GameCounter:
				// Re-shows TutorialUI when a tutorial is pending. Hiding the start panel below
				// sets isStartUIHidden, which in turn releases a waiting Tutorial coroutine.
				if(waitingForTutorial)
					TutorialUI.SetActive(true);
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.StartPanel));
				mainUI.SetActive(true);
				transChileds = mainUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i == 1 || i == 8 || i == 10 || i == 12) {
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				break;

			case CustomTypes.UIPanelType.WinScreen:
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.GamePanel));
				winScreenUI.SetActive(true);
				transChileds = winScreenUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					// Every child of the win screen animates, not a chosen subset, so with five
					// children the last starts after 0.4 s.
					transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
					delay += .1f;
				}
				break;
			case CustomTypes.UIPanelType.GamePanelWin:
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.WinScreen));
				mainUI.SetActive(true);
				transChileds = mainUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i == 1 || i == 8 || i == 10 || i == 12) {
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				break;
			case CustomTypes.UIPanelType.GamePanelLoos:
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.EndPanel));
				mainUI.SetActive(true);
				transChileds = mainUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i == 1 || i == 8 || i == 10 || i == 12) {
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				break;
			case CustomTypes.UIPanelType.HomeWin:
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.WinScreen));
				// mainUI is switched off directly rather than animated out, since the game panel
				// was already replaced by the win screen.
				mainUI.SetActive(false);
				StartUI.SetActive(true);
				transChileds = StartUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i == 1) { //Logo
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					} else if(i == 4 || i % 2 == 0) {
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				break;
			case CustomTypes.UIPanelType.HomePause:
				// Not awaited: the pause menu and the game panel shrink at the same time, and the
				// start panel appears once the game panel hide finishes.
				StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.PausePanel));
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.GamePanel));
				StartUI.SetActive(true);
				transChileds = StartUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i == 1) { //Logo
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					} else if(i == 4 || i % 2 == 0) {
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				break;
			case CustomTypes.UIPanelType.HomeLoose:
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.EndPanel));
				// DeactivateLastPanelByType already turns EndUI off; this repeats it before the
				// start panel appears.
				EndUI.SetActive(false);
				StartUI.SetActive(true);
				transChileds = StartUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i == 1) { //Logo
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					} else if(i == 4 || i % 2 == 0) {
						transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
						delay += .1f;
					}
				}
				break;
			case CustomTypes.UIPanelType.SettingsPause:
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.PausePanel));
				// Settings appear only while the target is still detected; otherwise the pause
				// menu is gone and nothing replaces it until another transition runs.
				if(DetectorManager.Instance.isTargetDetected) {
					settingsUI.SetActive(true);
					transChileds = settingsUI.GetComponentsInChildren<Transform>();
					for(int i = 1; i < transChileds.Length; i++) {
						if(i % 2 == 0 || i == 1) {
							transChileds[i].DOScale(1f, .15f).SetDelay(delay).SetEase(Ease.OutBack);
							delay += .1f;
						}
					}
				}
				break;
			case CustomTypes.UIPanelType.ReturnSettingsPause:
				// Hiding SettingsPause is also how the main-menu path hides settingsUI, since both
				// settings screens share that one object.
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.SettingsPause));
				if(DetectorManager.Instance.isTargetDetected) {
					PauseUI.SetActive(true);
					transChileds = PauseUI.GetComponentsInChildren<Transform>();
					for(int i = 1; i < transChileds.Length; i++) {
						if(i % 2 != 0) {
							transChileds[i].DOScale(1f, .15f).SetDelay(delay).SetEase(Ease.OutBack);
							delay += .1f;
						}
					}
				}
				break;
			case CustomTypes.UIPanelType.SettingsMainMenu:
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.StartPanel));
				Debug.Log("SettingsMainMenu 1");
				if(DetectorManager.Instance.isTargetDetected) {
					Debug.Log("SettingsMainMenu 2");
					settingsUI.SetActive(true);
					transChileds = settingsUI.GetComponentsInChildren<Transform>();
					for(int i = 1; i < transChileds.Length; i++) {
						if(i % 2 == 0 || i == 1) {
							transChileds[i].DOScale(1f, .15f).SetDelay(delay).SetEase(Ease.OutBack);
							delay += .1f;
						}
					}
				}
				break;
			case CustomTypes.UIPanelType.ReturnSettingsMainMenu:
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.SettingsPause));
				if(DetectorManager.Instance.isTargetDetected) {
					StartUI.SetActive(true);
					transChileds = StartUI.GetComponentsInChildren<Transform>();
					for(int i = 1; i < transChileds.Length; i++) {
						if(i == 1) { //Logo
							transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
							delay += .1f;
						} else if(i == 4 || i % 2 == 0) {
							transChileds[i].DOScale(1f, .25f).SetDelay(delay).SetEase(Ease.OutBack);
							delay += .1f;
						}
					}
					// Waits for the start panel to finish, as the StartPanel case does, so a
					// pending tutorial is not released by a stale flag.
					yield return new WaitForSeconds(delay + .05f);
					isStartUIHidden = false;
				}
				break;
			case CustomTypes.UIPanelType.GamePanelPauseReplay:
				// Returns to play without re-running the game panel pop-in; the 0.5 s wait keeps
				// the pause button off briefly so a quick tap cannot reopen the menu
				// mid-transition.
				yield return StartCoroutine(DeactivateLastPanelByType(CustomTypes.UIPanelType.PausePanel));
				mainUI.SetActive(true);
				yield return new WaitForSeconds(.5f);
				BtnPause.interactable = true;
				break;
			}
			// Reached by every case except Tutorial; a panel type with no case only flashes
			// BlockPanel on and off in the same frame.
			BlockPanel.SetActive(false);
	} // AnimateUIElementsByPannel

	/// <summary>
	/// Hides one panel by shrinking the same children its show transition grows, with Ease.InBack,
	/// then deactivates the panel after the tweens have had time to end. Callers yield on it, so
	/// its total wait decides when the next panel starts. A panel type with no work here
	/// (GameCounter, GamePanelWin, others) still costs one frame from the final yield.
	/// </summary>
	private IEnumerator DeactivateLastPanelByType(CustomTypes.UIPanelType panelType) {
			float delay = 0;
			Transform[] transChileds;
			switch(panelType) {
			case CustomTypes.UIPanelType.StartPanel:
				transChileds = StartUI.GetComponentsInChildren<Transform>();
				// A logo at zero scale, or a panel already off, means the panel never animated in, so
				// it is hidden at once without waiting.
				if(!StartUI.activeInHierarchy || Mathf.Approximately(transChileds[1].localScale.x, 0)) { //No AnimateBy
					isStartUIHidden = true;
					StartUI.SetActive(false);
				} else {
					// Steps of 0.05 s make the start panel leave faster than it arrives. With four
					// animated children, delays run 0 to 0.15, delay ends at 0.2, and the 0.45 s
					// wait covers the last 0.25 s tween.
					for(int i = 1; i < transChileds.Length; i++) {
						if(i == 1) { //Logo
							transChileds[i].DOScale(0f, .25f).SetDelay(delay).SetEase(Ease.InBack);
							delay += .05f;
						} else if(i == 4 || i % 2 == 0) {
							transChileds[i].DOScale(0f, .25f).SetDelay(delay).SetEase(Ease.InBack);
							delay += .05f;
						}
					}
					yield return new WaitForSeconds(delay + .25f);
					isStartUIHidden = true;
					StartUI.SetActive(false);
				}
				break;
			case CustomTypes.UIPanelType.GamePanel:
				transChileds = mainUI.GetComponentsInChildren<Transform>();
				// Same guard as the start panel: the activeInHierarchy test runs first, so index 1
				// is read only on an active panel, which must have at least one active child.
				if(!mainUI.activeInHierarchy || Mathf.Approximately(transChileds[1].localScale.x, 0)) { //No AnimateBy
					mainUI.SetActive(false);
				} else {
					for(int i = 1; i < transChileds.Length; i++) {
						if(i == 1 || i == 8 || i == 10 || i == 12) {
							transChileds[i].DOScale(0f, .15f).SetDelay(delay).SetEase(Ease.InBack);
							delay += .1f;
						}
					}
					// With the four animated children, delay reaches 0.4, so this waits 0.55 s
					// before mainUI turns off.
					yield return new WaitForSeconds(delay + .15f);
					mainUI.SetActive(false);
				}
				break;
			case CustomTypes.UIPanelType.PausePanel:
				transChileds = PauseUI.GetComponentsInChildren<Transform>();
				// No guard here: the menu is always shrunk and the coroutine always waits at least
				// 0.15 s, even if the pause menu was never shown.
				for(int i = 1; i < transChileds.Length; i++) {
					if(i % 2 != 0) {
						transChileds[i].DOScale(0f, .15f).SetDelay(delay).SetEase(Ease.InBack);
						delay += .1f;
					}
				}
				yield return new WaitForSeconds(delay + .15f);
				PauseUI.SetActive(false);
				break;
			case CustomTypes.UIPanelType.EndPanel:
				transChileds = EndUI.GetComponentsInChildren<Transform>();
				Debug.Log("<color=#123456> Hidding Game over </color>" + EndUI.activeInHierarchy);
				for(int i = 1; i < transChileds.Length; i++) {
					if(i % 2 == 0 || i == 1) {
						transChileds[i].DOScale(0f, .15f).SetDelay(delay).SetEase(Ease.InBack);
						delay += .1f;
					}
				}
				yield return new WaitForSeconds(delay + .15f);
				EndUI.SetActive(false);
				break;
			case CustomTypes.UIPanelType.GameCounter:
				break;
			case CustomTypes.UIPanelType.WinScreen:

				// The win screen is switched on first so its children are returned by
				// GetComponentsInChildren and can be shrunk before it is turned off again.
				winScreenUI.SetActive(true);
				transChileds = winScreenUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i % 2 == 0 || i == 1) {
						transChileds[i].DOScale(0f, .25f).SetDelay(delay).SetEase(Ease.InBack);
						delay += .1f;
					}
				}
				yield return new WaitForSeconds(delay + .15f);
				winScreenUI.SetActive(false);
				break;
			case CustomTypes.UIPanelType.GamePanelWin:
				break;
			case CustomTypes.UIPanelType.SettingsPause:
				// Serves both settings entry points, since SettingsMainMenu and the two return
				// paths all hide settingsUI through this case.
				transChileds = settingsUI.GetComponentsInChildren<Transform>();
				for(int i = 1; i < transChileds.Length; i++) {
					if(i % 2 == 0 || i == 1) {
						transChileds[i].DOScale(0f, .25f).SetDelay(delay).SetEase(Ease.InBack);
						delay += .1f;
					}
				}
				yield return new WaitForSeconds(delay + .15f);
				settingsUI.SetActive(false);
				break;
			default:
				break;
			}
			// One extra frame so the caller resumes after the deactivation has taken effect.
			yield return null;
	} // DeactivateLastPanelByType

	/// <summary>
	/// Hard-switches eight panels off without animation or scale reset; BlockPanel, CreditsScreen,
	/// GoalsCounter, GoalsEffects and NoInternetPopUp are left as they are. Children keep their
	/// current scale, so a panel cut off mid-animation may reappear partly scaled.
	/// </summary>
	private void DisableAllPanels() {
		StartUI.SetActive(false);
		mainUI.SetActive(false);
		PauseUI.SetActive(false);
		EndUI.SetActive(false);
		startMessageUI.SetActive(false);
		settingsUI.SetActive(false);
		winScreenUI.SetActive(false);
		TutorialUI.SetActive(false);
	} //DisableAllPanels
	#endregion TO ANIMATE UI

	/// <summary>
	/// Called when the tracked target is lost; panels vanish at once without their hide animations.
	/// </summary>
	internal void TriggerTargetLost() {
		DisableAllPanels();
	} //TriggerTargetLost

	/// <summary>
	/// Must be run with StartCoroutine. Shows the prompt, polls every frame until isStartTouch
	/// turns true, then clears the prompt, resets the flag for the next run and hides
	/// startMessageUI.
	/// </summary>
	public IEnumerator ShowStartTouch() {
		txtStartMessage.gameObject.SetActive(true);
		txtStartMessage.text = "Touch Screen to start";
		while(!isStartTouch)
			yield return null;
		txtStartMessage.text = string.Empty;
		isStartTouch = false;
		startMessageUI.SetActive(false);
	} // ShowStartTouch

	// SCORE RELATED
	public void SetScoreText(int score) {
		txtScoreEnd.text = score.ToString();
		txtScoreMain.text = score.ToString();
	} // SetScoreText
	/// <summary>
	/// Tweens the slider to the given value over 0.25 s; the value is passed straight through, so
	/// it must be on the slider's own min–max scale.
	/// </summary>
	public void SetHealthByPercentge(float percentage) {
		sldrHealth.DOValue(percentage, .25f);
	} // SetHealthByPercentge

	/// <summary>
	/// Runs a short flash of the overlay image; see AnimateHitLayer.
	/// </summary>
	public void ShowHitLayer() {
		StartCoroutine(AnimateHitLayer());
	}

	/// <summary>
	/// The null check lets this run even when no overlay is assigned, unlike ShowHitLayer.
	/// </summary>
	public void HideHitLayer() {
		if(imgOverLay != null)
			imgOverLay.gameObject.SetActive(false);
	}

	#region UI LOADING RELATED
	/// <summary>
	/// Reskins the UI for a target in two passes. First, each lstGameUI entry whose gameType
	/// matches has its sprites copied onto the images that share an element type; several images
	/// share one sprite, for example BtnReplay fills three replay buttons. If two entries match,
	/// the later one wins, and element types with no case here, such as the mute sprites, are
	/// ignored. Second, a per-target switch sets font, colour and Outline colour on every text.
	/// </summary>
	public void SwitchUIElementsTextures(CustomTypes.TargetType targetType) {
		Color colorText = Color.black;
		Color colorShadowText = Color.black;
		for(int i = 0; i < lstGameUI.Count; i++) {
			if(lstGameUI[i].gameType == targetType) {
				for(int j = 0; j < lstGameUI[i].lstGameSprites.Count; j++) {
					switch(lstGameUI[i].lstGameSprites[j].elementType) {
					case CustomTypes.UIElementType.Logo:
						imgLogo.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnPlay:
						imgBtnStart.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnSettings:
						imgBtnSettingsPause.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						imgBtnSettingsHome.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnLeaderboard:
						imgBtnLeaderBoard.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						imgBtnLeaderboardWin.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.HealthBarBG:
						imgHealthBG.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.sldHealthBar:
						imgHealthSlider.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnPause:
						imgBtnPause.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.btnContinue:
						imgBtnContinue.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnReplay:
						imgBtnReplay.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						imgBtnReplayEnd.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						imgBtnReplayWin.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnHome:
						imgBtnHome.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						imgBtnHomeEnd.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						imgBtnHomeWin.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.Tutorial:
						imgTutorial.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.CloseTutorial:
						imgBtnClose.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.HealthIcon:
						imgHealthIcon.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.JemBackground:
						imgJimBackground.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.Jem:
						imgJim1.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						imgJim2.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						imgJim3.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnMusic:
						imgBtnMusicEffect.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnSoundEffects:
						imgBtnSoundEffect.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnBackSettings:
						imgBtnSettingsBack.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						imgBtnBackLeaderBoard.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					case CustomTypes.UIElementType.BtnCredits:
						imgBtnCredits.sprite = lstGameUI[i].lstGameSprites[j].elementSprite;
						break;
					}
				}
			}
		}

		switch(targetType) {
		case CustomTypes.TargetType.MysticalIsland:
			colorText = new Color(1f, 0.5f, 0.01f);
			colorShadowText = new Color(0f, 0f, 0f, 0.5f);
			txtStartMessage.font = fntMysticalIsland;
			txtStartMessage.color = colorText;
			// GetComponent<Outline>() is used without a null check, so each styled text, and each
			// button label in lstButtonsText, must carry an Outline component.
			txtStartMessage.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtLevelNumb.font = fntMysticalIsland;
			txtLevelNumb.color = colorText;
			txtLevelNumb.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreEnd.font = fntMysticalIsland;
			txtScoreEnd.color = colorText;
			txtScoreEnd.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreMain.font = fntMysticalIsland;
			txtScoreMain.color = colorText;
			txtScoreMain.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtSettings.font = fntMysticalIsland;
			txtSettings.color = colorText;
			txtSettings.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreMainStatic.font = fntMysticalIsland;
			txtScoreMainStatic.color = colorText;
			txtScoreMainStatic.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtGameOver.font = fntMysticalIsland;
			txtGameOver.color = colorText;
			txtGameOver.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtWin.font = fntMysticalIsland;
			txtWin.color = colorText;
			txtWin.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreWinStatic.font = fntMysticalIsland;
			txtScoreWinStatic.color = colorText;
			txtScoreWinStatic.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreWin.font = fntMysticalIsland;
			txtScoreWin.color = colorText;
			txtScoreWin.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			for(int i=0; i< lstButtonsText.Count; i++) {
				lstButtonsText[i].font = fntMysticalIsland;
				lstButtonsText[i].color = colorText;
				lstButtonsText[i].gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			}

			// Lays out the three gem images side by side at x = -90, -3 and 95 inside a 310 by 132
			// background scaled to 0.8; BrainFreez uses the same layout.
			imgJimBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(310, 132);
			imgJimBackground.transform.localScale = new Vector3(.8f, .8f, .8f);
			imgJim1.GetComponent<RectTransform>().sizeDelta = new Vector2(127, 132);
			imgJim2.GetComponent<RectTransform>().sizeDelta = new Vector2(127, 132);
			imgJim3.GetComponent<RectTransform>().sizeDelta = new Vector2(127, 132);
			imgJim1.transform.localPosition = new Vector3(-90f, 0f, 0);
			imgJim2.transform.localPosition= new Vector3(-3f, 0f, 0);
			imgJim3.transform.localPosition= new Vector3(95f, 0f, 0);

			// Only this target changes the size of the win and game-over headings; other targets
			// keep whatever size these texts already have.
			txtWin.fontSize = 95;
			txtGameOver.fontSize = 95;
			break;
		case CustomTypes.TargetType.BrainFreez:
			colorText = new Color(0.063f, 0.722f, 0.996f);
			colorShadowText = new Color(1f, 1f, 1f, 1f);
			txtStartMessage.font = fntBrainFreeze;
			txtStartMessage.color = colorText;
			txtStartMessage.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtLevelNumb.font = fntBrainFreeze;
			txtLevelNumb.color = colorText;
			txtLevelNumb.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreEnd.font = fntBrainFreeze;
			txtScoreEnd.color = colorText;
			txtScoreEnd.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreMain.font = fntBrainFreeze;
			txtScoreMain.color = colorText;
			txtScoreMain.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtSettings.font = fntBrainFreeze;
			txtSettings.color = colorText;
			txtSettings.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreMainStatic.font = fntBrainFreeze;
			txtScoreMainStatic.color = colorText;
			txtScoreMainStatic.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtGameOver.font = fntBrainFreeze;
			txtGameOver.color = colorText;
			txtGameOver.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtWin.font = fntBrainFreeze;
			txtWin.color = colorText;
			txtWin.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreWinStatic.font = fntBrainFreeze;
			txtScoreWinStatic.color = colorText;
			txtScoreWinStatic.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreWin.font = fntBrainFreeze;
			txtScoreWin.color = colorText;
			txtScoreWin.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			for(int i=0; i< lstButtonsText.Count; i++) {
				lstButtonsText[i].font = fntBrainFreeze;
				lstButtonsText[i].color = colorText;
				lstButtonsText[i].gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			}

			imgJimBackground.GetComponent<RectTransform>().sizeDelta = new Vector2(310, 132);
			imgJimBackground.transform.localScale = new Vector3(.8f, .8f, .8f);
			imgJim1.GetComponent<RectTransform>().sizeDelta = new Vector2(127, 132);
			imgJim2.GetComponent<RectTransform>().sizeDelta = new Vector2(127, 132);
			imgJim3.GetComponent<RectTransform>().sizeDelta = new Vector2(127, 132);
			imgJim1.transform.localPosition = new Vector3(-90f, 0f, 0);
			imgJim2.transform.localPosition= new Vector3(-3f, 0f, 0);
			imgJim3.transform.localPosition= new Vector3(95f, 0f, 0);
			break;
		case CustomTypes.TargetType.LeagueOfLeage:
			Debug.Log("LOL Font");
			// 255f/255 is 1 on every channel, so text is plain white with a mostly opaque black
			// outline. This case restyles only the named texts, not the button labels in
			// lstButtonsText or the gem layout.
			colorText = new Color(255f/255, 255f/255, 255f/255);
			colorShadowText = new Color(0f, 0f, 0f, 0.8f);
			txtStartMessage.font = fntLOL;
			txtStartMessage.color = colorText;
			txtStartMessage.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtLevelNumb.font = fntLOL;
			txtLevelNumb.color = colorText;
			txtLevelNumb.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreEnd.font = fntLOL;
			txtScoreEnd.color = colorText;
			txtScoreEnd.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreMain.font = fntLOL;
			txtScoreMain.color = colorText;
			txtScoreMain.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtSettings.font = fntLOL;
			txtSettings.color = colorText;
			txtSettings.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreMainStatic.font = fntLOL;
			txtScoreMainStatic.color = colorText;
			txtScoreMainStatic.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtGameOver.font = fntLOL;
			txtGameOver.color = colorText;
			txtGameOver.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtWin.font = fntLOL;
			txtWin.color = colorText;
			txtWin.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreWinStatic.font = fntLOL;
			txtScoreWinStatic.color = colorText;
			txtScoreWinStatic.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreWin.font = fntLOL;
			txtScoreWin.color = colorText;
			txtScoreWin.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			break;
		case CustomTypes.TargetType.CastelRaider:
			colorText = new Color(0.98f, 0.92f, 0.38f);
			colorShadowText = new Color(0.8f, 0.37f, 0.15f, 0.5f);
			txtStartMessage.font = fntCastleRaider;
			txtStartMessage.color = colorText;
			txtStartMessage.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtLevelNumb.font = fntCastleRaider;
			txtLevelNumb.color = colorText;
			txtLevelNumb.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreEnd.font = fntCastleRaider;
			txtScoreEnd.color = colorText;
			txtScoreEnd.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreMain.font = fntCastleRaider;
			txtScoreMain.color = colorText;
			txtScoreMain.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtSettings.font = fntCastleRaider;
			txtSettings.color = colorText;
			txtSettings.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreMainStatic.font = fntCastleRaider;
			txtScoreMainStatic.color = colorText;
			txtScoreMainStatic.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtGameOver.font = fntCastleRaider;
			txtGameOver.color = colorText;
			txtGameOver.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtWin.font = fntCastleRaider;
			txtWin.color = colorText;
			txtWin.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreWinStatic.font = fntCastleRaider;
			txtScoreWinStatic.color = colorText;
			txtScoreWinStatic.gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			txtScoreWin.font = fntCastleRaider;
			txtScoreWin.color = colorText;
			txtScoreWin.gameObject.GetComponent<Outline>().effectColor = colorShadowText;

			// Fills the health slider and repositions and resizes its parent rect for this skin's
			// health bar artwork.
			sldrHealth.value = 1;
			sldrHealth.transform.parent.GetComponent<RectTransform>().localPosition = new Vector2(75, -34.5f);
			sldrHealth.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(160, -29f);
			sldrHealth.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(75, .499f);

			for(int i=0; i< lstButtonsText.Count; i++) {
				lstButtonsText[i].font = fntCastleRaider;
				lstButtonsText[i].color = colorText;
				lstButtonsText[i].gameObject.GetComponent<Outline>().effectColor = colorShadowText;
			}
			break;
		// Idle and unknown targets leave fonts and colours unchanged, though sprites from a
		// matching lstGameUI entry were still applied above.
		case CustomTypes.TargetType.Idle:
			break;
		default:
			break;
		}
	} // SwitchUIElementsTextures

	/// <summary>
	/// Must be run with StartCoroutine. Polls until the close button is clicked, clears both
	/// tutorial flags, shrinks TutorialUI over 0.15 s and turns it off when the tween completes.
	/// The pause button comes back about 1.25 s after the click: the 0.25 s wait plus the 1 s
	/// Invoke.
	/// </summary>
	public IEnumerator WaitForTutorialClose() {
		while(!isBtnCloseTutClicked)
			yield return null;
		waitingForTutorial = false;
		isBtnCloseTutClicked = false;
		TutorialUI.transform.DOScale(0f, .15f).SetEase(Ease.InBack).OnComplete(() => { TutorialUI.SetActive(false); });
		yield return new WaitForSeconds(.25f);
		// Invoke finds the method by its name string, so renaming ActivateBtnPause would stop the
		// pause button from being re-enabled with no compile error.
		Invoke("ActivateBtnPause", 1f);

	} // WaitForTutorialClose

	private void ActivateBtnPause() {
		BtnPause.interactable = true;
	} // ActivateBtnPause

	/// <summary>
	/// Passing true with levelCount 3 shows "Level 3" and scales it to 1 over 0.25 s; passing false
	/// shrinks it and, once the tween completes, hides it and clears the text.
	/// </summary>
	internal void ShowNextLevelText(bool isShown, int levelCount = 0) {
		if(isShown) {
			txtLevelNumb.gameObject.SetActive(true);
			txtLevelNumb.text = "Level " + levelCount;
			txtLevelNumb.rectTransform.DOScale(1, .25f);
		} else {
			txtLevelNumb.rectTransform.DOScale(0, .25f).OnComplete(()=> { txtLevelNumb.gameObject.SetActive(false); txtLevelNumb.text = string.Empty; });
		}
	} // ShowNextLevelText

	/// <summary>
	/// Same element-to-image mapping as the first pass of SwitchUIElementsTextures, for a single
	/// sprite; BtnBackSettings, BtnCredits and the mute types have no case here, so callers pass
	/// mute sprites under BtnSoundEffects or BtnMusic.
	/// </summary>
	public void ChangeUIImageByTypeType(CustomTypes.UIElementType uiElementType, Sprite sprite) {
		switch(uiElementType) {
		case CustomTypes.UIElementType.Logo:
			imgLogo.sprite = sprite;
			break;
		case CustomTypes.UIElementType.BtnPlay:
			imgBtnStart.sprite = sprite;
			break;
		case CustomTypes.UIElementType.BtnSettings:
			imgBtnSettingsPause.sprite = sprite;
			imgBtnSettingsHome.sprite = sprite;
			break;
		case CustomTypes.UIElementType.BtnLeaderboard:
			imgBtnLeaderBoard.sprite = sprite;
			imgBtnLeaderboardWin.sprite = sprite;
			break;
		case CustomTypes.UIElementType.HealthBarBG:
			imgHealthBG.sprite = sprite;
			break;
		case CustomTypes.UIElementType.sldHealthBar:
			imgHealthSlider.sprite = sprite;
			break;
		case CustomTypes.UIElementType.BtnPause:
			imgBtnPause.sprite = sprite;
			break;
		case CustomTypes.UIElementType.btnContinue:
			imgBtnContinue.sprite = sprite;
			break;
		case CustomTypes.UIElementType.BtnReplay:
			imgBtnReplay.sprite = sprite;
			imgBtnReplayEnd.sprite = sprite;
			imgBtnReplayWin.sprite = sprite;
			break;
		case CustomTypes.UIElementType.BtnHome:
			imgBtnHome.sprite = sprite;
			imgBtnHomeEnd.sprite = sprite;
			imgBtnHomeWin.sprite = sprite;
			break;
		case CustomTypes.UIElementType.Tutorial:
			imgTutorial.sprite = sprite;
			break;
		case CustomTypes.UIElementType.CloseTutorial:
			imgBtnClose.sprite = sprite;
			break;
		case CustomTypes.UIElementType.HealthIcon:
			imgHealthIcon.sprite = sprite;
			break;
		case CustomTypes.UIElementType.JemBackground:
			imgJimBackground.sprite = sprite;
			break;
		case CustomTypes.UIElementType.Jem:
			imgJim1.sprite = sprite;
			imgJim2.sprite = sprite;
			imgJim3.sprite = sprite;
			break;
		case CustomTypes.UIElementType.BtnMusic:
			imgBtnMusicEffect.sprite = sprite;
			break;
		case CustomTypes.UIElementType.BtnSoundEffects:
			imgBtnSoundEffect.sprite = sprite;
			break;
		}
	} // ChangeUIImageByTypeType

	/// <summary>
	/// Only indices 0 to 2 do anything. Scale is reset to one on every call, so a gem left shrunk
	/// by an earlier animation shows at full size when it is shown again.
	/// </summary>
	public void TriggerJimByIndex(int index, bool isActive) {
		switch(index) {
		case 0:
			imgJim1.gameObject.SetActive(isActive);
			imgJim1.transform.localScale = Vector3.one;
			break;
		case 1:
			imgJim2.gameObject.SetActive(isActive);
			imgJim2.transform.localScale = Vector3.one;
			break;
		case 2:
			imgJim3.gameObject.SetActive(isActive);
			imgJim3.transform.localScale = Vector3.one;
			break;
		}
	} // TriggerJimByIndex

	#endregion UI LOADING RELATED

	/// <summary>
	/// Unlike the panel transitions, this includes inactive children and pops them one at a time,
	/// waiting 0.05 s between each, with no easing. For GamePanel, indices 3 to 7 are skipped: with
	/// ten transforms, children 1, 2, 8 and 9 animate.
	/// </summary>
	public IEnumerator AnimateUIElements(Transform transParent, CustomTypes.UIPanelType panelType) {
		yield return new WaitForSeconds(.05f);
		Transform[] arrChields = transParent.GetComponentsInChildren<Transform>(true);
		for(int i = 1; i < arrChields.Length; i++) {
			switch(panelType) {
			case CustomTypes.UIPanelType.StartPanel:
				break;
			case CustomTypes.UIPanelType.GamePanel:
				if(i > 2 && i <= 7)
					continue;
				break;
			case CustomTypes.UIPanelType.PausePanel:
				break;
			case CustomTypes.UIPanelType.EndPanel:
				break;
			case CustomTypes.UIPanelType.GameCounter:
				// For GameCounter only the parent at index 0 scales, once per loop pass, and no
				// wait runs, so the whole loop finishes in one frame.
				arrChields[0].DOScale(1f, .15f);
				continue;

			case CustomTypes.UIPanelType.WinScreen:
				break;
			case CustomTypes.UIPanelType.GamePanelWin:
				break;
			}
			arrChields[i].DOScale(1f, .15f);
			yield return new WaitForSeconds(.05f);
		}
	} //AnimateUIElements

	/// <summary>
	/// Fades the overlay to 0.7 alpha over 0.1 s, waits for that, then fades it back to 0 and
	/// deactivates it when the fade completes.
	/// </summary>
	private IEnumerator AnimateHitLayer() {
			imgOverLay.gameObject.SetActive(true);
			imgOverLay.DOFade(0.7f, .1f);
			yield return new WaitForSeconds(.1f);
			imgOverLay.DOFade(0, .1f).OnComplete(() => { imgOverLay.gameObject.SetActive(false); });
			yield break;
	} // AnimateHitLayer

	#region BUTTONS EVENTS
	/// <summary>
	/// The game-over screen buttons hand off to DetectorManager, which decides the next state; the
	/// click sound follows the call.
	/// </summary>
	private void btnHomeEndLevel_OnClick() {
		DetectorManager.Instance.ReturnHomeByLoose();
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // btnHomeEndLevel_OnClick
	private void btnRestartEndLevel_OnClick() {
		DetectorManager.Instance.RestartGameSequenceByGameOver();
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // btnRestartEndLevel_OnClick
	/// <summary>
	/// Clears the pause flag so a later settings visit returns to the start panel, and re-enables
	/// game sounds that pausing turned off.
	/// </summary>
	private void btnHomePause_OnClick() {
		isPauseActive = false;
		DetectorManager.Instance.ReturnHomeByPause();
		GeneralAudioManager.Instance.PlayUIButtonSound();
		GeneralAudioManager.Instance.TriggerSounds(true);
	} // btnHomePause_OnClick
	private void btnSettingsPause_OnClick() {
		ActivateUIPanelByType(CustomTypes.UIPanelType.SettingsPause);
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // btnSettingsPause_OnClick
	private void BtnSettingsHome_OnCLick() {
		ActivateUIPanelByType(CustomTypes.UIPanelType.SettingsMainMenu);
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // BtnSettingsHome_OnCLick
	/// <summary>
	/// Same pause cleanup as going home, then restarts through DetectorManager.
	/// </summary>
	private void btnRestartPause_OnClick() {
		isPauseActive = false;
		DetectorManager.Instance.RestartGameSequence();
		GeneralAudioManager.Instance.PlayUIButtonSound();
		GeneralAudioManager.Instance.TriggerSounds(true);
	} // btnRestartPause_OnClick
	/// <summary>
	/// Time.timeScale is set back to 1 first; panel transitions wait with WaitForSeconds, which
	/// runs on scaled time and would stall if time stayed stopped. No click sound plays here,
	/// unlike the other buttons.
	/// </summary>
	private void btnContinuePause_OnCLick() {
		Time.timeScale = 1;
		isPauseActive = false;
		ActivateUIPanelByType(CustomTypes.UIPanelType.GamePanel);
		DetectorManager.Instance.TriggerPauseGameEvent(false);
		GeneralAudioManager.Instance.TriggerSounds(true);
	} // btnContinuePause_OnCLick
	/// <summary>
	/// The flag is set before the pause menu animates in, so the settings button in that menu
	/// already sees the game as paused; game sounds are turned off after the click sound has
	/// played.
	/// </summary>
	private void BtnPause_OnClick() {
		isPauseActive = true;
		ActivateUIPanelByType(CustomTypes.UIPanelType.PausePanel);
		DetectorManager.Instance.TriggerPauseGameEvent(true);
		GeneralAudioManager.Instance.PlayUIButtonSound();
		GeneralAudioManager.Instance.TriggerSounds(false);
	} // BtnPause_OnClick
	/// <summary>
	/// The home screen and win screen leaderboard buttons make the same call.
	/// </summary>
	private void BtnLeaderBoard_OnCLick() {

		FacebookInit.Instance.ClickOnLeaderBoard();
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // BtnLeaderBoard_OnCLick
	private void btnPlay_OnClick() {
		DetectorManager.Instance.StartGameSequence();
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // btnPlay_OnClick
	/// <summary>
	/// Only raises the flag; WaitForTutorialClose does the closing on its next frame.
	/// </summary>
	private void btnTutorialClose_Click() {
		isBtnCloseTutClicked = true;
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // btnTutorialClose_Click
	private void btnHomeWin_OnClick() {
		DetectorManager.Instance.ReturnHomeByWin();
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // btnHomeWin_OnClick
	private void btnleaderboardWin_OnClick() {
		FacebookInit.Instance.ClickOnLeaderBoard();
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // btnleaderboardWin_OnClick
	private void BtnReplayWin_OnClick() {
		DetectorManager.Instance.RestartGameSequenceByWin();
		GeneralAudioManager.Instance.PlayUIButtonSound();
	} // BtnReplayWin_OnClick

	internal void SetWinScreenScore(int finalScore) {
		txtScoreWin.text = finalScore.ToString();
	} // SetWinScreenScore
	/// <summary>
	/// Picks the return screen by where settings were opened from: the pause menu while paused, the
	/// start panel otherwise.
	/// </summary>
	private void BtnBackSettings_OnCLick() {
		if(isPauseActive)
			ActivateUIPanelByType(CustomTypes.UIPanelType.ReturnSettingsPause);
		else
			ActivateUIPanelByType(CustomTypes.UIPanelType.ReturnSettingsMainMenu);
		GeneralAudioManager.Instance.PlayUIButtonSound();

	} // BtnBackSettings_OnCLick
	/// <summary>
	/// Toggles sound effects. The click sound plays before the state changes, so it is heard even
	/// when muting. The button sprite comes from the lstGameUI entry of
	/// DetectorManager.Instance.ActiveTarget: the normal sprite when unmuting, the
	/// BtnSoundEffectsMute sprite when muting. The stored preference is 1 after unmuting and 0
	/// after muting.
	/// </summary>
	private void BtnSoundEffect_OnClick() {
		GeneralAudioManager.Instance.PlayUIButtonSound();
		if(GeneralAudioManager.Instance.IsSFXMuted) { //Change btn Sprite 
			for(int i = 0; i < lstGameUI.Count; i++) { //Get Current UI
				if(lstGameUI[i].gameType == DetectorManager.Instance.ActiveTarget) {
					for(int j = 0; j < lstGameUI[i].lstGameSprites.Count; j++) {
						if(lstGameUI[i].lstGameSprites[j].elementType == CustomTypes.UIElementType.BtnSoundEffects) {
							ChangeUIImageByTypeType(CustomTypes.UIElementType.BtnSoundEffects, lstGameUI[i].lstGameSprites[j].elementSprite);
						}
					}
				}
			}
			GeneralAudioManager.Instance.UnMuteSFX();
			GeneralAudioManager.Instance.IsSFXMuted = false;
			PlayerPrefs.SetInt("IsSFXMuted", 1);
		} else {
			for(int i = 0; i < lstGameUI.Count; i++) { //Get Current UI
				if(lstGameUI[i].gameType == DetectorManager.Instance.ActiveTarget) {
					for(int j = 0; j < lstGameUI[i].lstGameSprites.Count; j++) {
						if(lstGameUI[i].lstGameSprites[j].elementType == CustomTypes.UIElementType.BtnSoundEffectsMute) {
							ChangeUIImageByTypeType(CustomTypes.UIElementType.BtnSoundEffects, lstGameUI[i].lstGameSprites[j].elementSprite);
						}
					}
				}
			}
			GeneralAudioManager.Instance.MuteSFX();
			GeneralAudioManager.Instance.IsSFXMuted = true;
			PlayerPrefs.SetInt("IsSFXMuted", 0);
		}
	} // BtnSoundEffect_OnClick

	/// <summary>
	/// Same toggle as sound effects, for music: BtnMusic or BtnMusicMute sprite, and the stored
	/// preference is 1 after unmuting and 0 after muting.
	/// </summary>
	private void BtnMusicEffect_OnClick() {
		GeneralAudioManager.Instance.PlayUIButtonSound();
		if(GeneralAudioManager.Instance.IsMusicMuted) { //Change btn Sprite 
			for(int i = 0; i < lstGameUI.Count; i++) { //Get Current UI
				if(lstGameUI[i].gameType == DetectorManager.Instance.ActiveTarget) {
					for(int j = 0; j < lstGameUI[i].lstGameSprites.Count; j++) {
						if(lstGameUI[i].lstGameSprites[j].elementType == CustomTypes.UIElementType.BtnMusic) {
							ChangeUIImageByTypeType(CustomTypes.UIElementType.BtnMusic, lstGameUI[i].lstGameSprites[j].elementSprite);
						}
					}
				}
			}
			GeneralAudioManager.Instance.UnMuteMusic();
			GeneralAudioManager.Instance.IsMusicMuted = false;
			PlayerPrefs.SetInt("IsMusicMuted", 1);
		} else {
			for(int i = 0; i < lstGameUI.Count; i++) { //Get Current UI
				if(lstGameUI[i].gameType == DetectorManager.Instance.ActiveTarget) {
					for(int j = 0; j < lstGameUI[i].lstGameSprites.Count; j++) {
						if(lstGameUI[i].lstGameSprites[j].elementType == CustomTypes.UIElementType.BtnMusicMute) {
							ChangeUIImageByTypeType(CustomTypes.UIElementType.BtnMusic, lstGameUI[i].lstGameSprites[j].elementSprite);
						}
					}
				}
			}
			GeneralAudioManager.Instance.MuteMusic();
			GeneralAudioManager.Instance.IsMusicMuted = true;
			PlayerPrefs.SetInt("IsMusicMuted", 0);
		}
	} // BtnMusicEffect_OnClick

	/// <summary>
	/// Lets other code block the pause button outside the panel transitions, which otherwise switch
	/// it on and off themselves.
	/// </summary>
	public void DisablePauseButton() {
		 BtnPause.interactable = false;
	}

	public void EnablePauseButton() {

		BtnPause.interactable = true;
	}
	/// <summary>
	/// Shows the credits screen. Nothing in this class turns it off again, and DisableAllPanels
	/// leaves it as it is.
	/// </summary>
	private void BtnCredits_OnClick() {
		GeneralAudioManager.Instance.PlayUIButtonSound();
		CreditsScreen.SetActive(true);
	} // BtnCredits_OnClick
	#endregion BUTTONS EVENTS

	/// <summary>
	/// Shows the popup with no animation; this class never hides it, and DisableAllPanels does not
	/// switch it off.
	/// </summary>
	public void ShowNoInternetMessage() {
		NoInternetPopUp.SetActive(true);
	} // ShowNoInternetMessage
}
