/*
 * Times out a floor puddle whose material starts fully transparent. Each physics step without a
 * running Timer starts one. After 5 s the Timer turns on shrinking toward zero, and after 3 more
 * seconds it deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class WaterScript : MonoBehaviour {
	
	

	public bool scaleDown;
	public bool timerBool;	
	public float speed;
		// Use this for initialization
		void Start () {
		speed = 1;
		gameObject.GetComponent<Renderer>().material.color = new Color(1,1,1,0);
				}

		
		void FixedUpdate () {
				
					if (!timerBool)
							StartCoroutine (Timer ());

							if (scaleDown == true)
									transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (0, 0, 0),Time.deltaTime*speed);
							
							
							
				}
		void OnEnable (){
				}
	
		void OnTriggerEnter (Collider Other)
		{
				
				if (Other.tag == "FloorWater") {
						gameObject.SetActive (false);
				}
				
		}
	
	IEnumerator Timer ()
	{
		timerBool = true;
				yield return new WaitForSeconds (5);
				scaleDown = true;
		// Clearing the flag here lets FixedUpdate start a second Timer during the last 3 s;
		// deactivating the object stops both.
		timerBool = false;
		yield return new WaitForSeconds (3);
		speed = 1;
				gameObject.SetActive (false);
		}

}
