// Stand-in for the CnControls asset's SensitiveJoystick: the on-screen joystick the game looks up.
using UnityEngine;

namespace CnControls
{
    public class SensitiveJoystick : MonoBehaviour
    {
    }
}
