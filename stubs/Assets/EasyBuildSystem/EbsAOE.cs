// Stand-in for the EasyBuildSystem asset's area of effect: when set and in use, entering placement enables no attachments.
using UnityEngine;

namespace EasyBuildSystem.Scripts.Internal.Components.AOE
{
    public class EbsAOE : MonoBehaviour
    {
    }
}
