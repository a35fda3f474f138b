/*
 * Drives a player-controlled skateboarder whose forward speed grows with distance travelled along
 * z. Each frame, Update runs moveSkater (steering, jumping, crouching, height and speed limits),
 * then CheckFisty (detects objects tagged "Fisteable" below), then collects trick coins and a
 * combo multiplier and pays them to Game after a quiet spell. Input arrives through setAxis and
 * setTrick, and hits arrive through setCollision. Losing can happen by tipping while on a
 * Fisteable, by landing before a trick finishes, or through setCollision; each sets _colision and
 * _isDie and calls DesactiveRagdoll(false). Whether Game.Instance exists decides between game and
 * tutorial behaviour.
 */
using UnityEngine;
using Market;

public class Skater : MonoBehaviour {

	[SerializeField]
	public string _nombre;

	/// <summary>
	/// Start compares this against one fixed name; a match selects board material 2 instead of the
	/// configured skateboard type.
	/// </summary>
	[SerializeField]
	public string _nombre2;

	//////WHEELS COLLIDER
	[SerializeField]
	Animator _animation;
	/// <summary>
	/// All four wheels get the same steerAngle each frame in moveSkater; only the front two are
	/// checked for isGrounded on landing.
	/// </summary>
	[SerializeField]
	WheelCollider _trackFL;
	[SerializeField]
	WheelCollider _trackFR;
	[SerializeField]
	WheelCollider _trackRL;
	[SerializeField]
	WheelCollider _trackRR;
	/// <summary>
	/// Its position is returned by getColliderPosition; DesactiveRagdoll scales it to zero on a
	/// non-grind loss and back to one on restore.
	/// </summary>
	[SerializeField]
	Transform _collider;

	/// <summary>
	/// //Physics Propertys
	/// </summary>
	[SerializeField]
	float _accelerationX;
	/// <summary>
	/// Base forward speed: calcVelocity adds 0.01 per unit of z to it, and the steering limit
	/// shrinks as speed rises above it.
	/// </summary>
	[SerializeField]
	float _minVeloxityZ;
	[SerializeField]
	float _maxVeloxityZ;
	[SerializeField]
	float _maxVeloxityY;
	/// <summary>
	/// Above this height, upward velocity is cut to 40% every frame; over an object tagged
	/// "Skatepark" the ceiling is 1.5 higher.
	/// </summary>
	[SerializeField]
	float _maxPositionY;
	[SerializeField]
	float _maxWheelAngle;
	/// <summary>
	/// While airborne, sideways input sets x velocity directly to plus or minus this value.
	/// </summary>
	[SerializeField]
	private float _AirVelocityX;
	/// <summary>
	/// Once true, input is zeroed, steering stops and forward speed is forced to zero.
	/// </summary>
	[SerializeField]
	private bool _colision;


	//Propertys For Balance
	[SerializeField]
	public eSkaterType _skaterType;//Property For Get Skater Type
	/// <summary>
	/// moveSkater never steers while on a Fisteable; setBalance adds this to the z angular velocity
	/// when the roll angle is between 0 and 40 degrees and subtracts it between 300 and 360.
	/// </summary>
	[SerializeField]
	private float _SkaterBalance;//Property To Balance Skater Angular Velocity
	[SerializeField]
	private float _AccelerationAngunlar;//Property a Manual Balance Angular Velocity
	/// <summary>
	/// A trick is active for this long; landing before it runs out loses the game.
	/// </summary>
	[SerializeField]
	private float _TimeToArriveTrick;//Propetrt Time to arrive Trick or repite action;
	[SerializeField]
	private float _RecompensaTrick;//Property Recompense to Trick
	[SerializeField]
	private GameObject _board;
	[SerializeField]
	private GameObject _Shadow;
	[SerializeField]
	private GameObject _Head;
	[SerializeField]
	private GameObject _Skate;
	[SerializeField]
	private int _speedStars;
	[SerializeField]
	private int _TechniqueStars;
	[SerializeField]
	private int _HangtimeStars;
	[SerializeField]
	private int _BalanceStars;
	/// <summary>
	/// Latches so the "fall" animation bool is raised only once per airborne spell.
	/// </summary>
	[SerializeField]
	private bool _Fall;
	[SerializeField]
	public eBoardType _boardType;

