/*
 * Moves Obj toward PathB when a Player-tagged collider enters the trigger, turning it to face
 * PathB and crossfading to the Flap animation. OnTriggerStay and OnTriggerExit track whether any
 * collider is inside. GO sends Obj back toward PathA only when no collider is inside, the outbound
 * move is off and returnswitch is set.
 */
using UnityEngine;

public partial class flap : MonoBehaviour {		
	
	public GameObject Obj;
	public GameObject PathA;		// For Lerp 
	public GameObject PathB;		// For Lerp
	
	private float firstSpeed;		// Store the initial speed
	

	public float speed=0.2f;		// Movement speed
	public float returntime=5f;		// Return time for Obj
	public bool returnswitch=false;	// Control for whether the object returns itself
	
	public string Idle;
	public string Flap;
	
	private bool startgo = false;
	private bool destination = false;
	private bool player = false;
	
	private Animation anim;
	/// <summary>
	/// Crossfade duration, in seconds, used when switching to Flap.
	/// </summary>
	private float AA=0.05f;
	
	// Use this for initialization
	void Start () {
		
		anim=Obj.GetComponent<Animation>();
        Obj.transform.Rotate(new Vector3(0, Random.Range(1f, 360f), 0));
        anim.Play(Idle);
        anim[Idle].time = Random.Range(0.0f, 2);
        
		firstSpeed = Vector3.Distance (PathA.transform.position, PathB.transform.position)*speed;
	}
	
	void OnTriggerEnter(Collider collider) {	
		print(collider.name);
		if (collider.tag=="Player") {	
					Obj.transform.LookAt (PathB.transform);
					startgo = true;
					
					anim.CrossFade(Flap, AA);
					anim[Flap].time = Random.Range(0.0f, 2);
		}			
	}
	
	void OnTriggerStay(Collider collider) {	
		// Any collider staying inside cancels a pending return.
		destination = false;
		player = true;					
		
	}

	void OnTriggerExit(Collider collider) {
		player = false;
	}

	// Update is called once per frame
	public void Update () {
		
		if (startgo == true) {
			// Lerping by the fraction speed covers that share of the remaining distance each
			// frame: with speed 0.2 and 10 units left, Obj moves 2 units.
			Obj.transform.position = Vector3.Lerp (Obj.transform.position, PathB.transform.position, speed);
			speed=calculateNewSpeeda();
		}
		if (destination == true) {
			Obj.transform.position = Vector3.Lerp (Obj.transform.position, PathA.transform.position, speed);
			speed=calculateNewSpeedb();
		}
		
	}
	
	void GO () {			
		if ((!player) && (!startgo) && (returnswitch==true)) {		
				Obj.transform.LookAt (PathA.transform);
				destination = true;	
				
				anim.CrossFade(Flap, AA);
				anim[Flap].time = Random.Range(0.0f, 2);
			} else {
				destination = false;
			}
		}
	}
