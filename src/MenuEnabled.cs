/*
 * Each enable switches the input controller into menu mode through ActivateMenu(true).
 */
using UnityEngine;

public class MenuEnabled : MonoBehaviour {

    private void OnEnable()
    {
        Singleton<GameController>.Instance.inputControl.ActivateMenu(true);
       
    }

}
