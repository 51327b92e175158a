// Stand-in for the Behavior Designer runtime's components: Behavior, BehaviorTree and BehaviorManager.
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>A component holding a tree of tasks, evaluated from rootTask on each tick.</summary>
    public abstract class Behavior : MonoBehaviour
    {
        public Task rootTask;

        internal void Tick()
        {
            if (rootTask != null)
            {
                rootTask.Run(this);
            }
        }
    }

    public class BehaviorTree : Behavior
    {
    }

    /// <summary>Ticks the trees it is handed, as the game asks for them.</summary>
    public class BehaviorManager : MonoBehaviour
    {
        /// <summary>Evaluates an enabled tree on an active object once; others are left alone.</summary>
        public void Tick(Behavior behavior)
        {
            if (behavior != null && behavior.isActiveAndEnabled)
            {
                behavior.Tick();
            }
        }
    }
}
