/*
 * Drives an enemy that roams the Pathfinder2D.Instance tile grid and switches to chasing the
 * object named "Player" once it comes within playerDistFlee. The chase reuses State.FLEE, but here
 * it steers toward the player. When the Sized component reports DEAD, the enemy fades to black and
 * calls crackDie. Roaming and chasing both push the Rigidbody2D with a constant force along a
 * direction that is held until travelTimeLeft runs out.
 */
using UnityEngine;
using System;

/*
 * AI for the enemy circles. Implements chasing and wandering. 
 */
public class EnemyAIVariant : MonoBehaviour {

	// speed of the enemy
	public float speed = 100f;
	// distance to the player when the enemy starts chasing
	public float playerDistFlee;
	// the state
	public State state;
	// point to move towards
	public GameObject target;
	// the current direction
	public Vector2 direction = Vector2.zero;
	// time until the enemy changes direction
	public int travelTimeLeft;
	// the current tick number
	private int tickNumber;
	/// <summary>
	/// If playerDistFlee is left at 0, this is 0 too, and the strict less-than test never starts a
	/// chase.
	/// </summary>
	private float playerDistFleeSquared;
	private SpriteRenderer spriteRenderer;

	private float targetAngle;

	private float fromAngle;

	private float progress;

	private int tileX, tileY;

	private Direction prev;

	private Rigidbody2D rb;
	private Transform player;
	private Vector2 directionMoving = Vector2.zero;
	
	public static readonly float PI2 = (float)(2.0 * Math.PI);
	
	
	public static float TO_NEXT_COLOR_CHANGE_STEP = 0.01f;
	
	/// <summary>
	/// The clockwise order lets headings be added modulo 4 as relative turns.
	/// </summary>
	private enum Direction { UP, RIGHT, DOWN, LEFT };
	
	// Use this for initialization
	void Start () {
		playerDistFleeSquared = playerDistFlee * playerDistFlee;
		rb = GetComponent<Rigidbody2D>();
		player = GameObject.Find("Player").transform;
		state = State.ROAM;
		travelTimeLeft = 0;
		spriteRenderer = this.GetComponent<SpriteRenderer>();
		
		Vector2 coord = Pathfinder2D.Instance.TileFromPosition(transform.position);

		tileX = (int)coord.x;
		tileY = (int)coord.y;
		// An enemy spawned on a blocked tile is respawned through SpawnEnemies, while off-map
		// positions are skipped by the bounds check.
		if (Pathfinder2D.Instance.ValidMapPosition(tileX, tileY) &&
		    !Pathfinder2D.Instance.Map[tileX, tileY].walkable) {
			GameObject.Find("Game").GetComponent<SpawnEnemies>().respawnEmeny(this.gameObject);
		}
		prev = (Direction) UnityEngine.Random.Range(0, 4);
	}
	
