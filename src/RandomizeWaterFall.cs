/*
 * Drives one waterfall and the floor puddle GWater that it builds. Each enable shows either the
 * normal stream or, about one time in six, the poisoned stream PWater. While the player is outside
 * the stream, FixedUpdate widens the puddle and shows its splash. WaterFallScript sets isIn to
 * halt this while the player stands inside. Pause freezes growth, particles and sounds.
 */
using UnityEngine;

public class RandomizeWaterFall : MonoBehaviour {
		
		public GameObject Water;
		public GameObject PWater;
		public GameObject GWater;
		public GameObject GSplash;


        public AudioClip WaterOnFloor;

		public float speed;
		
		public int random;
		public bool isIn;

        public bool isPaused;

        void Awake()
        {
            GeneralAudioManager.Instance.AddGameAudioSource(GetComponent<AudioSource>());
            speed = .3f;
        }
        
        // Use this for initialization
        void OnEnable () {
				// A float Range truncated to int gives 0 to 5, or 6 only if exactly 6 is drawn. So
				// only a 0, about one chance in six, picks the poisoned stream.
				random = (int)Random.Range (0f,6f);	
				if(random > 0)
                {
						Water.SetActive(true);
						PWater.SetActive(false);
				}
				else
                {
						Water.SetActive(false);
						PWater.SetActive(true);
				}
		}
	
		void Start () {
		}
		
		void FixedUpdate () {
            if (!isPaused) { 
                if (!isIn) {
				    GWater.SetActive(true);
				    // Clearing scaleDown every step cancels the shrink that WaterScript's timer
				    // turns on, so the puddle keeps growing while the player stays out.
				    GWater.GetComponent<WaterScript>().scaleDown = false;
				    // Grows x and z by speed per second: at 0.3, ten seconds adds 3 to each axis.
				    GWater.transform.localScale += new Vector3(1, 0, 1) * Time.deltaTime * speed;
				    GSplash.SetActive (true);
			    } else
				    GSplash.SetActive(false);
                }
		}				
		
		public void ResetGWater()
        {
				// Clearing timerBool makes WaterScript start a new shrink timer on its next
				// physics step.
				GWater.GetComponent<WaterScript>().timerBool = false;
		}		
		public void HideGWater()
        {
		}
    public void Pause(bool pause)
    {



        if (pause)
        {
            isPaused = true;
            speed = 0;
            Water.GetComponent<ParticleSystem>().Pause();
            PWater.GetComponent<ParticleSystem>().Pause();
            GSplash.GetComponent<ParticleSystem>().Pause();
            if (!GeneralAudioManager.Instance.IsSFXMuted)
            {
                GetComponent<AudioSource>().Pause();
                GetComponent<AudioSource>().volume = 0;
                Water.GetComponent<AudioSource>().Pause();
                Water.GetComponent<AudioSource>().volume = 0;
                PWater.GetComponent<AudioSource>().Pause();
                PWater.GetComponent<AudioSource>().volume = 0;
            }
        }
        else
        {
            isPaused = false;
            speed = .3f;

            Water.GetComponent<ParticleSystem>().Play();
            PWater.GetComponent<ParticleSystem>().Play();
            GSplash.GetComponent<ParticleSystem>().Play();

            if (!GeneralAudioManager.Instance.IsSFXMuted)
            {
                GetComponent<AudioSource>().UnPause();
                GetComponent<AudioSource>().volume = 1;
                Water.GetComponent<AudioSource>().UnPause();
                Water.GetComponent<AudioSource>().volume = 1;
                PWater.GetComponent<AudioSource>().UnPause();
                PWater.GetComponent<AudioSource>().volume = 1;
            }
        }
    }
}
