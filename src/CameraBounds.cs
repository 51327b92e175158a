/*
 * Clamps this object's x and z, on each physics step, to a rectangle centred on the world origin
 * whose half-sizes come from the Bounds BoxCollider.
 */
using UnityEngine;

public class CameraBounds : MonoBehaviour {

	public GameObject Bounds;
	private float maxX;
	private float maxZ;

    void Start()
    {
        // Only the collider's local size is read, without its center, transform position or scale.
        // A size.x of 200 keeps x between −100 and 100.
        maxX = Bounds.GetComponent<BoxCollider>().size.x/2;
        maxZ = Bounds.GetComponent<BoxCollider>().size.z/2;
    }

	void FixedUpdate () 
	{
        KeepCameraInsideBounds();
	}

	public void KeepCameraInsideBounds()
	{
		if(transform.position.x < -maxX)
		{
			transform.position = new Vector3(-maxX,transform.position.y,transform.position.z);
		}
		if(transform.position.x > maxX)
		{
			transform.position = new Vector3(maxX,transform.position.y,transform.position.z);
		}
		
		if(transform.position.z < -maxZ)
		{
			transform.position = new Vector3(transform.position.x,transform.position.y,-maxZ);
		}
		if(transform.position.z > maxZ)
		{
			transform.position = new Vector3(transform.position.x,transform.position.y,maxZ);
		}
	}
}
