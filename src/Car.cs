/*
 * A racing car. In race and battle mode the player car drives from the arrow keys and computer
 * cars steer toward their next path point at full throttle. Every car counts the path points it
 * meets (within 12 units across the ground) and its laps, which the rank, the guns and the finish
 * read. addHealth takes rocket damage: at zero the car throws a tire and is whole again.
 */
using UnityEngine;

[System.Serializable]
public class Car : MonoBehaviour {
	private Game g;
	[HideInInspector]
	public bool isPlayer = false;
	[HideInInspector]
	public int enemyID = 0;
	[HideInInspector]
	public Transform tf;
	[HideInInspector]
	public Rigidbody rb;
	[HideInInspector]
	public float topMph = 0;
	[HideInInspector]
	public int pCurPathNum = 0;
	[HideInInspector]
	public int pcPathsMetCurLap = 0;
	[HideInInspector]
	public int pCurLap = 1;
	public int health = 100;
	public GameObject tire;
	public float power = 30F; // acceleration at full throttle
	public float turnSpeed = 150F; // degrees per second at full steering
	public float drag = 0.6F; // share of the speed lost per second
	public float grip = 8F; // how fast sliding sideways dies away
	public float pathMetDist = 12F;
	
	public virtual void Awake () {
		tf = transform;
		rb = rigidbody;
		isPlayer = gameObject.tag == "Player";
	}
	
	public virtual void Start () {
		g = (Game)FindObjectOfType(typeof(Game));
	}
	
	public virtual void setID (int id) {
		enemyID = id;
	}
	
	public virtual void FixedUpdate () {
		// There is no ground to hold the car, so it keeps to the plane it starts on.
		Vector3 v = rb.velocity;
		v.y = 0;
		rb.velocity = v;
		if (g.mode != "race" && g.mode != "battle") return;
		float throttle = 1;
		float steer;
		if (isPlayer) {
			throttle = Input.GetAxis("Vertical");
			steer = Input.GetAxis("Horizontal");
		} else {
			Vector3 next = tf.InverseTransformPoint(((Point)Game.paths.points[pCurPathNum]).position);
			steer = Mathf.Clamp(Mathf.Atan2(next.x, next.z) * Mathf.Rad2Deg / 20, -1, 1);
		}
		tf.Rotate(0, steer * turnSpeed * Time.deltaTime, 0);
		Vector3 fwd = tf.forward;
		Vector3 side = rb.velocity - fwd * Vector3.Dot(rb.velocity, fwd);
		rb.velocity = rb.velocity - side * Mathf.Clamp01(grip * Time.deltaTime) - rb.velocity * drag * Time.deltaTime;
		rb.AddForce(fwd * throttle * power * rb.mass);
		checkPath();
	}
	
	public virtual void checkPath () {
		Vector3 next = ((Point)Game.paths.points[pCurPathNum]).position;
		if (new Vector3(next.x - tf.position.x, 0, next.z - tf.position.z).magnitude > pathMetDist) return;
		pCurPathNum++;
		pcPathsMetCurLap++;
		if (pCurPathNum < Game.paths.pFinishLinePathNum) return;
		pCurPathNum = 0;
		if (pcPathsMetCurLap < Game.paths.pFinishLinePathNum) return;
		pcPathsMetCurLap = 0;
		pCurLap++;
		if (!isPlayer) return;
		g.setLap(pCurLap);
		if (pCurLap > g.totalLaps) g.setMode("finish");
	}
	
	public virtual void addHealth (int amount) {
		health += amount;
		if (health > 100) health = 100;
		if (health <= 0) {
			Instantiate(tire, tf.position, tf.rotation);
			health = 100;
		}
	}
	
	public virtual void grind (Grinder grinder) {
		rb.AddForce((tf.position - grinder.transform.position).normalized * grinder.impactForce);
	}
}
