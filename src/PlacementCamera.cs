/*
 * Pans the placement camera with damped joystick input along world X and Z, clamped to a box. A
 * third axis moves it along its own forward direction.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlacementCamera : MonoBehaviour {

	public float MoveSpeed=1;
	public float RotateSpeed=1;
	public float DampTime=1;


	public float xMinLimit = 0;
	public float xMaxLimit = 0;
	
	public float yMinLimit = 0;
	public float yMaxLimit = 0;
	
	public float zMinLimit = 0;
	public float zMaxLimit = 0;
	
	private Transform Self;
	
	private float MoveX=0;
	private float MoveY=0;

	private float tempMoveX=0;
	private float tempMoveY=0;
	
	
	private float ForwardX=0;
	
	private float tempForwardX =0;

 
	// Use this for initialization
	void Start () {
		Self = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		tempMoveX = CrossPlatformInputManager.GetAxis("Vertical") * MoveSpeed;
		tempMoveY =  CrossPlatformInputManager.GetAxis("Horizontal") * MoveSpeed;

		MoveX = Mathf.Lerp(MoveX,tempMoveX,DampTime*Time.deltaTime);
		MoveY = Mathf.Lerp(MoveY,tempMoveY,DampTime*Time.deltaTime);

		// Arguments are swapped, so Horizontal drives world X and Vertical drives world Z, both
		// with inverted sign.
		MoveCamera(MoveY,MoveX);
		
		tempForwardX = CrossPlatformInputManager.GetAxis("Vertical 3") * MoveSpeed;
		
		ForwardX= Mathf.Lerp(ForwardX,tempForwardX,DampTime*Time.deltaTime);
		
		MoveForward(ForwardX);
	}

	//Method for moving the camera
	void MoveCamera(float x,float y){
		// World space keeps panning on the ground plane whatever the camera's rotation.
		Self.Translate(-x*Time.deltaTime,0,-y*Time.deltaTime,Space.World);
		
		Self.position = new Vector3(Mathf.Clamp(Self.position.x,xMinLimit,xMaxLimit),Mathf.Clamp(Self.position.y,yMinLimit,yMaxLimit),Mathf.Clamp(Self.position.z,zMinLimit,zMaxLimit));
	}
	
		void MoveForward(float x){
		// Not clamped here; the next frame's MoveCamera pulls the position back inside the limits.
		Self.Translate(0,0,x*Time.deltaTime,Space.Self);
		
		}

}