	/*
	 * Updates the states of the enemy circles
	 */
	void FixedUpdate () {
		
		if(GetComponent<Sized>().state == SizedStates.DEAD)
		{
			state = State.DEAD;
		}
		
		if (state == State.ROAM) {
			
			//prüfung ob zu nah am spieler
			if (player != null && ((Vector2)player.position - (Vector2)transform.position).sqrMagnitude < playerDistFleeSquared) {
				state = State.FLEE;
				travelTimeLeft = 0;
			} else {
				
				//prüfung ob bewegungsrichtung wechseln
				if (travelTimeLeft <= 0) {
					Vector2 coord = Pathfinder2D.Instance.TileFromPosition(transform.position);
					int px = (int)coord.x;
					int py = (int)coord.y;
					Node[,] map = Pathfinder2D.Instance.Map;
					Direction next;
					int tries = 0;
					do {
						tries++;
						// Range(0, 100) returns 0 to 99, so the turns weigh 50% straight, 20%
						// right, 20% left and 10% back.
						float rnd = UnityEngine.Random.Range(0, 100);
						if (rnd < 50) {
							next = Direction.UP;
						}
						else if (rnd < 70) {
							next = Direction.RIGHT;
						}
						else if (rnd < 90) {
							next = Direction.LEFT;
						} else {
							next = Direction.DOWN;
						}
						// For example, prev DOWN (2) plus a rolled DOWN (2) gives 4 % 4 = 0, UP,
						// which is a reversal.
						next = (Direction)(((int)next + (int)prev) % 4);
					} while(tries < 10 && !IsWalkable(map, px, py, next));
					
					// Up to ten rolls look for a walkable neighbouring tile, and prev is set to
					// the last roll either way.
					if (tries != 10) {
						switch (next) {
						case Direction.UP:
							py += 1;
							break;
						case Direction.DOWN:
							py -= 1;
							break;
						case Direction.LEFT:
							px -= 1;
							break;
						case Direction.RIGHT:
							px += 1;
							break;
						} 
					}
					prev = next;
					travelTimeLeft = UnityEngine.Random.Range(20,40);
					directionMoving = Direction2Vector2(prev);
				}
				rb.AddForce(directionMoving * speed);
			}
		}
			
		if (state == State.FLEE) {
			//Wenn kein Spieler, oder er zu weit weg ist, => roam
			if (player == null || (travelTimeLeft <= 0 && player != null && ((Vector2)(transform.position - player.position)).sqrMagnitude >= playerDistFleeSquared)) {
				state = State.ROAM;
			} else {
				//Bewegung auf den Spieler zu
				if (travelTimeLeft <= 0)
				{
					// The aim is fixed for the leg, so the enemy steers at where the player stood
					// when the leg began.
					directionMoving = ((Vector2)(player.position - transform.position)).normalized;
					travelTimeLeft = UnityEngine.Random.Range(15,25);
				}
				
				// With the decrement at the end of FixedUpdate, the timer falls by two per tick
				// while chasing.
				travelTimeLeft--;
				rb.AddForce(directionMoving * speed);
			}
		}
			
		if (state == State.DEAD) {
			if (spriteRenderer.color.r != 0) {
				// Clamping at 0 lets the red-channel test reach exactly zero, which then triggers
				// crackDie.
				float r = Math.Max(spriteRenderer.color.r - TO_NEXT_COLOR_CHANGE_STEP, 0);
				spriteRenderer.color = new Color(r, r, r);
			} else {
				GetComponent<Sized>().crackDie();
			}
		}
		
		tickNumber++;
		
		if (tickNumber > 1002) {
			tickNumber = 2;
		}
		travelTimeLeft--;
	}
	
	/*
	 * Quadratic function with its peak at 0.5.
	 */
	float InterpolateFunction(float f) {
		// For example, f=0.25 gives -0.0625 + 0.25 = 0.1875.
		return -(f - 0.5f) * (f - 0.5f) + 0.25f;
	}


	/// <summary>
	/// Shifts a copy of (x, y) one tile toward next, treats off-map tiles as blocked, and otherwise
	/// reports the tile's walkable flag.
	/// </summary>
	private bool IsWalkable(Node[,] map, int x, int y, Direction next)
	{
		switch(next)
		{
		case Direction.UP:
			y++;
			break;
		case Direction.DOWN:
			y--;
			break;
		case Direction.LEFT:
			x--;
			break;
		case Direction.RIGHT:
			x++;
			break;
			
		}
		if(!Pathfinder2D.Instance.ValidMapPosition(x, y)) {
			return false;
		}
		return map[x, y].walkable;
	}
	
	private Vector2 Direction2Vector2(Direction d)
	{
		// The main axis stays 1 while the other gets up to ±0.5 of random sway before normalizing.
		float range = 0.5f;
		switch(d)
		{
		case Direction.UP:
			return new Vector2(UnityEngine.Random.Range(-range, range), 1).normalized;
		case Direction.DOWN:
			return new Vector2(UnityEngine.Random.Range(-range, range), -1).normalized;
		case Direction.LEFT:
			return new Vector2(-1, UnityEngine.Random.Range(-range, range)).normalized;
		case Direction.RIGHT:
			return new Vector2(1, UnityEngine.Random.Range(-range, range)).normalized;            
		}
		return Vector2.up;
	}
}
