/*
 * Spins the object each frame by speed times each axis multiplier, in degrees.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	public int XAxis;
	public int YAxis;
	public int ZAxis;
	public float speed = 1f;

	void Update () {
		transform.Rotate(speed * XAxis, speed * YAxis, speed * ZAxis);
	}
}
