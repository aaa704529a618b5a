/*
 * Moves a CharacterController from key input each Update and reports the ground type it touches.
 * Axes _Z and _X ramp toward key targets, MainSpeed eases toward run, crouch, walk or zero, and
 * SimpleMove receives the combined velocity while grounded or a gravity vector while airborne.
 * Whenever the computed velocity is nonzero and movement is not blocked, it sets _BodyReturn on
 * the Player_Lite's HeadLook_Lite, which HeadLook_Lite consumes in its next LateUpdate. Collision
 * callbacks set GroundMaterial from tags or a sampled mask texture and nudge loose rigidbodies
 * underfoot.
 */
using UnityEngine;



	public class MoveController_Lite : MonoBehaviour 
	{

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
		
		HeadLook_Lite _HeadLook;
		
		Player_Lite _Player;
		
		public	Color _MaskColor;
		
		Ray _Ray;
		
		RaycastHit rh;
		
		Color color;

		 private void Start()
		{
		// Player_Lite must be on the same object; its _HeadLook is cached for the body-return
		// request.
		_CC = GetComponent<CharacterController>();
		_Player = GetComponent<Player_Lite>();
		_HeadLook = _Player._HeadLook;		
				
		}

		 private void Update()
		{
		_IsGrounded = _CC.isGrounded;
		
		// Holding forward and back together moves forward. With neither key, _Z returns to zero at
		// 1.5 per second, slowing to 1 per second at MainSpeed 4 or more.
		if (Input.GetKey(ControllSettings._MoveForward)&&!_MoveBlock)
		{
		_Z = Mathf.MoveTowards(_Z, 1, Time.deltaTime*1.5f);
		
		}
		
		else

		if (Input.GetKey(ControllSettings._MoveBack)&&!_MoveBlock)
		{
 		 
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
 		
		// Left raises _X toward 0.7 and right lowers it toward -0.7; both are refused while
		// running, crouching or at MainSpeed 3 and above.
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

		
		// Running only needs the run flag, no run block and _Z not negative.
		if (  run&&!_RunBlock&&_Z>=0)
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
			// Crouching with _Z zero or negative aims for 2, twice SitSpeed.
			MainSpeed = Mathf.Lerp(MainSpeed, SitSpeed*2, Time.deltaTime*1.5f);
				
			}
		
		
		}
		
		else
		{	
		MainSpeed = Mathf.Lerp(MainSpeed, WalkSpeed, Time.deltaTime*1.5f);
		}
	
		}
		
		else
		{
		MainSpeed = Mathf.Lerp(MainSpeed, 0, Time.deltaTime*1.5f);
		}
		
		// Passed to SimpleMove only when the controller is not grounded.
		Gravity = Physics.gravity*GravityMultipler*Time.deltaTime;

		// Positive _X points left because transform.right is subtracted.
		speed 
		= ((transform.forward * _Z) 
		- (transform.right * _X)) 
		* MainSpeed;
		
		// Diagonals are divided by |Z|+|X| once it passes 1: 1 and 0.7 give 1/1.7 per axis, and
		// backward diagonals take a further 0.7.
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

		
		// Grounded with _MoveBlock set leaves SimpleMove uncalled this frame.
		if(!_MoveBlock&&_IsGrounded) _CC.SimpleMove(speed);//linear velocity

		else
		if(!_IsGrounded)
		{
		_CC.SimpleMove(Gravity);
		}
		
		else
		{
		}
		
		SpeedMagnitude = speed.magnitude;
		
			if(SpeedMagnitude>0&&!_MoveBlock)
			{
			_HeadLook._BodyReturn = true;
			}
	
		}

		void OnControllerColliderHit(ControllerColliderHit hit)
		{
							
		// Snow also sets WalkSpeed to 1.6; the other tags leave it unchanged.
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
		{
				// The ray starts at the player's position and reaches 2 units down; no hit, no
				// Renderer or another material name gives "null".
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
					 // The sample uses three times the hit UV. Later channel tests override
					 // earlier ones, and a pixel matching no threshold leaves GroundMaterial as
					 // before.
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

            // The push happens only when the sole contact flag is Below and the body is
            // non-kinematic.
            if (_CC.collisionFlags != CollisionFlags.Below)
            {
                return;
            }

            if (body == null || body.isKinematic)
            {
                return;
            }

            // The push impulse is 0.1 of the controller velocity at the contact point.
            body.AddForceAtPosition(_CC.velocity*0.1f, hit.point, ForceMode.Impulse);
			
			
		}


	
		
	}
