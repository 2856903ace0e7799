/*
 * Shared serializable containers and enums used across the games: per-game UI sprites and audio
 * clips, a saved transform, and the states, animations, swipes, block kinds and enemy kinds that
 * the controllers switch on.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace CustomTypes
{
    /// <summary>
    /// Holds a position, Euler angles and a scale as plain vectors, so a transform's values can be
    /// stored and serialized.
    /// </summary>
    [Serializable]
    public class OriginalTransform
    {

        public Vector3 origPosition;
        public Vector3 origEulerAngles;
        public Vector3 origScale;

        public OriginalTransform()
        {

        }

        public OriginalTransform(Vector3 origPosition, Vector3 origEulerAngles, Vector3 origScale)
        {
            this.origPosition = origPosition;
            this.origEulerAngles = origEulerAngles;
            this.origScale = origScale;
        }

        
    }

    /// <summary>
    /// Lists the UI sprites of one game, each keyed by UIElementType.
    /// </summary>
    [Serializable]
    public class UIGameContainer
    {
        public TargetType gameType;
        public List<UISpriteContainer> lstGameSprites = new List<UISpriteContainer>();
      
    }

    [Serializable]
    public class UISpriteContainer
    {
        public UIElementType elementType;
        public Sprite elementSprite;
     
        
    }

    /// <summary>
    /// The clips for one game: menu music, four loops, win, lose and transition.
    /// </summary>
    [Serializable]
    public class AudioContainer
    {
        public TargetType targetType;
        public AudioClip clpMainUI;
        public AudioClip clpLoop1;
        public AudioClip clpLoop2;
        public AudioClip clpLoop3;
        public AudioClip clpLoop4;
        public AudioClip clpWin;
        public AudioClip clpLoos;
        public AudioClip clpTransition;
    }

    /// <summary>
    /// Unity serializes enum fields by integer value, so reordering or inserting members shifts
    /// values already saved in scenes and prefabs.
    /// </summary>
    public enum TargetType { Idle, MysticalIsland, BrainFreez, LeagueOfLeage, CastelRaider }

    public enum UIPanelType
    {
        Idle, StartPanel, GamePanel, PausePanel, EndPanel, GameCounter, Tutorial, WinScreen, GamePanelWin, GamePanelLoos,
        GamePanelPauseReplay, HomeWin, HomePause, HomeLoose, SettingsPause, ReturnSettingsPause, SettingsMainMenu, ReturnSettingsMainMenu
    }

    public enum UIElementType
    {
        Logo, BtnPlay, BtnSettings, BtnLeaderboard, HealthBarBG, sldHealthBar, BtnPause, btnContinue, BtnReplay, BtnHome, Tutorial,
        CloseTutorial, HealthIcon, JemBackground, Jem, BtnMusic, BtnMusicMute, BtnSoundEffects, BtnSoundEffectsMute, BtnBackSettings, BtnCredits
    }

    public enum SoundLoopType { Idle, MainMenu, Level1, Level2, Level3, Level4 }

    public enum GameState { Idle, Playing, Pause, Loose, Win, Ready, MainScreen, mainScreenPause, GlobalCutscene }

    /// <summary>
    /// CastleRaiderPlayer.SetCharacterAnimation has a case for every member. CastleRaiderInput acts
    /// only on Jump.
    /// </summary>
    public enum CharacterAnimation { Idle, Walk, Run, Attack, Hit, Die, Jump, Revive }

    public enum CharacterStatus { Idle, Attack }

    public enum characterType { MysticalIslandCharacter, BrainFreezCharacter, LeagueOfLeageCharacter, CastelRaiderCharacter }

    /// <summary>
    /// Idle means no swipe is pending. The player sets Left, Right or Up, and clears Up back to
    /// Idle 0.1 s later.
    /// </summary>
    public enum SwipeDirection { Idle, Left, Right, Up }

    public enum BlockType { Strait, Right, Left, Jump }

    public enum Direction { North, East, South, West }

    public enum TurnDirection { Left, Right }

    public enum CoinsType { Strait, Left, Right }

    public enum VisibilityType { Show, Hide }

    /// <summary>
    /// Each member picks a branch in the enemy's ActivateAttack and CancelEnemyAttack, and Bat's
    /// branches are empty.
    /// </summary>
    public enum EnemyType { Skeleton, Ghost, Bat, MonsterPlant, RocketGolem }
}
