// Stand-in for the BitBenderGames touch camera asset: MobileTouchCamera and TouchInputController as settings holders.
using UnityEngine;

namespace BitBenderGames
{
    public class MobileTouchCamera : MonoBehaviour
    {
        public float CamZoomMin;
    }

    public class TouchInputController : MonoBehaviour
    {
    }
}
