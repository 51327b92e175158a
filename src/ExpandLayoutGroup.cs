using UnityEngine;

public class ExpandLayoutGroup : MonoBehaviour {

	// Use this for initialization
	void Start () {

        RectTransform rt = GetComponent<RectTransform>();
        // Width becomes twice the screen width, e.g. 2160 on a 1080 px screen; the height stays.
        rt.sizeDelta = new Vector2(Screen.width * 2f, rt.sizeDelta.y);
    }
	
}
