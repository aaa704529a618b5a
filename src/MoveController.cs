/*
 * Moves a CharacterController from key input each Update and classifies the ground it touches.
 * Axes _Z and _X ramp toward key targets with MoveTowards, and MainSpeed eases toward run, crouch,
 * walk or zero speed. The resulting world velocity goes to SimpleMove while grounded; while
 * airborne a scaled gravity vector is passed instead. OnControllerColliderHit sets GroundMaterial,
 * and sometimes WalkSpeed, from collider tags or from a mask texture sampled below the player. It
 * then pushes non-kinematic rigidbodies when the controller's only contact is below.
 */
using UnityEngine;



	public class MoveController : MonoBehaviour {

		public CharacterController _CC;

		public float WalkSpeed = 2;

		public float RunSpeed = 4;

		float SitSpeed = 1;

		public float MainSpeed = 2f;

		public bool _IsGrounded = true;

		public float _Z;

		public float _X;
		
		public Vector3 speed;
		
		public float SpeedMagnitude;
		
		public bool _MoveBlock;
		
		public bool _RunBlock;

		public string GroundMaterial = "Snow";

		public bool run;

		public bool crouch; 


		public float GravityMultipler = 1f;
		Vector3 Gravity;
		
		HeadLook _HeadLook;
		
		Player _Player;
		
		public	Color _MaskColor;
		
		Ray _Ray;
		
		RaycastHit rh;
		
		Color color;

		 private void Start()
		{
		// Player must sit on the same object; its _HeadLook is cached and used every frame.
		_CC = GetComponent<CharacterController>();
		_Player = GetComponent<Player>();
		_HeadLook = _Player._HeadLook;		
				
		}

		 private void Update()
		{
		_IsGrounded = _CC.isGrounded;
		
		// Forward wins when both keys are held. With no key, _Z decays at 1.5 per second, or at 1
		// per second once MainSpeed reaches 4, so running coasts longer.
		if (Input.GetKey(ControllSettings._MoveForward)&&!_MoveBlock)
		{
		_Z = Mathf.MoveTowards(_Z, 1, Time.deltaTime*1.5f);
		
		}
		
		else

		if (Input.GetKey(ControllSettings._MoveBack)&&!_MoveBlock)
		{
 		 
		// Backward input targets -0.5, half the forward value.
		_Z = Mathf.MoveTowards(_Z, -0.5f, Time.deltaTime*1.5f);
		
		}
		
		else
		if(MainSpeed<4)
		{
		_Z = Mathf.MoveTowards(_Z, 0, Time.deltaTime*1.5f);
		}
		
		else
		{
		_Z = Mathf.MoveTowards(_Z, 0, Time.deltaTime);
		}

		////////////////////////////////// для движения влево вправо
		if (Input.GetKey(ControllSettings._MoveLeft)&&!run&&MainSpeed<3&&!crouch&&!_MoveBlock)
		{
 		
		// Strafing is allowed only when not running, not crouching and with MainSpeed under 3.
		// Left gives positive _X because the velocity subtracts transform.right * _X.
		_X = Mathf.MoveTowards(_X, 0.7f, Time.deltaTime*1.5f);
		
		}	
		
		else

		if (Input.GetKey(ControllSettings._MoveRight)&&!run&&MainSpeed<3&&!crouch&&!_MoveBlock)
		{
 		 
		_X = Mathf.MoveTowards(_X,-0.7f, Time.deltaTime*1.5f);
		
		}
		
		else
		{
		_X = Mathf.MoveTowards(_X, 0, Time.deltaTime*1.5f);
		}

		
		// Running also requires _Power above 20. Lerp with deltaTime*1.5 closes part of the gap
		// each frame, so RunSpeed is approached gradually.
		if (  run&&!_RunBlock&&_Z>=0&&_Player._PlayerStats._Power>20)
		{
		MainSpeed = Mathf.Lerp(MainSpeed, RunSpeed, Time.deltaTime*1.5f);
		
		}
		
		else
		if (_Z!=0||_X!=0)
		{
		if (crouch)
		{
			if(_Z>0)
			{
			MainSpeed = Mathf.Lerp(MainSpeed, SitSpeed, Time.deltaTime*1.5f);
				
			}
			
			else
			{
			// When crouching with _Z not positive, the target is twice SitSpeed.
			MainSpeed = Mathf.Lerp(MainSpeed, SitSpeed*2, Time.deltaTime*1.5f);
				
			}
		
		
		}
		
		else
		
		if(!_Player._Hromanie)
		{	
		// When _Player._Hromanie is set, the walking target is 1.5 instead of WalkSpeed.
		MainSpeed = Mathf.Lerp(MainSpeed, WalkSpeed, Time.deltaTime*1.5f);
		}
		
		else MainSpeed = Mathf.Lerp(MainSpeed, 1.5f, Time.deltaTime*1.5f);
	
		}
		
		else
		{
		MainSpeed = Mathf.Lerp(MainSpeed, 0, Time.deltaTime*1.5f);
		}
		
		// This vector is used only in the airborne branch below.
		Gravity = Physics.gravity*GravityMultipler*Time.deltaTime;

		speed 
		= ((transform.forward * _Z) 
		- (transform.right * _X)) 
		* MainSpeed;
		
		// Diagonal input is divided by |Z|+|X| once that passes 1: full forward 1 and strafe 0.7
		// give 1/1.7 of each axis, and backward diagonals lose a further 30%.
		if (_Z!=0&&_X!=0)
		{
		
		if(_Z>0)
		{
		speed = speed/Mathf.Max(1f, Mathf.Abs(_Z)+Mathf.Abs(_X));
		}
		
		else
		{
		speed = speed/Mathf.Max(1f, Mathf.Abs(_Z)+Mathf.Abs(_X))*0.7f;
		}
		}

		
		// When grounded but blocked, SimpleMove is not called at all this frame.
		if(!_MoveBlock&&_IsGrounded) _CC.SimpleMove(speed);//linear velocity

		else
		if(!_IsGrounded)
		{
		_CC.SimpleMove(Gravity);
		}
		
		else
		{
		}
		
		// Any nonzero velocity, even one still fading out, requests a body return on every frame.
		SpeedMagnitude = speed.magnitude;
		
			if(SpeedMagnitude>0&&!_MoveBlock)
			{
			_HeadLook._BodyReturn = true;
			}
	
		}

		void OnControllerColliderHit(ControllerColliderHit hit)
		{
							
		// Of the tags, only Snow changes WalkSpeed; the other tags keep whatever WalkSpeed was
		// last set.
		if (hit.collider.CompareTag("Snow"))
		{
		WalkSpeed = 1.6f;
		GroundMaterial = "Snow";
		}
		
		else
		
		if (hit.collider.CompareTag("Ice"))
		{
		GroundMaterial = "Ice";
		}
		
		else if (hit.collider.CompareTag("IceSmall"))
		{
		GroundMaterial = "IceSmall";
		}

		else
		if (hit.collider.CompareTag("IceLittle"))
		{
		GroundMaterial = "IceLittle";
		}
		
		else
		{
				// Untagged ground is probed with a 2-unit ray straight down. A missing Renderer or
				// another material name reports "null" and returns early, which also skips the
				// rigidbody push.
				_Ray = new Ray(transform.position, -transform.up);
				
				if (Physics.Raycast(_Ray, out rh, 2f))
				{
					if(rh.collider.GetComponent<Renderer>()==false)
					{
					GroundMaterial = "null";
					return;
					
					}
					
					if(rh.collider.GetComponent<Renderer>().material.name!="LedMat (Instance)")
					{
					GroundMaterial = "null";
					return;
					}
				
					Vector2 Uvcoord = rh.textureCoord;
					 // The mask is sampled at three times the hit UV. Green, blue and red are
					 // tested in that order, so a later match wins: b 0.5 with r 0.8 ends as Ice.
					 // If none passes, GroundMaterial keeps its previous value.
					 Texture2D tex = ((Texture2D)rh.collider.gameObject.GetComponent<Renderer>().material.GetTexture("_Mask"));
					if(tex!=null)
					{
						color = tex.GetPixelBilinear(Uvcoord.x*3, Uvcoord.y*3);
					_MaskColor = color;
	
						if(color.g>0.4f)
						{
						WalkSpeed = 2;
						GroundMaterial = "SnowSmall";
						
						}
	
						if(color.b>0.4f)
						{
						WalkSpeed = 2;
						GroundMaterial = "Snow";
						}
						

						if(color.r>0.7f)
						{
						WalkSpeed = 2;	
						GroundMaterial = "Ice";
						}
		
					}

				}
				
				else
				{
				GroundMaterial = "null";
				}				
		}		
		
		
            Rigidbody body = hit.collider.attachedRigidbody;

            // Any flag besides Below, such as a side contact, skips the push.
            if (_CC.collisionFlags != CollisionFlags.Below)
            {
                return;
            }

            if (body == null || body.isKinematic)
            {
                return;
            }

            // The impulse is one tenth of the controller's velocity, applied at the contact point.
            body.AddForceAtPosition(_CC.velocity*0.1f, hit.point, ForceMode.Impulse);
			
			
		}


	
		
	}
