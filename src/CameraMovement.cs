/*
 * Drives the battle camera. For its first 2.5 seconds it eases toward StartPos. Each frame it then
 * either plays a shake around the last resting position or applies damped joystick movement and
 * look input. Movement is clamped to a box in world space. The first instance registers itself as
 * the static Instance so other code can call CameraShake.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class CameraMovement : MonoBehaviour {

	public float MoveSpeed=1;
	public float RotateSpeed=1;
	public float DampTime=3;


	private float MoveX=0;
	private float MoveY=0;

	private float tempMoveX=0;
	private float tempMoveY=0;
	
	
	private float LookX=0;
	private float LookY=0;
	
	private float tempLookX =0;
	private float tempLookY =0;
	
	public float xMinLimit = 0;
	public float xMaxLimit = 0;
	
	public float yMinLimit = 0;
	public float yMaxLimit = 0;
	
	public float zMinLimit = 0;
	public float zMaxLimit = 0;
	
	private Transform Self; 
	
    private bool Initialized;
    public Transform StartPos;
    private float TimeDelay;

 public static CameraMovement Instance { get; private set; }
 
 	private void Awake()
	{
     // Later instances don't replace the first one and are not destroyed.
     if ( Instance != null )
            return;
        Instance = this;
    }
// new shake
public bool shaketrue = false;
public float shakeDuration;
 public float shakeAmount = 0.7f;
 public float decreaseFactor = 1.0f;

 Vector3 originalPos;                  // The local position of the object before a shake occured
	// Use this for initialization
	void Start () {
		Self = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
            if (!Initialized)
            {
                // Closes 2*deltaTime of the remaining gap each frame; this runs alongside the
                // shake or input branch below, not instead of it.
                if (TimeDelay < 2.5f)
                {
                    TimeDelay += Time.deltaTime;
                    Self.position = Vector3.Lerp(Self.position, StartPos.position, 2 * Time.deltaTime);
                    Self.rotation = Quaternion.Lerp(Self.rotation, StartPos.rotation, 2 * Time.deltaTime);
                }

                else if (TimeDelay >= 2.5f)
                {
                    Initialized = true;
                }
            }
          if(shaketrue){ 
           // Jitters within a sphere of radius shakeAmount around originalPos until shakeDuration
           // runs out; each frame reduces it by deltaTime*decreaseFactor.
           if (shakeDuration > 0)
 {

  Self.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
  
  shakeDuration -= Time.deltaTime * decreaseFactor;
 }
 else
 {
  // Resets the duration so the next CameraShake lasts 1 second at decreaseFactor 1; only the first
  // shake uses the inspector value.
  shakeDuration=1.0f;
  Self.localPosition = originalPos;
  shaketrue = false;
 }      
          }else{
		tempMoveX = CrossPlatformInputManager.GetAxis("Vertical 1") * MoveSpeed;
		tempMoveY =  CrossPlatformInputManager.GetAxis("Horizontal 1") * MoveSpeed;

        tempLookX = CrossPlatformInputManager.GetAxis("Mouse X")* RotateSpeed;
		tempLookY = CrossPlatformInputManager.GetAxis("Mouse Y")* RotateSpeed;
		


		// Lerp damping: with DampTime 3 at 60 fps, each frame closes about 5% of the gap to the
		// raw input, so motion ramps up and coasts down.
		MoveX = Mathf.Lerp(MoveX,tempMoveX,DampTime*Time.deltaTime);
		MoveY = Mathf.Lerp(MoveY,tempMoveY,DampTime*Time.deltaTime);

		LookX= Mathf.Lerp(LookX,tempLookX,DampTime*Time.deltaTime);
		LookY= Mathf.Lerp(LookY,tempLookY,DampTime*Time.deltaTime);


		MoveCamera(MoveX,MoveY);
		RotateCamera(LookX,LookY);
		// Stored after every input frame so a shake starts and ends at the camera's latest resting
		// position.
		originalPos =Self.localPosition;
          }
	}

	//Method for moving the camera
	void MoveCamera(float x,float y){

		// Vertical input moves along the camera's own forward axis and horizontal input along its
		// right axis.
		Self.Translate(y*Time.deltaTime,0,x*Time.deltaTime,Space.Self);
		
		
		// Clamps world position after the move; with all limits left at 0 the camera is held at
		// the origin.
		Self.position = new Vector3(Mathf.Clamp(Self.position.x,xMinLimit,xMaxLimit),Mathf.Clamp(Self.position.y,yMinLimit,yMaxLimit),Mathf.Clamp(Self.position.z,zMinLimit,zMaxLimit));
	}
	
	//Method for Rotating the camera
	void RotateCamera(float x,float y){	

		// Yaw turns around world up and pitch around the local right axis, so the camera never
		// rolls.
		Self.Rotate(0,x*Time.deltaTime,0,Space.World);
		Self.Rotate(-y*Time.deltaTime,0,0,Space.Self);
		
	}
 public void CameraShake()
 {
  shaketrue=true;
 }
}
