/*
 * Runs the teammate choice screen. Each player button calls PlayerSelector with its index, which
 * keeps a single pick for level 1 or 2 in isPlayerSelected, swaps the selected and unselected
 * sprites, and enables Confirm only while a pick is held. ConfirmSelection passes isPlayerSelected
 * to the league manager, sets the tutorial flag and state, and loads the next level. The level 1
 * pick is remembered in blockedPlayerIndex, which blockPlayers reads to disable that button from
 * level 2 on.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerTeammateSelecter : MonoBehaviour
{
    public GameObject[] players;
    public int[] isPlayerSelected;
    public int lastSelectedIndex;
    private int[] selectedPartners;
    public int blockedPlayerIndex;
    [HideInInspector]
    public int selectTeammateCounter;
    public GameObject holder;
    private CoreGame inGame;
    public Sprite SelectedRect;
    public Sprite unSelectedRect;
    private int selectedTeammates;
    public LeagueGameManager lolManager;
    public Button Confirm;
    private bool level1Filled;
    private bool level2Filled;
    private void OnEnable()
    {
        this.lolManager = GameObject.Find("LeagueOfLeaguesGameManager").GetComponent<LeagueGameManager>();
    }
    private void Awake()
    {
        this.selectedPartners = new int[4];
        this.selectTeammateCounter = 0;
        this.lolManager = GameObject.Find("LeagueOfLeaguesGameManager").GetComponent<LeagueGameManager>();
        // Confirm starts disabled so nothing can be confirmed before a teammate is picked.
        this.Confirm.interactable = false;
    }
    private void Start()
    {
    }
    private void Update()
    {
    }
    /// <summary>
    /// Reset clears selections and sprites in place and zeroes blockedPlayerIndex, so the level-1
    /// pick no longer blocks anyone; isPlayerSelected is the same array the manager holds after
    /// ConfirmSelection.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i <= this.players.Length - 1; i++)
        {
            this.players[i].GetComponent<Button>().interactable = true;
            this.players[i].GetComponent<Image>().sprite = this.unSelectedRect;
        }
        for (int j = 0; j <= this.isPlayerSelected.Length - 1; j++)
        {
            this.isPlayerSelected[j] = 0;
        }
        this.lastSelectedIndex = 0;
        this.blockedPlayerIndex = 0;
        this.Confirm.interactable = false;
        this.level1Filled = false;
        this.level2Filled = false;
    }
    public void showPlayerSelector()
    {
        this.holder.SetActive(true);
        this.inGame = GameObject.Find("InGame").GetComponent<CoreGame>();
    }
    /// <summary>
    /// Nothing happens when CurrentLevel is neither 1 nor 2.
    /// </summary>
    public void PlayerSelector(int index)
    {
        if (this.lolManager.CurrentLevel == 1)
        {
            // With a pick already held, tapping it again deselects it, and tapping another moves
            // the single pick there; a pick on 2 followed by a tap on 4 clears slot 2, sets slot 4
            // and makes 4 the blocked index.
            if (this.level1Filled)
            {
                if (index == this.lastSelectedIndex)
                {
                    this.players[index].GetComponent<Image>().sprite = this.unSelectedRect;
                    this.isPlayerSelected[index] = 0;
                    this.level1Filled = false;
                }
                else
                {
                    this.players[this.lastSelectedIndex].GetComponent<Image>().sprite = this.unSelectedRect;
                    this.isPlayerSelected[this.lastSelectedIndex] = 0;
                    this.players[index].GetComponent<Image>().sprite = this.SelectedRect;
                    this.isPlayerSelected[index] = 1;
                    this.blockedPlayerIndex = index;
                    this.lastSelectedIndex = index;
                }
            }
            else if (this.isPlayerSelected[index] == 0)
            {
                this.players[index].GetComponent<Image>().sprite = this.SelectedRect;
                this.isPlayerSelected[index] = 1;
                this.lastSelectedIndex = index;
                this.blockedPlayerIndex = index;
                this.level1Filled = true;
            }
            if (this.level1Filled)
            {
                this.Confirm.interactable = true;
            }
            else
            {
                this.Confirm.interactable = false;
            }
        }
        else if (this.lolManager.CurrentLevel == 2)
        {
            // Level 2 follows the same rules but never updates blockedPlayerIndex, so the level-1
            // pick stays blocked.
            if (this.level2Filled)
            {
                if (index == this.lastSelectedIndex)
                {
                    this.players[index].GetComponent<Image>().sprite = this.unSelectedRect;
                    this.isPlayerSelected[index] = 0;
                    this.level2Filled = false;
                }
                else
                {
                    this.players[this.lastSelectedIndex].GetComponent<Image>().sprite = this.unSelectedRect;
                    this.isPlayerSelected[this.lastSelectedIndex] = 0;
                    this.players[index].GetComponent<Image>().sprite = this.SelectedRect;
                    this.isPlayerSelected[index] = 1;
                    this.lastSelectedIndex = index;
                }
            }
            else if (this.isPlayerSelected[index] == 0)
            {
                this.players[index].GetComponent<Image>().sprite = this.SelectedRect;
                this.isPlayerSelected[index] = 1;
                this.lastSelectedIndex = index;
                this.level2Filled = true;
            }
            if (this.level2Filled)
            {
                this.Confirm.interactable = true;
            }
            else
            {
                this.Confirm.interactable = false;
            }
        }
    }
    public void ConfirmSelection()
    {
        Debug.Log("Current Level " + this.lolManager.CurrentLevel);
        // Level 1 returns to the tutorial state and later levels go straight to IS_PLAYING, with
        // isTutorial set true in both; a level of 0 or below changes neither.
        if (this.lolManager.CurrentLevel == 1)
        {
            this.lolManager.isTutorial = true;
            this.lolManager.currentState = LeagueGameManager.LOL_State.IS_TUTORIAL;
        }
        else if (this.lolManager.CurrentLevel > 1)
        {
            this.lolManager.isTutorial = true;
            this.lolManager.currentState = LeagueGameManager.LOL_State.IS_PLAYING;
        }
        this.lolManager.AddTeamMate(this.isPlayerSelected);
        this.lolManager.isTimerPaused = true;
        this.lolManager.isPlayerSelection = false;
        this.lolManager.LoadNextLevel();
        // The holder is hidden last, after the new level has been loaded.
        this.holder.SetActive(false);
    }
}
