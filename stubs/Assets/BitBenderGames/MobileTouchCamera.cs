// Stand-in for the BitBenderGames touch camera asset: TouchInputController reads the fingers on the
// screen, MobileTouchCamera moves the camera's rig for them while both are enabled.
using UnityEngine;

namespace BitBenderGames
{
    public class MobileTouchCamera : MonoBehaviour
    {
        public float CamZoomMin;
        float widestView;

        void Start()
        {
            widestView = GetComponent<Camera>().fieldOfView;
        }

        /// <summary>The camera's container, which the game's bounds keep over the ground.</summary>
        Transform Rig
        {
            get { return transform.parent != null ? transform.parent : transform; }
        }

        /// <summary>One finger moved by delta pixels: the ground follows it, so the rig slides the other way along the ground.</summary>
        public void Pan(Vector2 delta)
        {
            Vector3 right = new Vector3(transform.right.x, 0, transform.right.z).normalized;
            Vector3 forward = new Vector3(transform.forward.x, 0, transform.forward.z).normalized;
            Rig.position -= (right * delta.x + forward * delta.y) * (Rig.position.y / Screen.height);
        }

        /// <summary>Two fingers moved sideways: a full screen width turns the rig half round the up axis.</summary>
        public void Turn(float dx)
        {
            Rig.Rotate(Vector3.up * dx * 180 / Screen.width, Space.World);
        }

        /// <summary>The fingers' gap grew by that ratio: the view narrows as much, never below CamZoomMin nor wider than it started.</summary>
        public void Zoom(float ratio)
        {
            Camera cam = GetComponent<Camera>();
            cam.fieldOfView = Mathf.Max(CamZoomMin, Mathf.Min(widestView, cam.fieldOfView / ratio));
        }
    }

    public class TouchInputController : MonoBehaviour
    {
        int lastCount;
        Vector2 lastCentre;
        float lastGap;

        /// <summary>Each frame, the move of one finger or of two since the last frame; a finger that lands starts a new gesture.</summary>
        void Update()
        {
            Touch[] touches = Input.touches;
            int count = touches.Length;
            Vector2 centre = count == 0 ? Vector2.zero : count == 1 ? touches[0].position : (touches[0].position + touches[1].position) / 2;
            float gap = count == 2 ? Vector2.Distance(touches[0].position, touches[1].position) : 0;
            MobileTouchCamera cam = GetComponent<MobileTouchCamera>();
            bool began = System.Array.Exists(touches, t => t.phase == TouchPhase.Began);
            if (count == lastCount && !began && cam != null && cam.enabled)
            {
                if (count == 1)
                {
                    cam.Pan(centre - lastCentre);
                }
                else if (count == 2)
                {
                    cam.Turn(centre.x - lastCentre.x);
                    if (lastGap > 0 && gap > 0)
                    {
                        cam.Zoom(gap / lastGap);
                    }
                }
            }
            lastCount = count;
            lastCentre = centre;
            lastGap = gap;
        }
    }
}
