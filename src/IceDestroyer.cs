/*
 * Melts a spawned ice block. Each enable starts a timer: after 10 seconds FixedUpdate shrinks the
 * block toward zero scale and sinks it 0.1 units per second, and 3 seconds later the block is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class IceDestroyer : MonoBehaviour {

	void OnEnable(){
	StartCoroutine (FusionTimer ());
	    }

    bool startFusion;
	void FixedUpdate () {

        if (startFusion) {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0, 0, 0),Time.deltaTime*1);

			transform.position = transform.position - new Vector3(0,0.1f,0)*Time.deltaTime*1;
        }
	}

	IEnumerator FusionTimer(){

		yield return new WaitForSeconds (10);
		startFusion = true;
		yield return new WaitForSeconds (3);
        Destroy(gameObject);
	}
}
