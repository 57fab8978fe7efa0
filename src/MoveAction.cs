/*
 * Moves obj back and forth between its start position and maxDistanceObj's position: each DoIt
 * flips the target, and Update glides there at speed units per second. Every frame it moves, it
 * tells Pathfinder2D to refresh the area swept that frame.
 */
using System;
using UnityEngine;

public class MoveAction : IAction
{
    public float speed;
    public GameObject maxDistanceObj;
    private Vector3 maxDistance, minDistance;
    public Transform obj;
    private bool targetFur;
	// Use this for initialization

	private void Start ()
	{
		maxDistance = maxDistanceObj.transform.position;
		minDistance = obj.position;
	}

	// Update is called once per frame
	private void Update ()
	{
		float shift = speed * Time.deltaTime;
		if (obj.position != (targetFur ? maxDistance : minDistance)) {
            Vector2 spriteSize =  obj.GetComponent<SpriteRenderer>().bounds.size;
            Vector2 oldMax     =  (Vector2)obj.transform.position + spriteSize;
            Vector2 oldMin     =  (Vector2)obj.transform.position - spriteSize;
        
			// Snaps when closer than one step, e.g. speed 2 at 0.02 s per frame gives 0.04, so a
			// gap of 0.03 ends exactly on the target.
			if ((obj.position - (targetFur ? maxDistance : minDistance)).magnitude < shift) {
				obj.position = targetFur ? maxDistance : minDistance;
			} else {
				obj.position += ((targetFur ? maxDistance : minDistance) - obj.position).normalized * shift;
			}

            Vector2 newMax = (Vector2)obj.transform.position + spriteSize;
            Vector2 newMin = (Vector2)obj.transform.position - spriteSize;
        
            // Union of the old and new boxes, each padded by the full sprite size on every side.
            oldMax = new Vector2(Math.Max(oldMax.x, newMax.x), Math.Max(oldMax.y, newMax.y));
            oldMin = new Vector2(Math.Min(oldMin.x, newMin.x), Math.Min(oldMin.y, newMin.y));
        
        
            Pathfinder2D.Instance.Update2DMap(oldMin, oldMax);
			
	}
	}
	
	public override void DoIt()
	{
		
		targetFur = !targetFur;
	}
}
