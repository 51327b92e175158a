/*
 * Half a scaled second after each enable, asks the GameController's UI controller to fill the
 * citizen location grid, passing 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitialFillingCitizenLocation : MonoBehaviour {

    private void OnEnable()
    {
        StartCoroutine(FillInitial());
    }

    IEnumerator FillInitial()
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<GameController>.Instance.uIC.FillCitizenLocationGrid(0);
    }

}
