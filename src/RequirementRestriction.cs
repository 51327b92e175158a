using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows or hides RestrictedObject each time this component is enabled, based on whether req is met
/// for amount.
/// </summary>
public class RequirementRestriction : MonoBehaviour
{ 
    public GameObject RestrictedObject;
    public Requirement req;
    public int amount;
    /// <summary>
    /// When true, the object shows only if the requirement is met. When false, it shows only if it
    /// is not.
    /// </summary>
    public bool activateIfRequirements = false;

    /// <summary>
    /// Check if we have the requirements, and use it to activate or deactivate the object (RestrictedObject)
    /// </summary>
    public IEnumerator CheckRestriction()
    {
        yield return new WaitForEndOfFrame();
        if (activateIfRequirements)
            RestrictedObject.SetActive(Singleton<GameController>.Instance.Requirements.GetRequirement(req, amount));
        else
            RestrictedObject.SetActive(!Singleton<GameController>.Instance.Requirements.GetRequirement(req, amount));
    }

    private void OnEnable()
    {
        StartCoroutine(CheckRestriction());
    }

}