	private sAxis _axis;
	private bool _jump;
	private bool _pressJump;
	/// <summary>
	/// Set to 0.6 on each jump and counted down; crouch is allowed only after it reaches zero.
	/// </summary>
	private float _jumpTimer;
	private Vector3 _JumpImpulse;
	private bool _crouch;
	private float _streetWidth;
	/// <summary>
	/// Time since the last jump; it starts at -0.2, so the landing check (over 0.5) waits 0.7 s. It
	/// also gates setTrick (under 0.3) and CheckFisty.
	/// </summary>
	private float dtJump;
	private float dtFall;
	private bool _IsFisty;
	/// <summary>
	/// Set when jumping off a Fisteable; until dtJump passes 0.5 it blocks a new jump and raises
	/// CheckFisty's delay from 0.025 to 0.3.
	/// </summary>
	private bool _IsJumpFisty;
	private float _fisteablePositionX;
	private float _fisteablePositionY;
	private int _ComboMultiplicador;
	private float _TrickCoins;
	private bool _isPlayTrick;
	private float dtTrick;
	private float dtEntreTricks;
	/// <summary>
	/// 0 means idle, 1 trick, 2 Fisty; the combo multiplier rises only when this changes.
	/// </summary>
	private int _lastStateTrick;
	/// <summary>
	/// Ramp kept within -0.2 to 0.2 and sent to the animator as "velocityX".
	/// </summary>
	private float dtTurnSkater;
	private Tutorial _tutorial;
	private AnimatorToRagdoll _ragdoll;
	private SoundManager _soundmanager;
	private bool _isDie;
	/// <summary>
	/// Set only by a tipping loss in setBalance, so DesactiveRagdoll keeps the colliders and the
	/// non-kinematic body; cleared by that call.
	/// </summary>
	private bool _GrindDie;
	/// <summary>
	/// Height above the current Fisteable; setBalance keeps it at 0.52 or more, and jump needs it
	/// below 0.525.
	/// </summary>
	private float _distanceFisty;
	private float dtDie;
	private float dtFisty;
	private bool _isInmortal;

	/// <summary>
	/// Puts the skater back at x 0, y 0.5, z pDistance, upright, and clears every timer and flag.
	/// The two-second Invoke of setMortal makes setCollision ignore hits during that window.
	/// </summary>
	public void reset(float pDistance){
		dtDie = 0;
		dtFisty = 0;
		_GrindDie = false;
		_animation.SetBool("fistBores", false);
		_distanceFisty = 0;
		_isDie = false;
		_colision = false;
		_jump = false;
		_crouch = false;
		_jumpTimer = 0f;
		transform.position = new Vector3 (0, 0.5f, 0 + pDistance);
		transform.rotation = Quaternion.identity;
		if(Game.Instance){
			Game.Instance.getSoundManager().playIdle();
			Game.Instance.getSoundManager().playFisty();
			Game.Instance.getSoundManager().stopFisty();
		}
		dtJump = 0;
		_fisteablePositionX = 0;
		_IsJumpFisty = false;
		_TrickCoins = 0;
		_isPlayTrick = false;
		dtTrick = 0f;
		dtEntreTricks = 0f;
		_ComboMultiplicador = 0;
		_lastStateTrick = 0;
		dtFall = 0;
		_pressJump = false;
		// Restores collider scale, the Animator and a non-kinematic body, so the velocity reset
		// below takes effect.
		DesactiveRagdoll(true);
		if (!rigidbody.isKinematic)
			rigidbody.velocity = new Vector3 (0, 0, 0);
		playIdle ();
		Invoke ("setMortal",2);
	}
	// Use this for initialization
	void Start () {
		// Start leaves the skater immortal; only setMortal (scheduled by reset) or setInmortal
		// clears it.
		_isInmortal = true;
		dtDie = 0;
		dtFisty = 0;
		_GrindDie = false;
		_distanceFisty = 0;
		// With no Game, the sound manager and Tutorial are found by object name; the tutorial is
		// used only in the matching branch of setCollision.
		if(Game.Instance){
			_soundmanager = Game.Instance.getSoundManager();
		}else{

			_soundmanager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
			_tutorial = GameObject.Find("Tutorial").GetComponent<Tutorial>();
		}
		_pressJump = false;
		if (_nombre2 == "McFly")
			_board.renderer.material = GameObject.Find ("PrefabsList").GetComponent<PrefabsList>().getBoardMaterial(2);
		else 
		_board.renderer.material = GameObject.Find ("PrefabsList").GetComponent<PrefabsList>().getBoardMaterial((int)Configuration.Instance.getSkateboardType());
		rigidbody.centerOfMass = new Vector3 (0, 0, 0);
		// moveSkater pushes the skater back once x leaves plus or minus half of this, that is
		// 3.125.
		_streetWidth = 6.25f;
		dtJump = 0;
		_fisteablePositionX = 0;
		_IsJumpFisty = false;
		_TrickCoins = 0;
		_isPlayTrick = false;
		dtTrick = 0f;
		dtEntreTricks = 0f;
		_ComboMultiplicador = 0;
		_lastStateTrick = 0;
		dtFall = 0;
		_ragdoll = GetComponentInChildren<AnimatorToRagdoll>();
		DesactiveRagdoll (true);

	}

