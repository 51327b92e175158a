// Stand-in for the outline effect asset's Outline component: an outline drawn while enabled, of OutlineWidth.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public float OutlineWidth;
}
