using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;


namespace BehaviorDesigner.Runtime.Tasks
{
    //“Task” are specific logic executions that process through Behavior Tree. See: https://assetstore.unity.com/packages/tools/behavior-designer-behavior-trees-for-everyone-15277
    //For this Task, we check if the "behave_citizen" is working in a building and not fighting.

    //Task category
    [TaskCategory("Conditional")]
    //Task description
    [TaskDescription("Checks work condition of the cititizen to be out of work if have any")]
    public class CheckCitizenWorking : Conditional
    {
        //PROPERTIES

        //Game object that checks
        public CitizenStats behave_citizen;

        //FUNCTIONS

        // Called at the beginning of every frame.
        public override TaskStatus OnUpdate()
        {
            //Citizen is working in a building and not fighting
            if (behave_citizen.Working && behave_citizen.WorkBuilding != 0 && !behave_citizen.Fighting)
                return TaskStatus.Success;
            

            // Fails when the citizen is not Working, has WorkBuilding NONE, or is Fighting.
            // Fighting overrides work.
            return TaskStatus.Failure;
        }
    }
}
