/*
 * Sits on the spawned character and handles jumping and enemy contact. A jump moves the local Y
 * along a sine arc in a coroutine and is started by the Up arrow key or by
 * PerformMovementByType(Jump). Touching an Enemy-tagged collider asks the owning
 * CastleRaiderPlayer to attack.
 */
using System.Collections;
using System.Collections.Generic;
using CustomTypes;
using UnityEngine;

public class CastleRaiderInput : MonoBehaviour, IMotionController
{
    /// <summary>
    /// The rest height, captured in Start. Each jump starts from it and ends exactly on it.
    /// </summary>
    float initialLocalYPos;
    float index;
    /// <summary>
    /// Shared by both jump entry points, so only one MakeJump coroutine runs at a time.
    /// </summary>
    bool isJumping;
    float amplitudeY = 1f;
    float omegaY = 5f;
    bool isEnemyDetected;
    public CastleRaiderPlayer playerCnt;

    private void Start()
    {
        initialLocalYPos = transform.localPosition.y;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Enemy"))
        {
            // Debounces repeated enemy contacts: further attacks are ignored for 0.5 s until
            // ReactivateDetection clears the flag.
            if (!isEnemyDetected)
            {
                isEnemyDetected = true;
                playerCnt.Attack();
                Debug.Log("Enemy Was Detedted");
                Invoke("ReactivateDetection", .5f);
            }
        }
    }

    void ReactivateDetection()
    {
        isEnemyDetected = false;
    }

    void Update()
    {
        // Desktop Testing
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (!isJumping)
            {
                isJumping = true;
                StartCoroutine(MakeJump());

            }
        }
    }

    IEnumerator MakeJump()
    {
        float startTime = Time.time;
        index = 0;

        while (true)
        {
            index += Time.deltaTime;
            // Height follows |sin| above the starting height, rising by amplitudeY and back; with
            // omegaY 5 the jump lasts PI/5, about 0.63 s.
            var y = initialLocalYPos + Mathf.Abs(amplitudeY * Mathf.Sin(index * omegaY));
            transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
            // Once elapsed time passes half a sine period, the height snaps back to the rest
            // value, dropping any leftover from the last frame's step.
            if (index > Mathf.PI / omegaY)
            {
                isJumping = false;
                transform.localPosition = new Vector3(transform.localPosition.x, initialLocalYPos, transform.localPosition.z);
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Only Jump acts here. Every other value falls through without effect.
    /// </summary>
    public void PerformMovementByType(CharacterAnimation playerMovement)
    {
        switch (playerMovement)
        {
            case CharacterAnimation.Idle:
                {

                }
                break;
            case CharacterAnimation.Walk:
                {

                }
                break;
            case CharacterAnimation.Run:
                {

                }
                break;
            case CharacterAnimation.Attack:
                {

                }
                break;
            case CharacterAnimation.Hit:
                {

                }
                break;
            case CharacterAnimation.Die:
                {

                }
                break;
            case CharacterAnimation.Jump:
                {
                    if (!isJumping)
                    {
                        isJumping = true;
                        StartCoroutine(MakeJump());
                    }

                }
                break;
        }
    }
}
