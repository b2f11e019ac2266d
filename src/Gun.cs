/*
 * Aims and fires a car's rocket turret. Update sets isFiring from the mouse button or the z key
 * for the player. In race or battle mode, FixedUpdate picks an aim point, slerps the turret toward
 * it and spawns a rocket once the shot lock has run out. Computer cars set isFiring themselves
 * from how far they are from the player car along the path.
 */
using UnityEngine;

[System.Serializable]
public class Gun : MonoBehaviour {
	private Game g;
	
	public Rigidbody _rbRocket = null;
	private bool mouseAimEnabled;
	private float speedRot = 5f;
	private Car car;
	private float firePower = 140f; //Rocket's speed
	private float fireRate = 25f; //Fire only one time every 'n' times, or 'n' rocket flight duration
	private int aimPosLimitDownY = -10;
	private float cShootLock = 0f;
	public bool isFiring = false;
	public Vector3 mousePos = Vector3.zero;
	public Ray ray = new Ray();
	public Vector3 aimPos = Vector3.zero;
	private bool isPlayer = false;
	private Transform tf;
	private float enemyFireAheadCoef = 0.01f;
	
	// Use this for initialization
	public virtual void Start () {
		tf = transform;
		car = (Car)transform.parent.GetComponent(typeof(Car));
		g = (Game)FindObjectOfType(typeof(Game));
		if (g != null) mouseAimEnabled = g.mouseAimEnabled;
		if (!car.isPlayer) {
			firePower *= 0.7f;
			// Computer cars fire less often, and only after a full lock period: the multiplier is
			// 20 minus the unlock level, floored at 13, plus 5 per enemyID; for example, unlock
			// level 2 and enemyID 1 give 25*18+5 = 455.
			int fireRateMultiplier = 20 - g.unlockLevel;
			if (fireRateMultiplier < 13) fireRateMultiplier = 13;
			fireRate *= fireRateMultiplier;
			fireRate += (car.enemyID * 5);
			cShootLock = fireRate;
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if (car.isPlayer) {
			if (mouseAimEnabled) {
				if (Input.GetMouseButtonDown(0)) { isFiring = true;
				} else if (Input.GetMouseButtonUp(0)) { isFiring = false;
				}
			} else {
				if (Input.GetKeyDown("z")) { isFiring = true;
				} else if (Input.GetKeyUp("z")) { isFiring = false;
				}
			}
		}
	}
	
	public virtual void FixedUpdate () {
		if (car == null) return;
		if (g.mode != "race" && g.mode != "battle") return;
		ray = new Ray(tf.position, tf.forward);
		if (car.isPlayer) {
			if (mouseAimEnabled) {
			mousePos = Input.mousePosition;
			ray = Camera.main.ScreenPointToRay(mousePos);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, Mathf.Infinity)) aimPos = hit.point;
			} else {
					aimPos = ray.GetPoint(100);
			}
		} else { 			// Car is not player, firing AI
			int pCarPosDif = Mathf.Abs(car.pCurPathNum - g.car.pCurPathNum);
			float distToP = Vector3.Distance(tf.position, g.car.tf.position);
			// A computer car shoots only when it is 2 to 19 path numbers away from the player car,
			// whichever car is ahead.
			if (pCarPosDif > 1 && pCarPosDif < 20) {
						isFiring = true;
					Vector3 playerLastVelocity = g.car.rb.velocity;
						// The lead adds half a second of the player's velocity plus offsets that
						// grow with distance; at 100 units that is 1 unit forward and 3 units up.
						aimPos = g.car.tf.position + playerLastVelocity * 0.5f + g.car.tf.forward * distToP * enemyFireAheadCoef
							+ (new Vector3(0, 3, 0) * distToP * enemyFireAheadCoef);
			} else {
				isFiring = false;
				aimPos = ray.GetPoint(100);
			}
		}
		Quaternion rotation = Quaternion.LookRotation(aimPos - transform.position);
		float parRotZ = transform.parent.rotation.eulerAngles.z;
		// Keeping the parent car's roll means the turret only pitches and yaws toward the target.
		rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, rotation.eulerAngles.y, parRotZ);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, speedRot * Time.deltaTime);
		// The lock drops by 60 units per second, so a fireRate of 25 lasts about 0.42 s.
		if (cShootLock > 0) cShootLock -= 60 * Time.deltaTime;
		if (isFiring && cShootLock <= 0) {
			if (car.rb == null) {
				print("WARNING: Gun parent is destroyed:" + car);
				return;
			}
			Rigidbody rocketInstance = (Rigidbody)Instantiate(_rbRocket,
				transform.position + (ray.direction * 4) + new Vector3(0,0.5f,0), rotation);
			// Player rockets add the car's velocity; computer rockets do not.
			if (car.isPlayer) rocketInstance.velocity = car.rb.velocity + ((aimPos - rocketInstance.transform.position).normalized * firePower);
			else rocketInstance.velocity = (aimPos - rocketInstance.transform.position).normalized * firePower;
			rocketInstance.useGravity = false;
			((Rocket)rocketInstance.GetComponent(typeof(Rocket))).fire(car);
			cShootLock = fireRate;
		}
	}
	
	public virtual void Main () {}
}
