// Stand-in for the EasyBuildSystem asset's attachment: a snap point on a piece, raycast through its own collider.
using UnityEngine;
using EasyBuildSystem.Scripts.Internal.Components.Prefab;

namespace EasyBuildSystem.Scripts.Internal.Components.Attachment
{
    public class EbsAttachment : MonoBehaviour
    {
        public EbsPrefabType Type;

        public bool AllowPlacement = true;

        /// <summary>When set, removing the piece on it does not reopen the attachment.</summary>
        public bool ConstantState;

        /// <summary>The manager turns attachments on and off through their colliders.</summary>
        internal void SetActive(bool active)
        {
            foreach (Collider c in GetComponents<Collider>())
            {
                c.enabled = active;
            }
        }
    }
}
