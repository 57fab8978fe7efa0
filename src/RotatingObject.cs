/*
 * Swings obj about rotationPoint's start position between 0 and maxAngle degrees at speed degrees
 * per second, and any trigger contact toggles the target. Stepping and angle wrapping work as in
 * RotateAction, without pathfinder updates.
 */
using UnityEngine;

public class RotatingObject : MonoBehaviour
{
	public GameObject obj;
	public GameObject rotationPoint;
	public float speed;
	private Vector3 rotationPosition;
	public float angle;
	private float targetAngle;
	public bool direction;
    public float maxAngle = 80;
	public int maxActivationTimes = 1;
	private int activationCount;
	
	// Use this for initialization
	private void Start ()
	{
		activationCount = 0;
		rotationPosition = rotationPoint.transform.position;
		angle = 0;
		targetAngle = angle;
	}
	
	// Update is called once per frame
	private void Update ()
	{
		float shift = speed * Time.deltaTime;
		if (angle != targetAngle) {
                if (angleDiff(angle, targetAngle) < shift) {
                    obj.transform.RotateAround(rotationPosition, Vector3.forward, 
                        direction ? angleDiff(angle, targetAngle) : -angleDiff(angle, targetAngle));
                    angle = targetAngle;
                } else {
                    obj.transform.RotateAround(rotationPosition, Vector3.forward, direction ? shift : -shift);
                    angle += direction ? shift : -shift;
                }

		}
		
		angle = cleanAngle (angle);
		targetAngle = cleanAngle (targetAngle);
	}

	static float cleanAngle (float angle) {
		return (angle % 360 + 360) % 360;
	}
	
	static float angleDiff (float a1, float a2) {
		float angle = cleanAngle (a1 - a2);
		return angle > 180 ? 360 - angle : angle; 
	}

	void OnTriggerEnter2D(Collider2D c) {
		if (maxActivationTimes == -1 || activationCount < maxActivationTimes) {
		// Flipping direction as well as the target makes the return trip reverse the outgoing one;
		// a maxActivationTimes of -1 means unlimited.
		targetAngle = targetAngle == 0 ? maxAngle : 0;
		direction = !direction;
		}
		// Counts every contact, including those past the limit.
		activationCount++;
	}
}
