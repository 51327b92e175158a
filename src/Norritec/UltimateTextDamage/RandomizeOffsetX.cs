/*
 * Each time the object is enabled, sets the named animator float to a random value from 0 to 1.
 */
using UnityEngine;

namespace Norritec.UltimateTextDamage
{
    public class RandomizeOffsetX : MonoBehaviour
    {
        public Animator animator;
        public string offsetParamName = "offsetX";

        void OnEnable()
        {
            animator.SetFloat(offsetParamName, Random.value);
        }
    }
}
