/*
 * Serializable settings that pair a key with a damage-text prefab and its pool size.
 */
using System;
using UnityEngine;

namespace Norritec.UltimateTextDamage
{
    [Serializable]
    public class TextDamageType
    {
        public string keyType;
        public UITextDamage prefab;
        public int poolCount = 20;
    }
}
