/*
 * When the object is enabled, applies DamageAmount once to Citizen-tagged colliders within
 * blastArea of its position. Allies are hit only when DamageAllies is set; otherwise only citizens
 * flagged isEnemy are hit.
 */
using UnityEngine;

public class ExplosionForce : MonoBehaviour
{
    public bool DamageAllies;
    public float blastArea = 10f;
    public float blastForce = 20f;
    public int DamageAmount = 15;

    private void Explosion()
    {
        Collider[] cols = Physics.OverlapSphere(transform.position, blastArea);
        foreach(Collider col in cols)
        {
            if (col.gameObject.CompareTag("Citizen"))
            {
                if (DamageAllies)
                {
                    //do dmg

                    Damage(col.gameObject);
                }
                else
                {
                    // Every Citizen-tagged collider needs a CitizenStats component, or this lookup
                    // fails.
                    if (col.GetComponent<CitizenStats>().isEnemy)
                    {
                        //do dmg
                        Damage(col.gameObject);
                        Debug.Log("Dañando");
                    }
                }
            }
                
        }
           
    }

    void Damage(GameObject o)
    {
        o.GetComponent<CitizenStats>().GetHit(DamageAmount);

        // Passes the amount as text, with the victim's transform, to the citizen controller's
        // damage-number display.
        GameController.Instance.citizControl.DamageNumbers(DamageAmount.ToString(), o.transform);
    }

    private void OnEnable()
    {
        Explosion();
    }
}
