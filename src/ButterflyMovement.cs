/*
 * Moves a butterfly around a circle whose centre is placed near the player, and gives it a random
 * type that sets its speed, scale and wing colour. Update runs only in the InGame state, easing
 * toward the current circle point plus a small height wobble and turning to face it. A counter
 * periodically moves the centre, redraws the direction and redraws the radius.
 */
using UnityEngine;

public class ButterflyMovement : MonoBehaviour {	
	
	float xPos, yPos, zPos; 
	float radius = 0.4f; 
	
	
	Transform MyTransform;
	Vector3 FirstPos;
	
	
	Transform PlayerTransform;
	
	Vector3 RotationAxis;
	
	float Timer = 0f;
	float TimeTochangeDir;
	
	int TRadius = 3 ;
	int Direction;
	
	Animator ani;
	Rigidbody RB; 
	
	float YRotValue,YRotInc;
	
	float angle, speed;
	
	public int type;
	
	Color[] colors= new Color[]{new Color(0.9f,0.2f,0.2f),new Color(0.2f,0.9f,0.9f),new Color(0.2f,0.2f,0.9f),new Color(0f,0f,0f)};
	
	
	// Use this for initialization
	void Start ()
	{
		MyTransform=this.transform;
		PlayerTransform=GameObject.Find("MysticalIslandPlayer").GetComponent<Transform>();
		
		
		ani=MyTransform.Find("GO/Ani").GetComponent<Animator>();
		
		ChangeFirstPosition();
		
		MyTransform.position=new Vector3(PlayerTransform.localPosition.x + Random.Range(-3f,3f),0.8f,PlayerTransform.localPosition.z + Random.Range(-3f,3f));
		RotationAxis= FirstPos;
		angle = Random.Range (0, 360);
		
		// Integer Random.Range excludes the upper bound, so Direction is 0 or 1 and type below is
		// 0, 1 or 2.
		Direction=Random.Range(0,2);
		
		ChangeTRadius(); 
		
		type=Random.Range(0,3);
		
		Color ColorOfWings=new Color(0.5f,0.5f,0.5f);
		
		ChangeTimeToChange();
		
		switch(type){
			case 0:

			speed=Mathf.PI*0.4f;
			MyTransform.localScale= new Vector3(0.5f,0.5f,0.5f);
			ColorOfWings=new Color(Random.Range(0.55f,1f),Random.Range(0f,0.4f),Random.Range(0f,0.4f));

			break;
			
			case 1:
			speed=0.5711987f;
			MyTransform.localScale= new Vector3(0.75f,0.75f,0.75f);
			ColorOfWings=new Color(Random.Range(0f,0.4f),Random.Range(0.55f,1f),Random.Range(0.55f,1f));

			break;
			
			case 2:
			speed=0.2991993f;
			MyTransform.localScale= new Vector3(1f,1f,1f);
			ColorOfWings=new Color(Random.Range(0f,0.4f),Random.Range(0f,0.4f),Random.Range(0.55f,1f));

			break;
		}
		// The radius is set once speed is known from the type.
		ChangeRadius();
		MyTransform.Find("GO/Ani/wingL").GetComponent<MeshRenderer>().material.color=ColorOfWings;
		MyTransform.Find("GO/Ani/wingR").GetComponent<MeshRenderer>().material.color=ColorOfWings;
		
		
		ani.SetFloat("Speed",1f);
		
		YRotInc=Random.Range(0.3f,0.9f);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if(GameManager.CurrentGameState!= GameManager.GameState.InGame){
			return;
		}

		// Timer grows by 0.5 per frame, so the modulo checks below can only match on every other
		// frame; with TimeTochangeDir 100 the centre moves at frames 200, 400 and so on.
		Timer+=0.5f;

		// Keeps YRotValue wobbling between about -0.2 and 0.2 by redrawing a small increment whose
		// sign turns it back.
		if(YRotValue>0.2f){
			YRotInc=-1*Random.Range(0.01f,0.04f);
			
		}
		
		if(YRotValue<-0.2f){
			YRotInc=Random.Range(0.01f,0.04f);
			
		}
		
		YRotValue+=YRotInc;
		
		
		
		if(Timer%TimeTochangeDir==0){
			// yPos is only set here, so before the first change the target height is 0 plus the
			// wobble, and after it 0.3.
			ChangeFirstPosition();yPos=FirstPos.y;
			Direction=Random.Range(0,2);
			ChangeTimeToChange();
		}		
		
		RotationAxis=FirstPos;

		// TimeTochangeDir is 70 to 189, so this radius schedule uses periods of 20 to 139.
		if(Timer%(TimeTochangeDir-50)==0){
			
			ChangeTRadius(); ChangeRadius();
		}
		

		if(Direction==1){
			angle += speed * Time.deltaTime;
		}
		else{
			angle -= speed * Time.deltaTime;
		}
			
		xPos = RotationAxis.x + Mathf.Cos (angle) * radius;
		zPos = RotationAxis.z + Mathf.Sin (angle) * radius;		
		
		// Each frame covers 0.25*deltaTime of the remaining gap, so the butterfly trails the
		// circle point instead of snapping to it.
		MyTransform.position=Vector3.Lerp(MyTransform.position,new Vector3(xPos,(yPos+YRotValue),zPos),Time.deltaTime*0.25f);	
		
		Vector3 direction=Vector3.Lerp(MyTransform.position,new Vector3(xPos,yPos,zPos),Time.deltaTime*0.15f)- transform.position;

		direction = new Vector3(xPos,(yPos+YRotValue),zPos) - transform.position;
		Quaternion targetRotation=Quaternion.LookRotation( direction);
		MyTransform.rotation = Quaternion.Lerp( transform.rotation, targetRotation, 4.2f * Time.deltaTime);
		
	}
	
	void ChangeRadius()
	{
		// Example: type 1 speed 0.5711987 with TRadius 2 gives a radius of about 1.142.
		radius=speed*TRadius;
	}
	
	void ChangeTimeToChange()
	{
		TimeTochangeDir=Random.Range(70,190);
	}
	
	void ChangeTRadius()
	{
		TRadius=Random.Range(1,4);
	}
	
	void ChangeFirstPosition()
	{
		FirstPos=new Vector3(PlayerTransform.localPosition.x + Random.Range(-0.3f,0.3f),0.3f,PlayerTransform.localPosition.z + Random.Range(-0.3f,0.3f));
	}
	
}