	void Update () {
		// moveSkater runs before CheckFisty, so steering and jumping this frame use last frame's
		// _IsFisty.
		moveSkater ();
		CheckFisty ();
		if (!_isDie)
			setAlphaShadow ();
		else _Shadow.GetComponent<ShadowTransparent> ().setAlpha (0);

		dtFall += Time.deltaTime;
		if (_isPlayTrick || _IsFisty) {
			if(_IsFisty){
				
				setBalance();

				// Grows per frame, so the rate depends on frame rate: at 60 fps, (0.2 + 0.0167) ×
				// 60 ≈ 13 coins per second.
				_TrickCoins += (0.2f + Time.deltaTime);
				// Trick, then Fisty, then trick again gives a multiplier of 3.
				if (_lastStateTrick != 2) {
					_ComboMultiplicador ++;
					_lastStateTrick = 2;
				}
			}
			if(_isPlayTrick){
				dtTrick += Time.deltaTime;
				if(dtTrick > _TimeToArriveTrick){
					_isPlayTrick = false;
				}
				if (_lastStateTrick != 1) {
					_ComboMultiplicador ++;
					_lastStateTrick = 1;
				}
			}
			
		}else if(!_IsFisty && !_isPlayTrick) {
			dtEntreTricks += Time.deltaTime;
			// After 0.87 s with neither trick nor Fisty, the payout is coins × multiplier: one
			// trick worth 10 pays 10 × 1 = 10. setTrick, leaving a Fisteable and jumping off one
			// restart this wait.
			if (dtEntreTricks > 0.87 && _lastStateTrick != 0){
				if(Game.Instance){
					Game.Instance.setCoinTrick(_TrickCoins * _ComboMultiplicador);
				}
				_TrickCoins = 0;
				_lastStateTrick = 0;
				_ComboMultiplicador = 0;
			}
			
		}
		// The body becomes kinematic only after a non-grind loss; until then dtDie keeps counting,
		// and DesactiveRagdoll uses it.
		if(rigidbody.isKinematic){
			checkHeadVelocity();
		}else{	
			dtDie += Time.deltaTime;
		}
	}
	
	private void checkHeadVelocity(){	
		// Caps the head's upward speed at 6, or else its forward speed at 25; only one cap applies
		// per frame.
		if(_Head.rigidbody.velocity.y > 6){
			_Head.rigidbody.velocity = new Vector3(_Head.rigidbody.velocity.x,6,_Head.rigidbody.velocity.z);
		}else if(_Head.rigidbody.velocity.z > 25){
			_Head.rigidbody.velocity = new Vector3(_Head.rigidbody.velocity.x,_Head.rigidbody.velocity.y,25);
		}
	}

	private void setAlphaShadow(){
		if (_jump) {
				_Shadow.GetComponent<ShadowTransparent> ().FadeOut ();
		} else {
				_Shadow.GetComponent<ShadowTransparent> ().FadeIn ();
		}
		// On a Fisteable the shadow is hidden, overriding the fade chosen above.
		if (_IsFisty) {
				_Shadow.GetComponent<ShadowTransparent> ().setAlpha (0);
		}
	}

	public bool isJump(){
		if (_jump && !_IsFisty) {
			return true;
		}else
			return false;
	}

	public bool isPlayTrick(){
		return _isPlayTrick;
	}

