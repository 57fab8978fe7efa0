using UnityEngine;
using System.Collections.Generic;

/*
 * AI for the enemy circles. Patrols along waypoints and follows the player while visible. 
 */
public class WaypointPatrolAI : Pathfinding2D {
	// speed of the enemy
	public float roamSpeed = 0.5f;
	public float attackSpeed = 1.5f;
	// distance to the player when the enemy flees
	public float playerFleeDist;
	private float playerFleeDistSqr;
	// mask to check for when the target is visible
	public LayerMask visibilityMask;
	// list of waypoint for the moving along a cirlce
	public List<Transform> waypoints = new List<Transform>();
	// distance to the next waypoints when the circle will move to to next one
	private float epsilon = 0.1f;
	// index of the current waypoint
	private int target;
	private int ticksToRetarget;

	// ticks the player may be out of sight before the AI returns to its waypoints
	public const int MAX_LOST_SIGHT = 50;
	private int lostSight = MAX_LOST_SIGHT;

	public float MaxPlayerVisibilityDistance = Mathf.Infinity;

	private Transform player;

	// Use this for initialization
	void Start () {
		playerFleeDistSqr = playerFleeDist * playerFleeDist;
		// Needs at least one waypoint; indexing an empty list throws.
		Vector3 start = waypoints[0].position;
		player = GameObject.Find("Player").transform;
	}
	
	// Update is called once per frame
	void Update () {
		//Prüfen, ob Spieler sichtbar
        if(player == null)
        {
            lostSight = MAX_LOST_SIGHT;
            Retarget(waypoints[target].position);
        } else {

            
            // The cast is limited to the player distance, so only mask colliders between the two
            // block sight.
            RaycastHit2D res = Physics2D.Raycast(transform.position, player.position - transform.position, (player.position - transform.position).magnitude, visibilityMask.value);
            
            if (res.collider == null && (player.position - transform.position).magnitude <= MaxPlayerVisibilityDistance) { 
            
                lostSight = 0;
            }else if (lostSight < MAX_LOST_SIGHT){
                lostSight++;
            } else {
                // Keeps its current path only while the player could eat it and is within
                // playerFleeDist.
                if (!player.GetComponent<Sized>().canEat(GetComponent<Sized>())
                    || ((Vector2)(player.position - transform.position)).sqrMagnitude >= playerFleeDistSqr) {
                    Retarget(waypoints[target].position);
                }
            }
        }
		//Wenn sichtbar => muss nur alle 20 Ticks updaten:
		if (lostSight == 0) {
			// Cycles 0 to 19, so the path to a visible player is rebuilt once every 20 frames.
			ticksToRetarget = (ticksToRetarget + 1) % 20;
			if (ticksToRetarget == 0) {
				Retarget(player.position);
			}
		}
        
		Move ();

		// moving on to the next waypoint
		if ((transform.position - waypoints[target].position).sqrMagnitude < epsilon) {
			target = (target + 1) % waypoints.Count;
			FindPath (transform.position, waypoints[target].position);
		}
	}
	
	public void Move(){
		if (Path.Count > 0)
		{
			// remove wheen walked
			if(Vector3.Distance(transform.position, Path[0]) < epsilon)
			{
				Path.RemoveAt(0);
			}
			// move circle
			if (Path.Count > 0) 
			{
				// roamSpeed is in units per second, independent of frame rate.
				transform.position = Vector3.MoveTowards(transform.position, Path[0], Time.deltaTime * roamSpeed);
			}
		}
	}
    
    public void Retarget(Vector3 target)
    {
        FindPath(transform.position, target);
    }

}
