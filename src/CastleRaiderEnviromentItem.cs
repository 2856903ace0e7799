/*
 * Plain data for one level block: its kind, length and pick weight, its links to neighbouring
 * blocks, its turn and visibility triggers, and its reuse flags.
 */
using UnityEngine;
using CustomTypes;

public class CastleRaiderEnviromentItem : MonoBehaviour
{
    public string Itemname;
    public int length;
    public int probability;
    public Transform transNextPoint;
    public Transform transPrevPoint;
    public TurnTrigger triggerTurn;
    public BlockVisibilityTrigger ShowTrigger;
    public BlockVisibilityTrigger HideTrigger;
    public Transform transStarInsPos;
    public BlockType blockType;
    internal bool isStartBlock;
    internal bool isReused;
}
