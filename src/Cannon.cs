/*
 * Fires a pooled cannonball at a chosen point and steers its flight. PrepareCannon arms fireMode,
 * and SetTarget stores the point and shows the fire button. FireCannon acts only while armed: it
 * disarms, takes a ball from the PoolingSystem on this object and starts CannonForce. CannonForce
 * launches the ball, steers it toward the target, then shows the back button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cannon : MonoBehaviour {
    private PoolingSystem ammo;
    public bool fireMode;
    
    public GameObject explosionParticles;
    public GameObject targetParticles;
    private GameObject ball;
    public GameObject CannonSmoke;
    public GameObject CannonWistle;
    public GameObject zepelinbackground;
    

    public GameObject fireButton;
    public GameObject goBackButton;
    

    private Vector3 target = Vector3.zero;

    private void Start()
    {
        ammo = GetComponent<PoolingSystem>();
    }

    public void FireCannon()
    {
        if (fireMode)
        {
            fireMode = false;
            targetParticles.SetActive(false);
            ball = ammo.InstantiateAPS("CannonBall_Rigidbody");
            // The collider stays off until 0.1 s after launch, so the ball cannot trigger at the
            // muzzle.
            ball.GetComponent<SphereCollider>().enabled = false;
            ball.transform.position = transform.position + Vector3.up * 2;
            ball.transform.LookAt(target);
            fireButton.SetActive(false);
            StartCoroutine(CannonForce());

        }
    }
    private IEnumerator CannonForce()
    {
        yield return new WaitForEndOfFrame();
        // Applies an impulse of 60 forward and 60 up after the end of the frame, once the LookAt
        // from FireCannon is in place.
        ball.GetComponent<Rigidbody>().AddForce(ball.transform.forward * 60 + Vector3.up * 60, ForceMode.Impulse);
        HideCannon();
        CannonSmoke.SetActive(true);
        yield return new WaitForSecondsRealtime(0.1f);
        ball.GetComponent<Collider>().enabled = true;
        yield return new WaitForSeconds(1.4f);
        CannonSmoke.SetActive(false);
        // Every 0.5 s while the ball is above y = 10, it is turned toward the target and pushed by
        // a further 7. The whistle starts once the ball drops below 90.
        while (ball.transform.position.y > 10)
        {
            ball.transform.LookAt(target);
            ball.GetComponent<Rigidbody>().AddForce(ball.transform.forward * 7, ForceMode.Impulse);
            if (ball.transform.position.y < 90)
            {
                CannonWistle.SetActive(true);
            }
            yield return new WaitForSeconds(0.5f);
        }
        yield return new WaitForSeconds(0.2f);
        goBackButton.SetActive(true);
        CannonWistle.SetActive(false);
    }

    public void SetTarget(Vector3 pos)
    {
        target = pos;
        fireButton.SetActive(true);
    }

    public void PrepareCannon(bool b)
    {
        fireMode = b;
    }

    public void HideCannon()
    {
        Animator anim = CannonSmoke.transform.parent.gameObject.GetComponent<Animator>();
        anim.SetBool("CannonBackwards", true);
        StartCoroutine(ResetCannonAnimator(anim));
    }

	/// <summary>
	/// Deactivates the cannon model, which is the smoke's parent, 15 s after the backwards
	/// animation starts.
	/// </summary>
	public IEnumerator ResetCannonAnimator(Animator anim)
	{
        anim.SetBool("CannonBackwards", true);
        anim.SetBool("CannonForward", false);
        yield return new WaitForSeconds(15);
        CannonSmoke.SetActive(false);
        CannonSmoke.transform.parent.gameObject.SetActive(false);

    }

}
