/*
 * Rocket projectile launched by a car. fire must run first: it records the owner, starts the smoke
 * trail and schedules removal. Start then makes a player's rocket check its distance to enemies
 * every 0.05 seconds. A rocket explodes on any collision, or once it moves away from a locked
 * enemy. The explosion damages and pushes each target in range by distance: enemies for the
 * player's rocket, the player's car for others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

	[Serializable]
public class Rocket : MonoBehaviour
{
	// Components
	public GameObject _detonatorObj;
	public GameObject _smoketrailObj;
	public Rigidbody _rb;
	
	// Public variables
	public int forceMag = 4000;
	public float forceMagUp = 1;
	public int dmgDistThresh = 15;
	/// <summary>
	/// Lock-on radius for player rockets; integer-halved (5 becomes 2) as the smallest distance
	/// used when pushing targets.
	/// </summary>
	public int explodeDistThresh = 5;
	
	// Private variables
	private GameObject _smoketrail;
	private bool _active = false;
	private Transform tf;
	private Game g;
	private object enemies;
	
	// Sound
	public AudioClip snd_Launch;
	private AudioSource snd;
	
	// Rockets follow closest target
	private Car closestEnemy;
	/// <summary>
	/// Starts at int.MaxValue so the first enemy inside the lock-on radius passes the dist &lt;=
	/// prevDist test.
	/// </summary>
	private int prevDist = int.MaxValue;
	private Car car;
	private float dmgCoef = 1.2f;
	
	public virtual IEnumerator Start()
	{
		tf = transform;
		g = ((Game)(UnityEngine.Object.FindObjectOfType(typeof(Game))));
		// Reads car, so fire must already have set it; non-player rockets skip polling and rely on
		// collisions.
		if ( car.isPlayer )
        {		
			while (true)
			{
				UpdateCollisionCheck();
				yield return new WaitForSeconds(0.05f);
			}
		}
	}

	// launch from car
	public virtual void  fire ( Car _car )
	{
		car = _car;
		// Stops the rocket from hitting its own launcher's proxy collider.
		Physics.IgnoreCollision(((_car.transform.FindChild("proxy")).collider), this.collider);
		_active = true;
		_smoketrail = (GameObject)(UnityEngine.Object.Instantiate(_smoketrailObj, (transform.position), (Quaternion.identity)));
		
		snd = (AudioSource)(gameObject.AddComponent(typeof(AudioSource)));
	    snd.PlayOneShot(snd_Launch);
		
		// Removes the rocket after 4 seconds even if it never hits anything.
		UnityEngine.Object.Destroy(gameObject, 4);
	}

	public virtual void  Update()
	{
		if ( ! ( _active ) ) return;
		_smoketrail.gameObject.transform.position = (_rb.position);
	}
	public virtual void  UpdateCollisionCheck()
	{
		int dist = 0;
		if (closestEnemy != null)
		{
			dist = (int)Vector3.Distance(tf.position, closestEnemy.tf.position);
			// prevDist keeps the lock-on distance, truncated to int; e.g. locked at 4, a later
			// reading of 5 means the target was passed, so it detonates.
			if (dist > prevDist)
			{
				explode();
			}
		}
		else if ( car.isPlayer )
		{
			foreach ( Car c in g.enemies)
			{
				dist = (int)Vector3.Distance(tf.position, c.tf.position);
				// Takes the first enemy in range, not necessarily the nearest.
				if (dist < explodeDistThresh && dist <= prevDist)
				{
					closestEnemy = c;
					prevDist = dist;
					break;
				}
			}
		}
	}
	public virtual void  OnCollisionEnter ( Collision collision ){ explode();}
	
	// This rocket's owner could have exited the track so collision must check for initial state.
	public virtual void  explode()
	{
		UnityEngine.Object.Instantiate(_detonatorObj, transform.position, (Quaternion.identity));

		object[] targets = new object[] {};
		if (g == null) 
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			if ( car.isPlayer )
			{
				if ( g.enemies != null && g.enemies.length != 0  ) targets = (object[])(g.enemies.ToBuiltin(typeof(object)));
			}
			else
			{
				if ( g.car != null ) targets = new Car[] { g.car };
			}
	        
	        float dist; float dmgFalloffCoef; Vector3 dv;
			for (int i=0, ilen=targets.Length; i<ilen; i++)
			{
				Vector3 rbpos = rigidbody.position;
	        	dist = Vector3.Distance (rbpos, ((Car)targets[i]).rigidbody.position);
				
				if ( dist < dmgDistThresh )
				{
					// Negative health change growing as distance shrinks: at dist 5, -(15-5)*1.2 =
					// -12; a player takes (int)-8.4 = -8.
					dmgFalloffCoef = (-(dmgDistThresh-dist) * dmgCoef);
					
					// Damage less if player.
					if (((Car)targets[i]).isPlayer)
						((Car)targets[i]).addHealth((int)(dmgFalloffCoef * 0.7f));
					else
						((Car)targets[i]).addHealth((int)dmgFalloffCoef);
					
					// Bounds the divisor so very close targets don't get an unbounded push.
					if ( dist < explodeDistThresh / 2 ) dist = explodeDistThresh / 2;
					
					// Direction to the target plus rocket velocity and upward lift, each divided
					// by distance, so nearer targets are thrown harder.
					dv = ((Car)targets[i]).rigidbody.position - rigidbody.position + (_rb.velocity / dist) + (new Vector3(0, forceMagUp / dist, 0));
					((Car)targets[i]).rb.AddForce((dv/dist) * forceMag);

					if (((Car)targets[i]).isPlayer)
					{
						((Car)targets[i]).rb.velocity = ((Car)targets[i]).rb.velocity * 0.7f; // push the plyr faster than AI
					}
					else
					{
						((Car)targets[i]).rb.velocity = ((Car)targets[i]).rb.velocity * 0.4f;
					}
				}
			}
			
			// Kaboom!
			UnityEngine.Object.Destroy(gameObject);
		}
	}

}
