/*
 * Behavior-tree conditional tied to one citizen that checks whether it is the selected citizen
 * with a player command pending. Both that path and the fall-through return Failure, so this node
 * reports Failure on every update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;


namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Sets The citizen to Move, if the destination is reached waits random amount of time.")]
    [TaskCategory("Conditional")]
    public class AutoMove : Conditional
    {
        //PROPERTIES
        public CitizenStats behave_citizen;

        // Called at the beginning of every frame.
        public override TaskStatus OnUpdate()
        {     
            //Player selected
            if (behave_citizen.Id == GameController.Instance.citizControl.SelectedCitizen.Id
                && GameController.Instance.inputControl.GetCitizenComand())
                return TaskStatus.Failure;

            return TaskStatus.Failure;
        }
    }
}
