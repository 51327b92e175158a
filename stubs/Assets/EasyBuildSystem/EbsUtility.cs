// Stand-in for the EasyBuildSystem asset's utilities: sounds, preview colours, layers and the grid.
using UnityEngine;

namespace EasyBuildSystem.Scripts.Internal.Components.Utils
{
    public static class EbsUtility
    {
        public static void PlayRandomSound(AudioSource source, AudioClip[] clips)
        {
            source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
        }

        /// <summary>Sets, or with lerp moves toward by lerpTime per second, the colour of every material under the object.</summary>
        public static void ChangeAllMaterialsColorInChildren(GameObject target, Color color, float lerpTime, bool lerp)
        {
            foreach (Renderer r in target.GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material m in r.materials)
                {
                    SetColor(m, color, lerpTime, lerp);
                }
                SetColor(r.material, color, lerpTime, lerp);
            }
        }

        static void SetColor(Material m, Color color, float lerpTime, bool lerp)
        {
            if (m != null)
            {
                m.color = lerp ? Color.Lerp(m.color, color, lerpTime * Time.deltaTime) : color;
            }
        }

        public static void SetLayerRecursively(GameObject target, int layer)
        {
            target.layer = layer;
            foreach (Transform child in target.transform)
            {
                SetLayerRecursively(child.gameObject, layer);
            }
        }

        /// <summary>Snaps x and z to the nearest multiple of gridSize, shifted by gridOffset; y is kept.</summary>
        public static Vector3 PositionToGridPosition(float gridSize, float gridOffset, Vector3 position)
        {
            return new Vector3(Mathf.Round(position.x / gridSize) * gridSize + gridOffset, position.y, Mathf.Round(position.z / gridSize) * gridSize + gridOffset);
        }
    }
}