	/// <summary>
	/// Runs each frame while on a Fisteable. Height closes 4% of the gap per frame and never drops
	/// below 0.52 above the object: at object y 1 and skater y 2 the result is 1.96. X closes 30%
	/// when right of the object and snaps when left: 0.5 becomes 0.35 for an object at 0.
	/// </summary>
	private void setBalance(){

		_trackFL.steerAngle = 0;
		_trackFR.steerAngle = 0;
		_trackRL.steerAngle = 0;
		_trackRR.steerAngle = 0;

		float yAux = transform.position.y;
		float xAux = transform.position.x;

		//**** Fix Jump
		if (_fisteablePositionY + 0.52f < yAux) {
			yAux -= ((yAux - _fisteablePositionY) * 0.04f);
		} else {
			yAux = _fisteablePositionY + 0.52f;
		}
		_distanceFisty = yAux - _fisteablePositionY;

		//***** Fix Position X
		if (_fisteablePositionX < xAux) {
			xAux -= ((xAux - _fisteablePositionX) * 0.3f);
		} else {
			xAux = _fisteablePositionX;
		}
		transform.position = new Vector3 (xAux, yAux, transform.position.z);
		// Only forward motion survives, so physics cannot pull the skater off the object.
		rigidbody.velocity = new Vector3 (0, 0, rigidbody.velocity.z);
		if (transform.rotation.eulerAngles.z > 0 && transform.rotation.eulerAngles.z < 40) {
			rigidbody.angularVelocity = new Vector3 (0, 0, rigidbody.angularVelocity.z + _SkaterBalance);
		} else if (transform.rotation.eulerAngles.z > 300 && transform.rotation.eulerAngles.z < 360) {
			rigidbody.angularVelocity = new Vector3 (0, 0, rigidbody.angularVelocity.z - _SkaterBalance);
		}

		// A roll beyond 30 degrees either way loses, but only in the game. _GrindDie is set before
		// DesactiveRagdoll so the body is not made kinematic.
		if (transform.rotation.eulerAngles.z > 30 && transform.rotation.eulerAngles.z < 330 && !_colision) {
			if (Game.Instance) {
				_colision = true;
				rigidbody.velocity = new Vector3 (rigidbody.velocity.x, 4, rigidbody.velocity.z);
				if (!_IsJumpFisty)
					_animation.SetBool ("fistBores", false);
				_soundmanager.playCaida ();
				Game.Instance.setGameLose ();
				_Shadow.GetComponent<ShadowTransparent>().setAlpha (0);
				_isDie = true;
				_IsFisty = false;
				_soundmanager.stopFisty ();
				_GrindDie = true;
				
				DesactiveRagdoll (false);
			}
		}
		// Counts only while on a Fisteable, since CheckFisty zeroes it on entry; jump allows
		// leaving after 0.45 s.
		dtFisty += Time.deltaTime;
	}
	
