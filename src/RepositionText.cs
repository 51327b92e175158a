/*
 * Each frame, moves this UI element to the screen point where the main camera sees target.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepositionText : MonoBehaviour
{

    public Transform target;
    RectTransform t;
    public Camera cam;

    void Start()
    {
        t = GetComponent<RectTransform>();
        cam = Camera.main;
    }

    void Update()
    {
        t.position = cam.WorldToScreenPoint(target.position);
    }
}
