/*
 * Sets every child's LayoutElement preferred width to a third of the screen width, using integer
 * division: 1000 px gives 333.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutForceExpand : MonoBehaviour {

    // Use this for initialization
    void Start () {
		for(int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<LayoutElement>().preferredWidth = Screen.width / 3;
        }
    }
	
	
}
