/*
 * Turns mouse input into a character yaw, a camera pitch and a separate body yaw each time
 * LookRotation is called, and manages cursor lock. Init captures starting rotations. LookRotation
 * then writes the passed character and camera transforms plus the _Body object, whose yaw offset
 * _Ybody stays within ±MaximumY. While _BlockRotate is set, the character yaw can only move a
 * limited distance from where it was when blocking began.
 */
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;

[System.Serializable]
public class MouseLook2
{
	public bool smooth;
	Quaternion m_CharacterTargetRot;
	Quaternion m_CameraTargetRot;
	Quaternion m_NeckTargetRot;
	Quaternion m_CharacterTargetRotTEMPforKopat;
	public GameObject _NeckCam;
	public GameObject _Body;
	public GameObject _Head;
	public CharacterController _CC;
	public float _Y;
	private float _Ytemp;
	public float _X;
	private float _Ybody;
	public bool _BodyReturn;
	public bool _BlockRotate;
	public bool _BlockControll;
	public bool _OnlyCam;
	public Player _Player;
	public bool _IsPlayerStayRotating;
	public float XSensitivity = 2f;
	public float YSensitivity = 2f;
	public bool clampVerticalRotation = true;
	public float MinimumX = -90f;
	public float MaximumX = 90f;
	public float MinimumXstat = -90f;
	public float MaximumXstat = 90f;
	public float MaximumY = 50f;
	public float smoothTime = 5f;
	public bool lockCursor = true;
	float AnglePB;
	float AnglePBprev;
	public float CamRotXNormal;
	public Vector3 _LoockPoint;
	
	float	BlockRotateY;
	float	rt;
	
	public void Init(Transform character, Transform camera)
	{
               m_CharacterTargetRot = character.localRotation;
		if(_NeckCam==null)
		{
		}			
		else m_NeckTargetRot = _NeckCam.transform.rotation;
		m_CameraTargetRot = camera.localRotation;
	} 
	
	public void LookRotation(Transform character, Transform camera)
	{
		UpdateCursorLock();

		float rotationX = 0;
		float rotationY = 0;

               rotationX = CrossPlatformInputManager.GetAxis("Mouse X") * XSensitivity;
               rotationY = CrossPlatformInputManager.GetAxis("Mouse Y") * YSensitivity;
		
		// While control is blocked or the cursor is free, input is discarded and _Y is read from
		// _LoockPoint.y. Otherwise _LoockPoint.y mirrors _Y, so the two stay in step across the
		// switch.
		if(_BlockControll||!lockCursor)
		{
				rotationX = 0;
				rotationY = 0;
				_Y = _LoockPoint.y;
		}	
		
		else{
		_LoockPoint.y = _Y;
		}
		
		if(!_BlockRotate)
		{
		// _Y -= -rotationX adds the input; _Ytemp keeps the yaw that a later block will hold
		// around.
		_Y -= -rotationX;
		_Ytemp = _Y;
		BlockRotateY = 0;
		}		
		else
		{
		// Blocked yaw accumulates as an offset from _Ytemp. Example: MaximumY 50 lets yaw move up
		// to 60 either side.
		BlockRotateY += rotationX;
		
		BlockRotateY = Mathf.Clamp (BlockRotateY, -MaximumY-10, MaximumY+10);	
		_Y = _Ytemp + BlockRotateY;      //задается новый вектор взгяда
		}
		
		_X -= rotationY;
		_X = Mathf.Clamp (_X, MinimumX, MaximumX);
		
		// _Ybody moves opposite to _Y and is clamped to ±MaximumY.
		_Ybody -= rotationX;
		_Ybody = Mathf.Clamp (_Ybody, -MaximumY, MaximumY);
		
		if(!_BodyReturn)
		{
			// Body yaw is read as -180..180, so 320 becomes -40. Beyond MaximumY the body eases
			// toward _Ybody instead of snapping.
			if(_Body.transform.localEulerAngles.y>180)
			{
			AnglePB = _Body.transform.localEulerAngles.y - 360 ;		
			}
			
			else
			{
			AnglePB = _Body.transform.localEulerAngles.y ;		
			}
			
			if(System.Math.Abs(AnglePB)>MaximumY)
			{
			_Body.transform.localRotation = Quaternion.Lerp(_Body.transform.localRotation, Quaternion.Euler (0, _Ybody, 0), 10 * Time.deltaTime);
			
			}
			
			else _Body.transform.localRotation = Quaternion.Euler(0,_Ybody,0);
		
		}
		
		else
		{
		
		// The body eases toward identity by 8*deltaTime this frame only, because the request is
		// cleared and _Ybody is reset.
		_Body.transform.localRotation = Quaternion.Lerp(_Body.transform.localRotation, Quaternion.identity, 8 * Time.deltaTime);
		_Ybody = 0;
		_BodyReturn=false;
		}
		
		
		camera.localRotation = Quaternion.Euler (_X, 0, 0);
		
		// Only yaw is replaced; the character's x and z angles are kept.
		character.localRotation = Quaternion.Euler (character.localEulerAngles.x, _Y, character.localEulerAngles.z);
		
		float camRotXNormal = 0;
			// Example with the default ±90 limits: local pitch 300 reads as -60 and gives about
			// -0.67.
			if (camera.localEulerAngles.x>180 )
			{
				float pitch = camera.localEulerAngles.x-360;
				camRotXNormal = pitch/(System.Math.Abs(MinimumX));
			}
			else
			{   float pitch = camera.localEulerAngles.x;
				camRotXNormal = pitch/(System.Math.Abs(MaximumX));
			}
		
		CamRotXNormal = camRotXNormal;
	}


	public void SetCursorLock(bool value)
	{
		lockCursor = value;
		UpdateCursorLock();
	}

	public void UpdateCursorLock()
	{
		//if the user set "lockCursor" we check & properly lock the cursos
		if (lockCursor)
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}
		else
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}

	}
	
	public void OnlyCamON()
	{
	_OnlyCam = true;
	}
	
	public void OnlyCamOff()
	{
	_OnlyCam = false;
	}
	
}
