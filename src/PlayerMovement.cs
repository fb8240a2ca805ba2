/*
 * Runs the hero's combat and object throwing on top of the third-person controller. Update reads
 * attack keys through ControlFreak2, applies landing shockwaves, queued hit damage and death, and
 * sets the camera distance. FixedUpdate picks the pick-up target into tempenemy, then carries and
 * throws it. Public callbacks flip the flags these loops consume, so a throw runs in order: the
 * PickUp bool, then pickupobjectThrowFnc setting ObjectMove, then Throwcomplete setting
 * ObjectThrow. Invoke timers re-arm one-shot flags such as IsJumpMark, HitOnce and audiocheck.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public Animator PlayerAnimator;

	[HideInInspector]
	public bool IsKick,IsPunch, PlayerHit, ObjectMove, ObjectThrow, CameraPosition,IsHit,DeathCheck,audiocheck,InAir,IsCrack,IsPunchSound,IsKickSound,IsJumpMark,HitOnce,IsBatSound;
	[HideInInspector]
	public int RunSpeed=0, RotateSpeed=0, WalkSpeed=0, jumpforceY=0, PlayerHealth;
	public Rigidbody PlayeRigidbody;
	public v3rdPersonCamera Camerascript;
	int count=0;
	/// <summary>
	/// Static, so other scripts read these without a reference. Update clears PlayerAttack whenever
	/// layer 0 is in neither the kick nor the punch state.
	/// </summary>
	public static bool PlayerAttack,IsBatStrike;
	public GameObject PickUpPoint, PickUpLocation, tempenemy, CrackImage,Money,CrackEffectLocation,Bat,BatTrail;
	public float  PickUpRange, Thrust,CrackRange,Jumpforce;
	public Collider[] Enemies,CrackEffectThings;
	public AudioClip HitSound,AfterJumpSound,PunchSound,KickSound,PickSound,BatClip;
	public AudioSource HitAudioSource;
	public Invector.CharacterController.vThirdPersonController VThirdPersonController;
	// Use this for initialization
	void Start () {
		count = 0;
		PlayerHealth=100;
		PlayerHit = IsPunch = IsKick = PlayerAttack = ObjectMove = IsBatStrike = IsCrack = InAir = IsHit = CameraPosition = ObjectThrow = false;
		// These start true because each is a one-shot arm: it is cleared when its sound or effect
		// fires and set back later by a callback or an Invoke.
		IsBatSound = HitOnce = IsJumpMark=IsPunchSound=IsKickSound= audiocheck = DeathCheck = true;
		PlayerAnimator = gameObject.GetComponent<Animator>();
		PlayeRigidbody=gameObject.GetComponent<Rigidbody> ();
		Camerascript = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<v3rdPersonCamera> ();
		HitAudioSource = gameObject.GetComponent<AudioSource> ();
		VThirdPersonController = gameObject.GetComponent<Invector.CharacterController.vThirdPersonController> ();

		// The bat exists only from level 3 up, and FixedUpdate re-enables it after a throw under
		// the same rule.
		if (MainMenuGui.LevelNo >= 3) {
			
			Bat.SetActive (true);
		} else {
			
			Bat.SetActive (false);
		}
	}
		
	
	// Update is called once per frame
	void Update () {
		// While an object is carried, CameraPosition pulls the camera back to 5.52 distance and
		// 3.32 height. CameraPosFnc restores the close view 1.5 s after a throw.
		if (CameraPosition) {
			
			Camerascript.defaultDistance =5.52f;
			Camerascript.height= 3.32f;
		} else {
			
			Camerascript.defaultDistance=2.7f;
			Camerascript.height= 1.5f;
		}
		// InAir is set while the controller reports the hero off the ground.
		if (!PlayerAnimator.GetBool ("IsGrounded")) InAir = true;
		// Landing edge: the first grounded frame after being airborne. IsJumpMark limits the crack
		// decal and sound to once per second, but the shockwave in IsCrack fires on every landing.
		if (PlayerAnimator.GetBool ("IsGrounded") && InAir) {
			if (IsJumpMark) {
				Instantiate (CrackImage, transform.position, Quaternion.Euler(90,0,0));
				HitAudioSource.PlayOneShot (AfterJumpSound);
				Invoke ("JumpCheckFnc", 1);
				IsJumpMark = false;
			}
			IsCrack=true;
			InAir = false;
		}
		if (IsCrack) {
			// Pushes each AvoidingObject within CrackRange along the hero's facing. A Rigidbody is
			// added first if the object has none, so the force can act.
			CrackEffectThings=Physics.OverlapSphere (CrackEffectLocation.transform.position, CrackRange);
			foreach (Collider item in CrackEffectThings) {
				if (item.gameObject.tag == "AvoidingObject") {
					if (!item.gameObject.GetComponent<Rigidbody> ()) {
						item.gameObject.AddComponent<Rigidbody> ().AddForce (transform.forward * Jumpforce);
					} else {
						item.gameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * Jumpforce);
					}
				}
			}
			IsCrack = false;
		}
		// Damage queued by gotHit is applied once here. Levels 1–3 take 2 per hit and later levels
		// take 5, so 100 health lasts 50 or 20 hits.
		if (IsHit) {

			if (MainMenuGui.LevelNo <= 3) {
				PlayerHealth = PlayerHealth - 2;
			} else {
				PlayerHealth = PlayerHealth - 5;
			}
			IsHit = false;
		}	
		if(PlayerHealth<=0 && DeathCheck){
			PlayerAnimator.SetBool ("Death", true);
			PlayeRigidbody.isKinematic = true;
			DeathCheck = false;
		}
		if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("kick")) {
			if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("punch")) {
				PlayerAttack = false;
			}
		}
		// The bat trigger is refused while the Hit, kick, baseball_strike or strik state plays.
		if (ControlFreak2.CF2Input.GetKeyDown (KeyCode.B)) {

			if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("Hit")) {
				if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("kick")) {
					if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("baseball_strike")) {
						if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("strik")) {
							PlayerAnimator.SetTrigger ("BatStrike");
						}
					}
				}
			}
		}

		if (ControlFreak2.CF2Input.GetKeyDown (KeyCode.L)) {
			PlayerAttack = true;
			PlayerAnimator.SetTrigger ("Kick");
			// The sound plays only while IsKickSound is armed, and KickComplete or
			// SoundEffectOffFnc re-arms it. The animation trigger itself is not gated.
			if (IsKickSound) {
				
				HitAudioSource.PlayOneShot(KickSound);
				IsKickSound = false;
			}
		}
		if (ControlFreak2.CF2Input.GetKeyDown (KeyCode.M)) {

				PlayerAttack = true;
				PlayerAnimator.SetTrigger ("Punch");
			if (IsPunchSound) {

				HitAudioSource.PlayOneShot(PunchSound);
				IsPunchSound = false;
			}
			
		}
		if (ControlFreak2.CF2Input.GetKeyDown (KeyCode.U)) {
			PlayerAnimator.SetBool ("PickUp", true);
			Bat.SetActive (false);
			GameManager.ActionButton = false;

		}
	}

	public void BatStrike(){
		IsBatStrike = true;
		if (IsBatSound) {

			HitAudioSource.PlayOneShot(BatClip);
			IsBatSound = false;
		}
	}
	public void batstrikecomplete(){
		IsBatStrike = false;
		IsBatSound = true;
	}
	void JumpCheckFnc(){
		IsJumpMark = true;
	}
	public void SoundEffectOffFnc(){
		IsKickSound = true;
		IsPunchSound = true;
	}
	public void HitSoundPlay(){
		
		audiocheck = true;
	}
	public void PunchComplete(){
		IsPunch = false;
		IsPunchSound = true;
	}
	public void KickComplete(){
		IsKick = false;
		IsKickSound = true;
	}
		
	public void Throwcomplete(){
		
		PlayerAnimator.SetBool ("PickUp", false);
		ObjectThrow = true;
	}
	/// <summary>
	/// tempenemy must already have been set by the scan in FixedUpdate, which from here on moves it
	/// toward PickUpLocation.
	/// </summary>
	public void pickupobjectThrowFnc(){
		ObjectMove = true;
		CameraPosition = true;
		if (tempenemy.GetComponent<CarStop> ()) {
			tempenemy.GetComponent<CarStop> ().CarPick = true;
		}
	}
	public void PickUpObject(){
		PlayerAnimator.SetBool ("PickUp", true);
	}


	public void OnDrawGizmos(){
		Gizmos.DrawWireSphere (PickUpPoint.transform.position, PickUpRange);
		Gizmos.DrawWireSphere (CrackEffectLocation.transform.position, CrackRange);
	}
	/// <summary>
	/// No hit reaction happens while attacking. HitOnce and the 1.5 s HitCheck allow at most one
	/// damage per 1.5 s. The hit sound is gated by audiocheck, which is re-armed 2 s after each
	/// call.
	/// </summary>
	public void gotHit(){
		
		if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("kick")) {
			if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("punch")) {
				if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("strik")) {
					if (!PlayerAnimator.GetCurrentAnimatorStateInfo (0).IsName ("baseball_strike")) {
						if(HitOnce){
						PlayerAnimator.SetTrigger ("Hit");
						IsHit = true;
						Invoke ("HitCheck", 1.5f);
						HitOnce=false;
						}
					}
				}
			}
		}
		if (audiocheck) {

			HitAudioSource.PlayOneShot (HitSound);
			audiocheck = false;
		}
		Invoke ("HitSoundPlay", 2);
	}
	public void HitCheck()
	{
		HitOnce = true;
	}
	public void CameraPosFnc(){
		CameraPosition=false;
	}
	void FixedUpdate()
	{
		// The last PickUpObject found in the sphere becomes tempenemy and shows the pick-up
		// button. The button is cleared only when the scan returns one or two colliders.
		Enemies = Physics.OverlapSphere (PickUpPoint.transform.position, PickUpRange);
		if (Enemies.Length == 1 ||Enemies.Length==2) {
			GameManager.PickUpButtonCheck=false;
		}
		foreach (Collider item in Enemies) {
			
			if (item.gameObject.tag=="PickUpObject") {
				GameManager.PickUpButtonCheck=true;
				tempenemy = item.gameObject;
			}
		}
		if (ObjectMove) {
			
			// Moves at 15 units/s, and an object named Bus gets a second step, so it moves at 30
			// units/s. Within 0.5 units it is parented to PickUpLocation.
			tempenemy.transform.position = Vector3.MoveTowards (tempenemy.transform.position, PickUpLocation.transform.position, 15 * Time.deltaTime);
			if (tempenemy.name == "Bus") {
				
				tempenemy.transform.position = Vector3.MoveTowards (tempenemy.transform.position, PickUpLocation.transform.position, 15 * Time.deltaTime);
			}
			float Distance = Vector3.Distance (PickUpLocation.transform.position,tempenemy.transform.position);
			if (Distance < .5f) {
				tempenemy.transform.parent = PickUpLocation.transform;
				ObjectMove = false;
			}
		}
		// The throw runs once. Only an object without a Rigidbody gets one plus the Thrust push.
		// The object is tagged Dead, pays 100 money, counts as property damage and is destroyed
		// after 20 s.
		if (ObjectThrow) {
			tempenemy.transform.parent = null;
			if (!tempenemy.GetComponent<Rigidbody> ()) {
				tempenemy.AddComponent<Rigidbody> ().AddForce (transform.forward * Thrust);
			} 
			GameManager.ActionButton = true;
			tempenemy.transform.tag = "Dead";
			MoneyPick.MoneyValue = 100;
			Instantiate (Money, transform.Find ("MoneyLocation").position,transform.rotation );
			Invoke ("CameraPosFnc",1.5f);
			GameManager.PrpertyDemage++;
			Destroy(tempenemy,20);
			if (MainMenuGui.LevelNo >= 3) {
				Bat.SetActive (true);
			}
			ObjectThrow = false;
		}
	}
}
