/*
 * Moves and turns the player toward a point on the "Floor" layer under the held mouse button,
 * using the Rigidbody and Animator passed to the constructor. PerformMovementByType is called each
 * frame. While the button is held, it raycasts from the main camera, ignores presses over UI, and
 * stores the hit point as the destination along with a level facing rotation. Releasing the button
 * sets the destination to the current position and Animator "Speed" to 0. Each frame the body
 * steps toward the destination and eases its rotation toward the target.
 */
namespace Assets.Scripts
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    public class MysPlayerMoBehavior : IMotionController
    {

        #region Fields
        private Vector3 FirstPos;
        private Vector3 DesiredPos;
        private Quaternion toRotation;
        /// <summary>
        /// Layer mask for "Floor", set in the constructor; the camera ray only hits that layer.
        /// </summary>
        private int floorMask;                
        private bool Moving;
        private Vector3 LerpPosition;


        #region Mouse Tap                
        private int	MouseTaps;
        private float MouseTapsTimer;
        private Vector3 FirstTapPos;
        #endregion


        private Transform transPlayer;
        private Rigidbody rgdPlayer;
        private Animator animCntPlayer;

        private Transform transform;
        private Rigidbody rigidbody;
        private Animator animator;

        float      camRayLength = 5000f;

        #endregion

        #region Methods

        public MysPlayerMoBehavior()
        {
        }

        public MysPlayerMoBehavior(Transform transPlayer, Rigidbody rgdPlayer, Animator animCntPlayer)
        {
            this.transPlayer = transPlayer;
            this.rgdPlayer = rgdPlayer;
            this.animCntPlayer = animCntPlayer;

            // The destination starts at the spawn position, so nothing moves until a ray hits the
            // floor.
            FirstPos = transPlayer.position;
            floorMask = LayerMask.GetMask("Floor");
            DesiredPos = FirstPos;
            toRotation = Quaternion.identity;
            LerpPosition = Vector3.zero;
        }

        public void PerformMovementByType(CustomTypes.CharacterAnimation playerMovement)
        {

            if (MouseTaps == 1)
            {
                MouseTapsTimer += Time.deltaTime;
                if (MouseTapsTimer > .9f)
                {
                    Debug.Log("reset  ");
                    MouseTaps = 0;
                    MouseTapsTimer = 0;
                }
            }

            if (Input.GetMouseButton(0))
            {                
                    // The first held frame makes the body dynamic with gravity; release clears
                    // only Moving, so it stays dynamic afterwards.
                    if (Moving == false)
                    {
                        Moving = true;
                        rgdPlayer.useGravity = true;
                        rgdPlayer.isKinematic = false;
                    }
                    Ray camRay = Camera.main.ScreenPointToRay(Input.mousePosition);

                    RaycastHit floorHit;
                    // The touch check with pointer id 0 and the mouse check both block the ray, so
                    // taps on UI never redirect the player.
                    if (EventSystem.current.IsPointerOverGameObject(0) == false && EventSystem.current.IsPointerOverGameObject() == false
                        && (Physics.Raycast(camRay, out floorHit, camRayLength, floorMask)))
                    {
                        animCntPlayer.SetFloat("Speed", 1);
                        
                        DesiredPos = floorHit.point;
                        Vector3 playerToMouse = floorHit.point - transPlayer.position;
                        // Zeroing the height difference keeps the facing rotation about the
                        // vertical axis only.
                        playerToMouse.y = 0;
                        Quaternion newRotatation = Quaternion.LookRotation(playerToMouse);
                        toRotation = newRotatation;
                    }
            }
            else
            {
                DesiredPos = transPlayer.position;
                animCntPlayer.SetFloat("Speed", 0);
                Moving = false;
            }

            // Moving is false after release, so no step is taken once the button is up, and a NaN
            // destination is never fed to the body.
            if (Moving == true && !float.IsNaN(DesiredPos.x) && !float.IsNaN(DesiredPos.y) && !float.IsNaN(DesiredPos.z))
            {
                // One unit per second; at 60 frames per second each step is about 0.0167 units.
                float speed = 1 * Time.deltaTime;
                LerpPosition = Vector3.MoveTowards(transPlayer.position, DesiredPos, speed);
                // Either axis differing by more than 0.001 keeps the player moving; once both are
                // reached the animation drops to idle.
                if (Mathf.Abs(DesiredPos.x - transPlayer.position.x) > 0.001f || Mathf.Abs(DesiredPos.z - transPlayer.position.z) > 0.001f)
                {
                    rgdPlayer.MovePosition(LerpPosition);
                }
                else
                {
                    animCntPlayer.SetFloat("Speed", 0);
                }
            }



            if (!float.IsNaN(toRotation.x) && !float.IsNaN(toRotation.y) && !float.IsNaN(toRotation.z))
            {
                // The blend factor 6 * deltaTime is about 0.1 at 60 frames per second, closing
                // roughly a tenth of the remaining angle each frame.
                transPlayer.rotation = Quaternion.Lerp(transPlayer.rotation, toRotation, 6 * Time.deltaTime);
            }
        }

        /// <summary>
        /// Setting the destination to the current position ends further stepping without touching
        /// the facing.
        /// </summary>
        public void ChangeDesiredPosition()
        {
            DesiredPos = transPlayer.position;
        }

        #endregion
    }
}
