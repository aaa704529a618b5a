/*
 * Drives a first-person head and camera rig in LateUpdate. The neck is first placed just below and
 * behind the animated head. Then either mouse input (PlayerLook) or a scripted target set through
 * ProgtamLookSet (ProgramLook) chooses a yaw _Y, applied to the neck in world space, and a pitch
 * _X, applied to the camera locally. When the neck turns more than _NeckMax away from its parent,
 * the body is turned to keep up. After either path the camera pitch is published as CamRotXNormal,
 * scaled against the pitch limits.
 */
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;


	public class HeadLook_Lite : MonoBehaviour {
		
		public Camera _Cam;
	
		public Transform _Neck;
		
		public Transform _Head;
		
		public Transform _Body;
		
		public float _X;
		
		public float _Y;
		
		public float _MaxX = 60f;
		public float _MinX = -60f;
		
		public float _MaxXStandart = 60f;
		public float _MinXStandart = -60f;
		
		float Sensitivity = 1;
		
		public float _NeckMax = 30f;
		
		public bool _BlockControll;
		
		public bool  _OnlyHead;

		public bool _BodyReturn;
		
		public float CamRotXNormal;
		
		public bool _FixedHead;
		
		float tick;
		float tick2;
		float tick3;
		
		float Ytemp;
		
		bool _WaveCam = true;
		
		float _WaveMul = 10;
		
		float _WaveSpeed = 10;
		
		public float _VjyhX;
		
		public float _VjyhXtarget;
		
		public float _VjyhY;
		
		public float _VjyhYtarget;
		
		public float _VjyhZ;
		
		public float _VjyhZtarget;
		
		public float _CAMY = 0.1f;
		
		public float _CAMZ = 0.1f;
		
		float plX;
		
		float plY;

		float plSpeed;
		
		public bool plYhead = true;
		
		void  Start()
		{
		// _Head is taken from the first PlayerIK_Lite found in the scene, replacing any inspector
		// value; _Neck must already be assigned because its yaw seeds _Y.
		_Head = FindObjectOfType<PlayerIK_Lite>()._Head;
		_Y=_Neck.transform.eulerAngles.y;
		
		// Random.Range with int arguments returns a whole number from -30 to 29.
		_VjyhXtarget = Random.Range(-30, 30);
		_VjyhYtarget = Random.Range(-30, 30);
		}
		
		
		public void BlockControlOff()
		{
		// Ytemp is this object's yaw, which becomes the centre of the ±_NeckMax window PlayerLook
		// uses when _OnlyHead is set.
		Ytemp = transform.eulerAngles.y;
		_BlockControll = false;
		}

		void LateUpdate()
		{
		Sensitivity = ControllSettings._Sensitivity;
		
		 // The backward offset is _CAMZ scaled by the x component of the camera's local rotation
		 // quaternion, so it grows with pitch and changes sign between looking up and looking
		 // down.
		 _Neck.position = _Head.position-_Head.up*_CAMY-_Head.forward*_CAMZ*_Cam.transform.localRotation.x;
		
		if(!_BlockControll)
		{
		PlayerLook();
		}
		
		else
		{
		ProgramLook();
		}
		
		float camRotXNormal = 0;
			// Local euler x is 0..360, so values above 180 are read as negative pitch. Example:
			// 330 becomes -30, and -30/60 gives -0.5; 45/60 gives 0.75.
			if (_Cam.transform.localEulerAngles.x>180)
			{
				float eng = _Cam.transform.localEulerAngles.x-360;
				camRotXNormal = eng/(Mathf.Abs(_MinX));
			}
			else
			{   float eng = _Cam.transform.localEulerAngles.x;
				camRotXNormal = eng/(Mathf.Abs(_MaxX));
			}
			
		
		CamRotXNormal = camRotXNormal;
		}
		
		public void SetWave(float mul, float speed)
		{
		_WaveSpeed = speed;
		_WaveMul = mul;
		_WaveCam = true;
		}
		
		void PlayerLook()
		{

		float Yhead = _Neck.localEulerAngles.y;
		
		if(!ControllSettings._Cursor)
		{
		
		// Subtracting Mouse Y means moving the mouse up lowers _X, which tilts the camera up;
		// _InverseY flips this.
		_X -= CrossPlatformInputManager.GetAxis ("Mouse Y") * Sensitivity * ControllSettings._InverseY;
		_Y += CrossPlatformInputManager.GetAxis ("Mouse X") * Sensitivity;
		
		}
		
		// _WaveCam is cleared after one pass, so the sway is added for a single frame each time
		// SetWave is called. Example: _WaveMul 10 and deltaTime 0.02 give at most 10*100*0.02/10 =
		// 2 degrees.
		if(_WaveCam)
		{
		_VjyhY = Mathf.Sin(tick)*_WaveMul *100*Time.deltaTime;
		_VjyhX = Mathf.Sin(tick2)*_WaveMul *100*Time.deltaTime;
		
		tick+=Time.deltaTime*_WaveSpeed;
		tick2+=Time.deltaTime*2*_WaveSpeed;
		
		_X+=(_VjyhX)/10;
		_Y+=(_VjyhY)/10;
		_WaveCam = false;
		}
		
		
		if(!_OnlyHead)
		{
		// _Y is wrapped into 0..360 only in free mode; in head-only mode it stays comparable with
		// Ytemp for the clamp below.
		if(_Y>360){_Y-=360;}
		if(_Y<0){_Y+=360;}
		}
		
		else
		{
		
		}

		_X = Mathf.Clamp (_X, _MinX, _MaxX);
		
		if(_OnlyHead)
		{
		_Y = Mathf.Clamp (_Y, Ytemp-_NeckMax, Ytemp+_NeckMax);
		}
		else
		{
		Ytemp = _Y;
		}
		
		if(_BodyReturn) 
		{
	        _Body.rotation = Quaternion.Lerp(_Body.rotation, Quaternion.Euler(0, _Y, 0), Time.deltaTime*10);
		_BodyReturn = false;
		}
		
		 // The neck is turned here so its local yaw can be measured, and turned again after the
		 // body correction so its world yaw stays _Y.
		 _Neck.transform.rotation = Quaternion.Euler(_Head.eulerAngles.x,_Y, _Head.eulerAngles.z);
		Yhead = _Neck.localEulerAngles.y;
		if(Yhead>180)
		{
		Yhead -= 360;
		}
		
		// Example: with _NeckMax 30 and local neck yaw 45, the body is set to the neck's yaw minus
		// 30.
		if(Mathf.Abs(Yhead)>_NeckMax)
		{
			if(Yhead>0)
			{
			_Body.rotation = Quaternion.Euler(0, _Neck.eulerAngles.y-_NeckMax,0);
			
			}
			
			else
			{
			_Body.rotation = Quaternion.Euler(0, _Neck.eulerAngles.y+_NeckMax, 0);
			}
	    }

	    _Neck.transform.rotation = Quaternion.Euler(_Head.eulerAngles.x,_Y, _Head.eulerAngles.z);
	    
	    _Cam.transform.localRotation = Quaternion.Euler (_X, 0, 0);
		}

		/// <summary>
		/// plX is a pitch target reached at plSpeed degrees per second; plYhead makes yaw follow
		/// the head, otherwise plY is added to the head's yaw.
		/// </summary>
		public void ProgtamLookSet(float X, float Y, float Speed, bool Yhead)
		{
		plX = X;
		plY = Y;
		plSpeed = Speed;
		plYhead = Yhead;
		}
		
		void ProgramLook()
		{
		// With _FixedHead set, the neck eases onto the head's rotation and the camera pitch eases
		// back to zero.
		if(!_FixedHead)
		{
		
		float Yhead = _Neck.localEulerAngles.y;
		
		_X = Mathf.MoveTowards(_X, plX , Time.deltaTime*plSpeed);
		
		_X = Mathf.Clamp (_X, _MinX, _MaxX);
		
		if(_Y>360){_Y-=360;}
		if(_Y<0){_Y+=360;}
		
		// This branch runs once per _BodyReturn request, easing both body and neck toward yaw _Y.
		if(_BodyReturn) 
		{
	        _Body.rotation = Quaternion.Slerp(_Body.rotation, Quaternion.Euler(0, _Y, 0), Time.deltaTime*10);
		_BodyReturn = false;
		
		_Neck.transform.rotation = Quaternion.Slerp(_Neck.transform.rotation, Quaternion.Euler(_Head.eulerAngles.x,_Y, _Head.eulerAngles.z), Time.deltaTime*50);
	
		}
		
		else
		if(plYhead) 
		{
		_Y=_Head.eulerAngles.y;
		
		_Neck.transform.rotation = Quaternion.Slerp(_Neck.transform.rotation, Quaternion.Euler(_Head.eulerAngles.x,_Y, _Head.eulerAngles.z), Time.deltaTime*50);
		}
		
		else
		{
		_Y=_Head.eulerAngles.y+plY;
		
		 _Neck.transform.rotation = Quaternion.Euler(_Head.eulerAngles.x,_Y, _Head.eulerAngles.z);
		}
		
	    _Cam.transform.localRotation = Quaternion.Euler (_X, 0, 0);
		}
		
		else
		{
		_Neck.transform.rotation = Quaternion.Lerp(_Neck.transform.rotation, _Head.rotation, Time.deltaTime*20);
		
		_Cam.transform.localRotation = Quaternion.Lerp(_Cam.transform.localRotation, Quaternion.Euler (0, 0, 0), Time.deltaTime*5);		
		}
		}
	}
