/*
 * Sets an object active exactly when the given condition is true.
 */
using UnityEngine;

public static class Utilz{

    public static void ConditionalActive(GameObject obj, bool condition)
    {
        obj.SetActive(condition);
    }
}   
