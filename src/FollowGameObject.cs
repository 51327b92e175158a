/*
 * Moves this object onto another object's position every physics step, once a target is set
 * through SetObjectToFollow.
 */
using BitBenderGames;
using UnityEngine;

public class FollowGameObject : MonoBehaviour {

    GameObject obj;

    void FixedUpdate()
    {
        if (obj != null && transform.position != obj.transform.position)
        {
            transform.position = obj.transform.position;
        }
    }

    public void SetObjectToFollow(GameObject o)
    {
        obj = o;
    }
}
