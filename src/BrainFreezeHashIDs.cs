/*
 * Converts Animator state and parameter names into the integer hashes that Animator methods
 * accept, and exposes them as public ints. Start computes the same values again after Awake.
 */
using UnityEngine;




public class BrainFreezeHashIDs : MonoBehaviour 

{



	public int ShootState;

	public int ShootBool;



	public int RunState;

	public int RunBool;



	public int ThrowBoneState;

	public int ThrowBoneBool;



	public int TakeWaterState;

	public int TakeWaterBool;



	public int CarryRunState;

	public int CarryRunBool;



	/// <summary>
	/// Filling these in Awake means other components can already read the ids in their own Start.
	/// </summary>
	void Awake ()

	{

		RunState = Animator.StringToHash ("RunState");

		RunBool = Animator.StringToHash ("Run");



		ThrowBoneState = Animator.StringToHash ("ThrowBone");

		ThrowBoneBool = Animator.StringToHash ("Throw");



		TakeWaterState = Animator.StringToHash ("carrying");

		TakeWaterBool = Animator.StringToHash ("TakeWater");



		CarryRunState = Animator.StringToHash ("running");

		CarryRunBool = Animator.StringToHash ("CarryRun");

	}



	// Use this for initialization

	void Start () 

	{

		RunState = Animator.StringToHash ("RunState");

		RunBool = Animator.StringToHash ("Run");



		ThrowBoneState = Animator.StringToHash ("ThrowBone");

		ThrowBoneBool = Animator.StringToHash ("Throw");



		TakeWaterState = Animator.StringToHash ("carrying");

		TakeWaterBool = Animator.StringToHash ("TakeWater");



		CarryRunState = Animator.StringToHash ("running");

		CarryRunBool = Animator.StringToHash ("CarryRun");

	}



}
