/*
 * Two item categories in the ModelShark namespace: weapons and armor.
 */
using ModelShark;
using UnityEngine;
namespace ModelShark
{
    public enum ItemType 
    {
        Weapon,
        Armor
    };
}
