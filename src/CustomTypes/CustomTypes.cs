using System.Collections.Generic;
using System;
using UnityEngine;

namespace CustomTypes
{
    /// <summary>
    /// Serializable so instances show and save in the Unity inspector.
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

        /// <summary>
        /// Stores position, Euler angles and scale as plain values for later reuse.
        /// </summary>
        public OriginalTransform(Vector3 origPosition, Vector3 origEulerAngles, Vector3 origScale)
        {
            this.origPosition = origPosition;
            this.origEulerAngles = origEulerAngles;
            this.origScale = origScale;
        }

        
    }

    /// <summary>
    /// Groups UI sprites by TargetType so each game can supply its own set.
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
    /// Per-target audio set: main UI, four loop clips, and win, lose and transition clips.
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
}
