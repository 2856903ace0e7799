/*
 * Trigger that asks the environment creator to show or hide the next block, per visibilityType,
 * the first time the player enters it.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using Assets.Scripts;
using System.Collections.Generic;

public class BlockVisibilityTrigger : MonoBehaviour
{
    public IBlockVisibilityTriggers enviromentCreator;
    public CustomTypes.VisibilityType visibilityType;
    /// <summary>
    /// Set on the first player entry so the trigger acts only once; internal, so other code in the
    /// assembly can clear it.
    /// </summary>
    internal bool wasCollide = false;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player") && wasCollide == false)
        {
            wasCollide = true;
            switch (visibilityType)
            {
                case CustomTypes.VisibilityType.Show:
                    // During a global cutscene the show is deferred to a coroutine instead of
                    // happening now.
                    if (CastelRaiderGameManager.Instance.gameStatus == CustomTypes.GameState.GlobalCutscene)
                    {
                        StartCoroutine(DelayBlockShow());
                        return;
                    }
                    enviromentCreator.ShowNextBlock();
                    break;
                case CustomTypes.VisibilityType.Hide:
                    enviromentCreator.HideNextBlock();
                    break;

            }
        }
    }

    private IEnumerator DelayBlockShow()
    {
        // Polls once per frame and shows the block on the first frame the state is no longer
        // GlobalCutscene.
        while (CastelRaiderGameManager.Instance.gameStatus == CustomTypes.GameState.GlobalCutscene)
        {
            yield return null;
        }
        enviromentCreator.ShowNextBlock();
        yield return null;

    }



}
