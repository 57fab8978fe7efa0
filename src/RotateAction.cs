/*
 * When DoIt runs, rotates obj about rotationPoint's start position from 0 to maxAngle degrees at
 * speed degrees per second. It refreshes the Pathfinder2D area swept on each frame it moves, while
 * angle tracks progress within [0, 360).
 */
using System;
using UnityEngine;

public class RotateAction : IAction
{
	public GameObject obj;
	public GameObject rotationPoint;
	public float speed;
	private Vector3 rotationPosition;
	public float angle;
	private float targetAngle;
	public bool direction;
	public float maxAngle = 80;
	
	// Use this for initialization
	private void Start ()
	{
		rotationPosition = rotationPoint.transform.position;
		angle = 0;
		targetAngle = angle;
	}

	// Update is called once per frame
	private void Update ()
	{
		float shift = speed * Time.deltaTime;
		if (angle != targetAngle) {
            Vector2 spriteSize  =  obj.GetComponent<SpriteRenderer>().bounds.size;
            Vector2 oldMax      =  (Vector2)obj.transform.position + spriteSize;
            Vector2 oldMin      =  (Vector2)obj.transform.position - spriteSize;
            
            // The final partial step rotates only the remaining difference, so angle lands exactly
            // on targetAngle.
            if (angleDiff (angle, targetAngle) < shift) {
				obj.transform.RotateAround (rotationPosition, Vector3.forward, 
					direction  ? angleDiff (angle, targetAngle) : -angleDiff (angle, targetAngle));
				angle = targetAngle;
			} else {
				obj.transform.RotateAround (rotationPosition, Vector3.forward, direction ? shift : -shift);
				angle += direction? shift: -shift;
			}
			
            Vector2 newMax = ((Vector2)obj.transform.position) + spriteSize;
            Vector2 newMin = ((Vector2)obj.transform.position) - spriteSize;
            
            
            oldMax = new Vector2(Math.Max(oldMax.x, newMax.x), Math.Max(oldMax.y, newMax.y));
            oldMin = new Vector2(Math.Min(oldMin.x, newMin.x), Math.Min(oldMin.y, newMin.y));
            
            
            Pathfinder2D.Instance.Update2DMap(oldMin, oldMax);
		}

		// Both are wrapped into [0, 360) so the != test and angleDiff compare matching ranges.
		angle = cleanAngle (angle);
		targetAngle = cleanAngle (targetAngle);
	}

	static float cleanAngle (float angle) {
		// The double modulo handles negatives, e.g. -30 gives (-30 + 360) % 360 = 330.
		return ((angle % 360) + 360) % 360;
	}
	
	static float angleDiff (float a1, float a2) {
		float angle = cleanAngle (a1 - a2);
		// Shortest gap between two angles, e.g. 10 and 350 give cleanAngle(-340) = 20.
		return angle > 180 ? 360 - angle : angle; 
	}

    public override void DoIt()
    {
        // Sets an absolute target, so once angle reaches maxAngle, further calls change nothing.
        targetAngle = maxAngle;
    }
}
