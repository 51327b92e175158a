using UnityEngine;

/// <summary>
/// Gives the live component of type T. The one held is looked up again once it is gone, so after a
/// scene change Instance is the one of the scene that is loaded.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
