// Stand-in for the Norritec UltimateTextDamage asset: the manager that floats texts over objects, and the text item.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Norritec.UltimateTextDamage
{
    public class UltimateTextDamageManager : MonoBehaviour
    {
        public List<TextDamageType> textTypes = new List<TextDamageType>();

        /// <summary>Shows text over target with the prefab of the type named keyType; logged when there is none.</summary>
        public void Add(string text, Transform target, string keyType)
        {
            TextDamageType type = textTypes.Find(t => t.keyType == keyType);
            if (type == null || type.prefab == null)
            {
                Debug.Log("Text damage (" + keyType + "): " + text);
                return;
            }
            UITextDamage item = Instantiate(type.prefab, transform);
            item.Show(text, target);
        }
    }

    /// <summary>One floating text: shown over its target, gone after lifetime seconds.</summary>
    public class UITextDamage : MonoBehaviour
    {
        public Text label;
        public float lifetime = 1f;

        public void Show(string text, Transform target)
        {
            if (label != null)
            {
                label.text = text;
            }
            if (target != null)
            {
                transform.position = target.position;
            }
            Destroy(gameObject, lifetime);
        }
    }
}
