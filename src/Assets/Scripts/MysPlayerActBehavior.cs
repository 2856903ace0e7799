/*
 * Turns mouse taps into a net swing and runs the player's hit and dizzy states frame by frame.
 * CheckAction, called once per frame, counts button releases to spot a quick double tap, which
 * calls Hit. While isHitting, it times the swing: the net moves forward and its sphere collider
 * widens between 0.4 and 1 second, and both are restored after 1.1 seconds. MakeDizzy and
 * RemoveDizzy toggle the Animator "IsDizzy" bool. The dizzy state ends after about four seconds,
 * sooner if the player clicks. Both states share the timer field.
 */
namespace Assets.Scripts
{
    using UnityEngine;

    public class MysPlayerActBehavior : IActionController {

        #region Fields
        //Main Player
        private LoLPlayer character;

        #region Mouse Tap                
        /// <summary>
        /// Releases of the left button in the current tap sequence; cleared to 0 whenever a
        /// sequence ends.
        /// </summary>
        private int	MouseTaps;
        private float firstTapTimer;
        private float secondTapTimer;
        private Vector3 FirstTapPos;
        #endregion


        #region Audio Clip
        public AudioClip AudioClip_Hit;
        public AudioClip AudioClip_Catch;
        public AudioClip AudioClip_Dizzy;
        #endregion



        public bool	isHitting;
        public bool	IsDizzy;


        private Animator animCntPlayer;
        public GardnerController GardnerScript;

        /// <summary>
        /// נטו
        /// </summary>
        private GameObject net;

        float	timer;

        /// <summary>
        /// color collider for net
        /// </summary>
        SphereCollider col;

        #endregion

        #region Methods

        public MysPlayerActBehavior()
        {
        }

        /// <summary>
        /// The net must carry a SphereCollider, since the swing changes its radius.
        /// </summary>
        public MysPlayerActBehavior(Animator animCntPlayer, GameObject net ,LoLPlayer character)
        {
            this.animCntPlayer = animCntPlayer;
            this.net = net;
            this.character = character;
            col = net.GetComponent<SphereCollider>();
        }

        public void CheckAction()
        {
            #region find diffrence beetwen one tap and two tap
            // Presses only record times: the first press of a sequence sets firstTapTimer, the
            // second sets secondTapTimer.
            if (Input.GetMouseButtonDown(0))
            {
                if (MouseTaps == 0)
                {
                    firstTapTimer = Time.time;
                    Debug.Log("First Timer Taken ");

                }
                if (MouseTaps == 1)
                {
                    secondTapTimer = Time.time;
                    Debug.Log("Second Timer Taken ");
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                MouseTaps++;
                // A lone release at least 0.4 seconds after the first press, with no second press
                // yet, abandons the sequence; e.g. press at 2.0 and release at 2.5 resets it.
                if (MouseTaps == 1 && Time.time - firstTapTimer >= 0.4f && secondTapTimer == 0)
                {
                    Debug.Log("Mouse Tap Reset");
                    MouseTaps = 0;
                    firstTapTimer = 0;
                }
                if (MouseTaps == 2)
                {
                    Debug.Log("Time Diff " + (secondTapTimer - firstTapTimer));

                    // Presses no more than 0.23 seconds apart count as a double tap; e.g. presses
                    // at 5.00 and 5.20 differ by 0.20 and call Hit, while slower pairs just reset.
                    if (secondTapTimer - firstTapTimer <= 0.23f)
                    {
                        Hit();
                        Debug.Log("double tap");
                    }
                    MouseTaps = 0;
                    firstTapTimer = 0;
                    secondTapTimer = 0;
                }
            }
            #endregion

            // The early return means the dizzy countdown below does not advance in a frame where a
            // swing is running.
            if (isHitting == true)
                {
                    timer += Time.deltaTime;
                    // From 0.4 to 1.0 seconds the net is held forward with radius 3.5 each frame;
                    // between 1.0 and 1.1 seconds nothing changes.
                    if (timer >= 0.4f && timer <= 1f)
                    {
                        net.transform.localPosition = new Vector3(0f, 0.19f, 0.199f);
                        PlaySound("Hit");
                        col.radius = 3.5f;
                    }
                    else if (timer >= 1.1f)
                    {
                        // After 1.1 seconds the swing ends: animation off, net back in place,
                        // collider shrunk to 0.001 and the timer cleared for the next state.
                        animCntPlayer.SetBool("IsCatch", false);
                        net.transform.localPosition = new Vector3(0f, .15f, 0f);
                        isHitting = false;
                        timer = 0;
                        col.radius = .001f;
                    }
                    return;
                }
                if (IsDizzy == true)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        // Each click adds 0.3 seconds, so clicking shortens the four-second wait;
                        // five clicks add 1.5 seconds, leaving about 2.5 seconds.
                        timer += .3f;
                    }
                    timer += Time.deltaTime;
                    if (timer >= 4)
                    {
                        timer = 0;
                        RemoveDizzy();
                    }
                }
        }

        public void Hit()
        {
            // A swing already in progress ignores further calls, so repeated double taps do not
            // restart it.
            if (isHitting == false)
            {
                animCntPlayer.SetBool("IsCatch", true);
                // The character is put in Attack status and asked to reset it after one second.
                character.SetCharacterStatus(CustomTypes.CharacterStatus.Attack);
                character.DelayResetCharacterStatus(1f);
                isHitting = true;

                return;
            }
        }

        public void MakeDizzy(bool Follow)
        {
            if (IsDizzy == false)
            {
                PlaySound("Dizzy");
                Debug.Log("MakeDizzy");

                // With Follow true, GardnerScript is also told to follow the player, so it must be
                // assigned for that case.
                if (Follow == true)
                {
                    GardnerScript.FollowPlayer();
                }

                IsDizzy = true;
                animCntPlayer.SetBool("IsDizzy", true);
            }
        }

        public void RemoveDizzy()
        {
            if (IsDizzy == true)
            {
                Debug.Log("RemoveDizzy");
                IsDizzy = false;
                animCntPlayer.SetBool("IsDizzy", false);
            }
        }

        public void PlaySound(string clipName)
        {
            switch (clipName)
            {
                case "Hit":
                    break;
                case "Catch":
                    break;
                case "Dizzy":
                    break;
            }

        }


        #endregion
    }
}