	private void moveSkater () {
		if (!_IsFisty) {
			// Casts down 4 units from one unit above the skater to find whether an object tagged
			// "Skatepark" is below.
			RaycastHit[] rays = Physics.RaycastAll (transform.position + Vector3.up, Vector3.down, 4);
			Debug.DrawRay (transform.position + Vector3.up, Vector3.down, Color.green);
			bool onSkatepark = false;
			foreach (RaycastHit h in rays) {
				if (h.collider.gameObject.tag == "Skatepark") {
					onSkatepark = true;
				}
			}
		
			if (onSkatepark) {
				if (transform.position.y > _maxPositionY + 1.5f) {
					if (rigidbody.velocity.y > 0) {
						rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y * 0.4f, rigidbody.velocity.z);
					}
				}
			}else{
				if (transform.position.y > _maxPositionY) {
					if (rigidbody.velocity.y > 0) {
						rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y * 0.4f, rigidbody.velocity.z);
					}
				}
			}
		}
		if (rigidbody.velocity.y > _maxVeloxityY) 
			rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y * 0.6f, rigidbody.velocity.z);
		// Snapshots of the state before steering; velocity.x drives the turn animation and
		// velocity.z is rebuilt from calcVelocity.
		Vector3 velocity = rigidbody.velocity;
		Vector3 position = transform.position;
		float steerAngle = _trackFL.steerAngle;
		
		if(transform.position.y < 0.002){
			rigidbody.velocity = new Vector3(rigidbody.velocity.x,0.5f,rigidbody.velocity.z);
		}
		
		if (!_colision) {
				// On the ground with no vertical input, the ramp moves toward ±0.2 while x speed
				// is above 0.2 in size. Otherwise it returns toward zero at twice the rate,
				// snapping to 0 when the next step would cross it.
				if (!_jump && _axis.y == 0) {
						if (velocity.x > 0.2) {
								if (dtTurnSkater < 0.2) {
										dtTurnSkater += Time.deltaTime;
								} else {
										dtTurnSkater = 0.2f;
								}
						} else if (velocity.x < -0.2) {
								if (dtTurnSkater > -(0.2f)) {
										dtTurnSkater -= Time.deltaTime;
								} else {
										dtTurnSkater = -(0.2f);
								}
						} else if (dtTurnSkater > 0 && dtTurnSkater - Time.deltaTime * 2 >= 0) {
								dtTurnSkater -= Time.deltaTime * 2;
						} else if (dtTurnSkater > 0 && dtTurnSkater - Time.deltaTime * 2 >= 0) {
								dtTurnSkater -= Time.deltaTime * 2;
						} else if (dtTurnSkater < 0 && dtTurnSkater + Time.deltaTime * 2 <= 0) {
								dtTurnSkater += Time.deltaTime * 2;
						} else {
								dtTurnSkater = 0;
			
						}
						playAnimation (dtTurnSkater);
				}else if(_jump && !_IsFisty){
					if(_axis.x > 0){
						rigidbody.velocity = new Vector3(_AirVelocityX,rigidbody.velocity.y,rigidbody.velocity.z);
					}else if(_axis.x < 0){
						rigidbody.velocity = new Vector3(-_AirVelocityX,rigidbody.velocity.y,rigidbody.velocity.z);
					}
				}
				if (_axis.x != 0) {
						if (!_IsFisty) {
								// Full deflection adds _accelerationX per second to the angle.
								// Partial deflection sets it directly: _accelerationX 40 and axis
								// 0.5 give 40 × 0.5 × 0.125 = 2.5.
								if (Mathf.Abs (_axis.x) == 1) {
										steerAngle += (_axis.x * _accelerationX * Time.deltaTime);
								} else {
										steerAngle = (_accelerationX * _axis.x * 1.25f * 0.1f);
								}

								// The limit shrinks with speed: _maxWheelAngle 30, minimum speed
								// 10 and current z speed 30 give 30 / (1 + 20 × 0.05) = 15.
								float maxAngle = _maxWheelAngle / (1 + ((velocity.z - _minVeloxityZ) * 0.05f));
								if (steerAngle > maxAngle) {
										steerAngle = maxAngle;
								} else if (steerAngle < -maxAngle) {
										steerAngle = -maxAngle;
								}
						} else {
								// On a Fisteable, sideways input rolls the skater instead of
								// steering; positive x lowers the z angular velocity.
								if (_axis.x > 0) {
										rigidbody.angularVelocity = new Vector3 (0, 0, rigidbody.angularVelocity.z - _AccelerationAngunlar);
								} else {
										rigidbody.angularVelocity = new Vector3 (0, 0, rigidbody.angularVelocity.z + _AccelerationAngunlar);
								}
						}
				} else if (!_IsFisty) {
						// With no input the angle decays by 10% per frame.
						steerAngle *= 0.9f;
				}
				jump ();
				crouch ();

				velocity.z = calcVelocity (position.z);

		} else {
				velocity.z = 0;
				_axis.x = 0;
				_axis.y = 0;
		}

		// Outside the street edges, both steering and x velocity are forced to 2 back toward the
		// centre.
		if (position.x > _streetWidth * 0.5f) {
				steerAngle = -2;
				velocity.x = -2;
				if (!rigidbody.isKinematic) {
					rigidbody.velocity = new Vector3 (velocity.x, rigidbody.velocity.y, velocity.z);
				}
		} else if (position.x < _streetWidth * -0.5f) {
				steerAngle = 2;
				velocity.x = 2;
				if (!rigidbody.isKinematic) {
					rigidbody.velocity = new Vector3 (velocity.x, rigidbody.velocity.y, velocity.z);
				}
		}
		if (position.y < 0) {
				velocity.y = 2;
		}
		
		_trackFL.steerAngle = steerAngle;
		_trackFR.steerAngle = steerAngle;
		_trackRL.steerAngle = steerAngle;
		_trackRR.steerAngle = steerAngle;
		// Only z is written back here; x comes from the edge push above or from physics.
		if (!rigidbody.isKinematic) {
			rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y, velocity.z);
		}
		// The skater is forced upright each frame, except on a Fisteable, where the z roll is kept
		// for balancing.
		if (!_IsFisty)	
			transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		else
			transform.rotation = Quaternion.Euler (new Vector3 (0, 0, transform.rotation.eulerAngles.z));
		dtJump += Time.deltaTime;
		// Landing is checked only more than 0.5 on dtJump after a jump, with a front wheel
		// grounded. If a trick is still within _TimeToArriveTrick the game is lost; otherwise the
		// trick just ends.
		if (!_IsFisty && dtJump > 0.5) { 
			if (_trackFL.isGrounded || _trackFR.isGrounded) {
				
				if (_jump) {
					playAnimation ("rebote");
				}
				_jump = false;
				_pressJump = false;
							
				_IsJumpFisty = false;
						if (_isPlayTrick) {
								if (dtTrick < _TimeToArriveTrick && Game.Instance) {
									
										_colision = true;
										rigidbody.velocity = new Vector3 (rigidbody.velocity.x, 4, rigidbody.velocity.z);
										_animation.SetBool ("fistBores", false);
										_soundmanager.playCaida ();
										Game.Instance.setGameLose ();
										_Shadow.GetComponent<ShadowTransparent> ().setAlpha (0);
										_isDie = true;
										_IsFisty = false;
										_soundmanager.stopFisty ();
										DesactiveRagdoll (false);
										_isPlayTrick = false;
										dtTrick = 0;
										_TrickCoins = 0;
										
								} else {
										_isPlayTrick = false;
										dtTrick = 0;
								}
						}
						
		} else {

				// With no front wheel grounded, the skater counts as airborne.
				_jump = true;
				transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
						
		}
		}
		PlayFall (velocity, position);
		if(dtJump > 0.5){
			_IsJumpFisty = false;
		}

		// In "caida" above y 1, vertical speed grows by 7% per frame. In "fall" above y 0.75,
		// rising is slowed by 0.7% and falling sped up by 3.5%.
		if (_animation.GetCurrentAnimatorStateInfo (0).IsName ("caida")) {
			if(transform.position.y > 1)
				rigidbody.velocity = new Vector3(rigidbody.velocity.x,(rigidbody.velocity.y + (rigidbody.velocity.y * 0.07f)), rigidbody.velocity.z);
		}
		if (_animation.GetCurrentAnimatorStateInfo (0).IsName ("fall")) {
			if(transform.position.y > 0.75f)
			if (rigidbody.velocity.y > 0) {
				rigidbody.velocity = new Vector3(rigidbody.velocity.x,(rigidbody.velocity.y - (rigidbody.velocity.y * 0.007f)), rigidbody.velocity.z);
			}
			else{
				rigidbody.velocity = new Vector3(rigidbody.velocity.x,(rigidbody.velocity.y + (rigidbody.velocity.y * 0.035f)), rigidbody.velocity.z);
			}
		}
		
		
	}
	
	private void PlayFall (Vector3 velocity, Vector3 position) {
		// _pressJump stays true from a jump until landing, so this fires only when airborne
		// without having pressed jump. Its dtJump reset delays the landing check and reopens the
		// setTrick window.
		if (velocity.y < 4 && _jump && position.y > 0.1f && !_pressJump) {
			if (!_Fall) {
				_Fall = true;
				playAnimation ("fall", true);
				dtJump = 0;
			}	
		} else {
			_Fall = false;
			playAnimation ("fall", false);
		}
	}
	
	public float calcVelocity(float posZ){
		// Example: minimum 10 and maximum 20 give 15 at z 500; at z 2000 the sum of 30 is capped
		// to 20.
		float velAux = _minVeloxityZ  + (posZ*0.01f);
		if (velAux > _maxVeloxityZ) {
			velAux = _maxVeloxityZ;
		}	
		return velAux;
	}
	
	private void jump () {
	
		if (_jumpTimer > 0) 
			_jumpTimer -= Time.deltaTime;
		else _jumpTimer = 0;
		// A jump starts from the ground, or from a Fisteable when close to it after 0.45 s there,
		// but not again right after a jump off a Fisteable.
		if (!_jump || (_IsFisty && _distanceFisty < 0.525f && dtFisty > 0.45f)) {
			if(!_IsJumpFisty && _axis.y > 0){
				_jumpTimer = 0.6f;
				_jump = true;
				_crouch = false;
				if (_IsFisty)  //***jump from grind
				{
					// Jumping off a Fisteable uses a larger impulse (25000 vs 23000) and ends the
					// Fisty state at once.
					_JumpImpulse = new Vector3(0, 25000 , 0);
					rigidbody.AddForce(_JumpImpulse);
					_IsFisty = false;
					_soundmanager.stopFisty ();
					_jump = true;
					dtJump = -0.2f;
					dtEntreTricks = 0f;
					_IsJumpFisty = true;
					playAnimation ("jumpFisty");
				}
				else {
					playAnimation ("jump0");
					_JumpImpulse = new Vector3(0, 23000 , 0);
					rigidbody.AddForce(_JumpImpulse);
					dtJump = -0.2f;
				}
				_pressJump = true;
				_soundmanager.playJumpPre ();
			}
		}
		
		
	}

	void setImpulse(){
		rigidbody.AddForce(_JumpImpulse);
	}
	
	public void setTrick () {
						// dtJump starts at -0.2, so tricks are accepted during the first 0.5 s of
						// a jump. Random.Range with ints returns 1 to 4, so one of the triggers
						// "jump1" to "jump4" fires.
						if (dtJump < 0.3 && !_isPlayTrick && !_colision) {
								_animation.SetBool ("fistBores", false);
								playAnimation ("jump" + Random.Range (1, 5));
								_soundmanager.playJumpPre ();
								_isPlayTrick = true;
								dtTrick = 0;
								_TrickCoins += _RecompensaTrick;
								dtEntreTricks = 0;
						}
	}
	
	private void crouch () {
		// Waits 0.6 s after a jump; in the air it pulls the skater down and ends the jump.
		if (!_crouch && _jumpTimer == 0 && !_IsFisty && !_isPlayTrick && _axis.y < 0) {
			if (_jump) {
				_soundmanager.playJumpPost ();
				rigidbody.AddForce(new Vector3(0, -20000 , 0));
				_jump = false;
			}
			_crouch = true;
			playAnimation ("crouch");
		}
	}
	
	public void setAxis(sAxis pAxis){
		// After losing, input is held at zero whatever is passed.
		if(!_colision)
			_axis = pAxis;
		else{
			_axis.x = 0;
			_axis.y = 0;
		}
		
	}
	
	public void setCollision(bool pBack){
		// In the game a hit is ignored while immortal; the first hit loses, then the skater turns
		// immortal so later hits do nothing. Without Game, the tutorial is told instead and no
		// loss is set.
		if(Game.Instance){
			if(!_isInmortal){
				_axis.x = 0;
				_axis.y = 0;
				if(!_colision){
					_colision = true;
					_soundmanager.playCaida();
					Game.Instance.setGameLose();
					_Shadow.GetComponent<ShadowTransparent> ().setAlpha (0);
					_isDie = true;
				}
				DesactiveRagdoll(false);
				setInmortal(true);
			}
		}else{

			_Shadow.GetComponent<ShadowTransparent> ().setAlpha (0);
			_isDie = true;
			DesactiveRagdoll(false);
			_tutorial.setCollision();
			Debug.Log("set collision tutorial");
		}
	}
	
	public void setCrouchEnd(){
		Debug.Log("setCrouchEnd");
		_crouch = false;
		_jump = false;
	}
	
	public void setJumpEnd(){
		_crouch = false;
		if(!_colision)
			_soundmanager.playJumpPost (); 
	}
	
	public Vector3 getColliderPosition(){
		return _collider.position;	
	}
	
	public void playIdle () {
		playAnimation ("idle");
	}

	public void playIdleSelect(){
		// A type with no case here plays no selection animation.
		switch(_skaterType){
			case eSkaterType.skater0:
				_animation.Play("selec-1");
				break;
			case eSkaterType.skater1:
				_animation.Play("selec-3gordo");
				break;
			case eSkaterType.skater2:
				_animation.Play("select-1");
				break;
			case eSkaterType.skater4:
				_animation.Play("select-2");
				break;
			case eSkaterType.skater3:
				_animation.Play("stand-kid");
				break;
			case eSkaterType.skater5:
				_animation.Play("selec-2");
				break;
		}
	}
	
	public float getMinVelocity(){
		return _minVeloxityZ; 
	}
	
	public float getMaxVelocity(){
		return _maxVeloxityZ;
	}
	
	/// <summary>
	/// The three overloads set an animator trigger, the "velocityX" float or a named bool.
	/// </summary>
	private void playAnimation (string pAnimation) {
		_animation.SetTrigger(pAnimation);
	}
	
	private void playAnimation(float pDirection){
		_animation.SetFloat("velocityX",pDirection);
	}
	
	private void playAnimation(string pAnimation,bool pIsAnimation){
		_animation.SetBool(pAnimation,pIsAnimation);
	}
	
	//*****CheckFisty.
	public void CheckFisty(){
		// Sphere of radius 0.22 from one unit above. Detection waits 0.3 on dtJump, or only 0.025
		// unless the jump was off a Fisteable, and also 0.1 s on dtEntreTricks. With several hits
		// the last Fisteable found sets the position.
		RaycastHit[] rays = Physics.SphereCastAll (transform.position + Vector3.up, 0.22f, Vector3.down * 0.001f, 1.6f);
		Debug.DrawRay (transform.position + Vector3.up, Vector3.down, Color.green);
		bool onFisteable = false;
		bool canFisty=false;
		if(dtJump > 0.3f)
			canFisty = true;
		else if(dtJump > 0.025f && !_IsJumpFisty)
			canFisty = true;
		if (canFisty) {
				foreach (RaycastHit h in rays) {
			
						if (h.collider.gameObject.tag == "Fisteable" && dtEntreTricks > 0.1) {
					
								onFisteable = true;
								_fisteablePositionX = h.collider.transform.position.x;
								_fisteablePositionY = h.collider.transform.position.y;
						}
				}
		}
		if (onFisteable) {
			// On entry, the front or back animation and a small roll of ±0.1 are both chosen at
			// random.
			if(!_IsFisty && !_colision){
				dtFisty = 0;
				_animation.SetBool("fistBores",true);
				if(Random.Range(0,2)==1)
					playAnimation ("fistborestrigger");
				else
					playAnimation ("fistboresbacktrigger");
				if(Random.Range(0,2) == 1){
					rigidbody.angularVelocity = new Vector3(0,0,0.1f);
				}else{
					rigidbody.angularVelocity = new Vector3(0,0,-0.1f);
				}
				_soundmanager.playFisty();
			}
			_IsFisty = true;
		}else{
			// Leaving without a loss drops any unpaid trick coins and restarts the between-tricks
			// wait.
			if(_IsFisty && !_colision){
				if(!_IsJumpFisty)
					_animation.SetBool("fistBores",false);
				_soundmanager.stopFisty();
				_TrickCoins = 0;
				dtEntreTricks = 0f;
			}
			_IsFisty = false;
		}
	}

	public bool getFisty(){
		return  _IsFisty;
	}
	
	public float getVelocityY(){
		return rigidbody.velocity.y;
	}
	
	public bool getTrick(){
		return _isPlayTrick;
	}

	public float getBalance () {
		// Roll in degrees, from 0 up to 360.
		return rigidbody.rotation.eulerAngles.z;
	}

	/// <summary>
	/// Coins are truncated to an int.
	/// </summary>
	public int getCoinsTrick(){
		return (int)_TrickCoins;
	}

	public int getComboMultiplicador(){
		return _ComboMultiplicador;
	}

	/// <summary>
	/// true restores scale, the Animator, a non-kinematic body and free rotation. false turns off
	/// the Animator and freezes Y rotation. Unless _GrindDie is set, it also shrinks the colliders
	/// to zero and makes the body kinematic. After more than 1 s of dtDie it pushes the head and
	/// board.
	/// </summary>
	public void DesactiveRagdoll(bool active){
		if(active){
			_collider.gameObject.transform.localScale = new Vector3(1,1,1);
			_trackFL.gameObject.transform.localScale = new Vector3(1,1,1);
			_trackFR.gameObject.transform.localScale = new Vector3(1,1,1);
			_trackRL.gameObject.transform.localScale = new Vector3(1,1,1);
			_trackRR.gameObject.transform.localScale = new Vector3(1,1,1);
			rigidbody.isKinematic = false;
			_animation.enabled = active;
		}else{
			_animation.enabled = active;
		}
		if(_ragdoll != null)
			_ragdoll.SetChildRigidBodiesKinimatic(active);
		if(!active)
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationY;
		else
			rigidbody.constraints = RigidbodyConstraints.None;
		
		if(!active){
			if(!_GrindDie){
				_collider.gameObject.transform.localScale = new Vector3(0,0,0);
				_trackFL.gameObject.transform.localScale = new Vector3(0,0,0);
				_trackFR.gameObject.transform.localScale = new Vector3(0,0,0);
				_trackRL.gameObject.transform.localScale = new Vector3(0,0,0);
				_trackRR.gameObject.transform.localScale = new Vector3(0,0,0);
				rigidbody.isKinematic = true;
				if(dtDie > 1){
					_Head.rigidbody.AddForce(new Vector3(0,28000,38000));
					_Skate.rigidbody.AddForce(new Vector3(0,500,500));
					dtDie = 0;
				}
			}
			_GrindDie = false;
		}
	}

	public int getSpeedStars(){
		return _speedStars;
	}
	public int getTechniqueStars(){
		return _TechniqueStars;
	}
	public int getHangTimeStars(){
		return _HangtimeStars;
	}
	public int getBalanceStars(){
		return _BalanceStars;
	}
	public void addKey(){
		Store.Instance.AddKey();
		_soundmanager.playPowerup();
	}
	public eBoardType getBoardType(){
		return _boardType;
	}

	public void setInmortal(bool pValue){
		_isInmortal = pValue;
	}
	/// <summary>
	/// Called by name through Invoke in reset.
	/// </summary>
	public void setMortal(){
		_isInmortal = false;
	}
	public bool getInmortal(){
		return _isInmortal;
	}
}
