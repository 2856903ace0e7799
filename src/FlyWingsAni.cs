using UnityEngine;
/// <summary>
/// Used for the movement of the insect wings.  USed in FlyAwayEnemy.cs
/// </summary>
public class FlyWingsAni : MonoBehaviour
{
    /// <summary>
    /// Must be assigned, since Update reads it every frame.
    /// </summary>
    public Transform wings = null;
    public float freq = 12f;
    private float upSize = 1.0f;//the scale size for all the wings
    private float downSize = -0.1f;//the scale size for all the wings
    
    // Update is called once per frame
    void Update()
    {
        //This does not update if paused
        if (GameManager.CurrentGameState != GameManager.GameState.InGame)
        return;

        //This is what actually updates the movement
        else{
            var updownTime = upSize - downSize;
            // Swings the z scale between -0.1 and 1.0, going negative so the wings flip; at freq
            // 12 a full cycle takes 1/6 second.
            var v = ((Mathf.PingPong(Time.time * freq, 1) * updownTime) + downSize);

          wings.localScale = new Vector3(wings.localScale.x, wings.localScale.y, v);
        }
    }
}
