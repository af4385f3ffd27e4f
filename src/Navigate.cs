using UnityEngine;
using System.Collections.Generic;

public class Navigate : MonoBehaviour {

	enum WaypointState { Move, Wait }	
	WaypointState state = WaypointState.Move;		//Do I start movement as true or false?
	
	List<Transform> waypoints = new List<Transform>();
	
	NavMeshAgent nav;
	
	float NextWaitTime = Random.Range(9f, 22f);
	
	private Transform _transform;
	
	private float WaitTime;
	private float PrevWaitTime;
	
	private int waypointindex = 0;
	
	
	public Transform target;
	
	private Animator animator;

	// Use this for initialization
	void Start () {	

		_transform = transform;

		// Picks 2 to 4 distinct waypoints, since the upper bound is exclusive. There must be at
		// least 4 tagged Waypoints, or the index draw fails.
		int _waypointlength = Random.Range (2, 5);
		List<GameObject> templist = new List<GameObject>();
		
		foreach ( GameObject _point in GameObject.FindGameObjectsWithTag( "Waypoint" ) )
			templist.Add( _point );
		
		for(int x = 0; x < _waypointlength;x++){
			int _index = Random.Range( 0, templist.Count );
			waypoints.Add( templist[_index].transform );		//Add to the waypoints list
			// Removing the pick prevents the same waypoint from being chosen twice.
			templist.RemoveAt( _index );
		}

		// The agent is only added in StartNav after the drop. Until then nav and target stay null,
		// and Update skips on the null target.
		iTween.MoveTo(gameObject, iTween.Hash("y", 0.19999790f, "time", 1f, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "StartNav", "delay", 0.5f));
		animator = GetComponent<Animator>();

		PrevWaitTime = Time.time;
		NextWaitTime = Random.Range(4f, 12f);
	}

	private void StartNav(){
		if (waypoints.Count > 0){
			nav = gameObject.AddComponent<NavMeshAgent>();
			// Integer Random.Range, so the speed is 2, 3 or 4.
			nav.speed = Random.Range(2, 5);
			
			target = waypoints[0];	//First guy goes to it quickly to give down time
			SetNav (target.position);
		}
	}
	
	void Update(){
		if ( target != null ){
			if (state == WaypointState.Move)
			{
				// Within 1.5 units counts as arrived. The next waypoint is chosen now, wrapping to
				// the first after the last.
				if ( Vector3.Distance( _transform.position, target.position ) < 1.5f)
				{
					//Early exit from a waypoint, make him wait here for a bit!
					if( waypointindex == waypoints.Count - 1 )	//Last one, oh yeah
						waypointindex = 0;
					else
						waypointindex +=1;
					
					target = waypoints[waypointindex];
					//Reach target
					state = WaypointState.Wait;

				}else if ( (PrevWaitTime + NextWaitTime) <= Time.time ){			//Wait a little bit in the middle of a lane
					// Mid-lane pause. PrevWaitTime is moved past the end of the pause so the next
					// countdown starts after it.
					WaitTime = Random.Range( 1f, 4f );	//How long to wait for
					NextWaitTime = Random.Range ( 4f, 22f);	// Check time until next time AI needs to pause
					PrevWaitTime = Time.time + WaitTime;
					SetNav ( transform.position );
					// SetNav sets state to Move, so Wait has to be assigned after it.
					state = WaypointState.Wait; 
				}
			}	
			else
			{
				// After a waypoint arrival, WaitTime holds whatever is left over, often zero or
				// less, so movement resumes on the next frame.
				if ( state == WaypointState.Wait && WaitTime <= 0){
					state = WaypointState.Move;
					SetNav (target.position);
				}else if ( state == WaypointState.Wait && WaitTime >= 0){
					WaitTime -= Time.deltaTime;
				}
			}
			animator.SetFloat("Speed", nav.velocity.magnitude);
		}
	}
	void SetNav(Vector3 pos)
	{
		nav.SetDestination( pos);
		state = WaypointState.Move;
	}

}
