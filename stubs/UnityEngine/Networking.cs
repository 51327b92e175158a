// Stand-in for the Unity engine's networking namespace: nothing here reaches a network.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
    }
}
