/*
 * Behavior Designer task nodes that drive one citizen through combat, work shifts and spare time.
 * Each task reads and changes flags on its CitizenStats and returns Running or Failure. Work and
 * spare timing compares DateTime.Now, in minutes, with intervals held on the citizen.
 * WorkTimeShift ends a shift by setting autoMoving and startSpareTime. MoveSpareTime and
 * MoveToSpareDestination pick a rough spare spot and walk there, ReachedSpareDestination chooses a
 * concrete point near it, StayInSpareDestination plays animations there, and SpareTimeShift sends
 * the citizen back to work. CheckCombatTarget, ReachedCombatTarget and Fight handle chasing and
 * attacking a combat target.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Conditional")]
    [TaskDescription("Action to begin chase of the combat target or take shelter at work depending on combat attitude.")]
    public class CheckCombatTarget : Conditional
    {

        public CitizenStats behave_citizen;

		/// <summary>
		/// Returns Running only while a chase is underway, meaning Fighting is set but
		/// TargetReached is not. A non-enemy citizen with combatAttitude off is sent to work
		/// instead, and the task fails.
		/// </summary>
		public override TaskStatus OnUpdate ()
		{
            if (!behave_citizen.isEnemy)
            {
                if (behave_citizen.combatAttitude)
                {
                    // Aggressive
                    if (!behave_citizen.TargetReached && behave_citizen.Fighting)
                    {
                        // Going to target
                        return TaskStatus.Running;
                    }
                }
                else {
                    // Collaborative
                    if (behave_citizen.WorkBuilding != 0 && !behave_citizen.Working && !behave_citizen.GoingToWork && !behave_citizen.playerControl)
                    {
                        // GetBuildingById is dereferenced directly, so a non-zero WorkBuilding
                        // must name an existing building. The flag checks keep a citizen who is
                        // working, already on the way, or under player control from being sent
                        // again.
                        Singleton<GameController>.Instance.citizControl.CitizenGoToWork(Singleton<GameController>.Instance.buildingControl.GetBuildingById(behave_citizen.WorkBuilding).gameObject, behave_citizen);
                    }
                    return TaskStatus.Failure;
                }
            }else
            {
                // If its enemy
                if (!behave_citizen.SelectingTarget)
                {
                    // An enemy with no target, or with a target that is Working, asks for a new
                    // target and fails this tick, so the choice is checked again on the next tick.
                    if (behave_citizen.combat_target == null)
                    {
                        behave_citizen.GetCombatTarget();
                        return TaskStatus.Failure;
                    }
                    if (behave_citizen.combat_target.Working)
                    {
                        behave_citizen.GetCombatTarget();
                        return TaskStatus.Failure;
                    }
                    if (!behave_citizen.TargetReached && behave_citizen.Fighting)
                    {
                        // Going to target
                        return TaskStatus.Running;
                    }
                }
            }
            return TaskStatus.Failure;
        }
    }
}


namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Attack action of the citizen")]
    [TaskCategory("Conditional")]
    public class Fight : Action
    {
        public CitizenStats behave_citizen;

        public override TaskStatus OnUpdate()
        {
            // Running is returned only on the tick that calls Attack. While Attacking is true, or
            // before the target is reached, the task fails.
            if(behave_citizen.combat_target != null && !behave_citizen.combat_target.Working)
            {
                if (behave_citizen.TargetReached && !behave_citizen.Attacking)
                {
                    behave_citizen.Attack();
                    return TaskStatus.Running;
                }
            }else
            {
                // A missing target or a Working target triggers a new target search, and the task
                // fails.
                behave_citizen.GetCombatTarget();
            }

            return TaskStatus.Failure;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Conditional")]
    [TaskDescription("Checks work condition of the ")]
    public class MoveSpareTime : Conditional
    {

        public CitizenStats behave_citizen;

        public override TaskStatus OnUpdate()
        {
            // Running marks the state MoveToSpareDestination acts on: free, auto-moving, with no
            // path set and no concrete spare spot chosen.
            if (!behave_citizen.Working && behave_citizen.autoMoving && !behave_citizen.autoPath && !behave_citizen.goingToSpareDestination)
            {
                return TaskStatus.Running;
            }

            return TaskStatus.Failure;
        }
	}
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Conditional")]
    [TaskDescription("Checks work condition of the ")]
    public class MoveToSpareDestination : Action
    {
        public CitizenStats behave_citizen;

        public override TaskStatus OnUpdate()
        {
            // This returns Running even on ticks where the path is already set and nothing
            // changes.
            SetAutomove(behave_citizen);


            return TaskStatus.Running;
        }

        void SetAutomove(CitizenStats c)
        {
            // The autoPath flag makes the destination and path get set only once. Vector3.zero
            // stands for "no destination yet", so a real destination at the exact origin would be
            // picked again.
            if (!c.autoPath)
            {
                if (c.autoDestination == Vector3.zero)
                {
                    c.autoDestination = Singleton<GameController>.Instance.citizControl.SelectRandomSpareDestination(c);
                }

                Singleton<GameController>.Instance.citizControl.CitizenToDestination(c, c.autoDestination);
                c.autoPath = true;
                c.autoMoving = true;
            }
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Conditional")]
    [TaskDescription("Checks work condition of the ")]
    public class ReachedCombatTarget : Conditional
    {

        public CitizenStats behave_citizen;

        public override TaskStatus OnUpdate()
        {
            if (behave_citizen.ChasingTarget)
            {
                if (behave_citizen.combat_target != null)
                {
                    // The reach threshold is Combat_Distance + 2: with Combat_Distance 3, any gap
                    // up to 5 units counts as reached. The same margin is used below for losing
                    // the target.
                    if (Vector3.Distance(behave_citizen.combat_target.transform.position, behave_citizen.transform.position) <= behave_citizen.Combat_Distance + 2 )
                    {

                        CitizenReached(behave_citizen);
                        
                        return TaskStatus.Running;
                    }
                }
            }
            else
            {
                // Once the target has been reached and the chase is over, the task keeps running
                // while the target stays in range. If the target moves past the margin, both flags
                // are cleared and the task fails, so the chase can start again.
                if (behave_citizen.combat_target != null && behave_citizen.TargetReached)
                {
                    if (Vector3.Distance(behave_citizen.combat_target.transform.position, behave_citizen.transform.position) > behave_citizen.Combat_Distance + 2)
                    {

                        behave_citizen.TargetReached = false;
                        behave_citizen.ChasingTarget = false;

                        return TaskStatus.Failure;
                    }
                    else
                    {
                        return TaskStatus.Running;
                    }
                }
            }

            

            return TaskStatus.Failure;
        }

        void CitizenReached(CitizenStats c)
        {
            if (c.ChasingTarget) {
                c.TargetReached = true;
                c.ChasingTarget = false;
                // ResetPath stops the NavMeshAgent where it stands, so the citizen does not walk
                // onto the target.
                c.GetComponent<UnityEngine.AI.NavMeshAgent>().ResetPath();
            }
        }

    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Conditional")]
    [TaskDescription("Checks work condition of the ")]
    public class ReachedSpareDestination : Conditional
    {

        public CitizenStats behave_citizen;


        public override TaskStatus OnUpdate()
        {
            // While an auto animation plays, the task keeps running and the distance check below
            // is skipped.
            if (behave_citizen.playingAutoAnimation)
            {
                return TaskStatus.Running;
            }else
            {
                // Within 6 units of the rough spare destination, a concrete point near it is
                // chosen.
                if (behave_citizen.autoMoving && behave_citizen.autoPath 
                    && Vector3.Distance(behave_citizen.autoDestination, behave_citizen.transform.position) < 6)
                {
                    SelectConcreteSpareDestination(behave_citizen);

                    return TaskStatus.Running;
                }
            }
            

            return TaskStatus.Failure;
        }

        void SelectConcreteSpareDestination(CitizenStats c)
        {
            if (!behave_citizen.goingToSpareDestination) {

                // A disabled agent skips the choice, and goingToSpareDestination stays false, so
                // the next tick tries again.
                if (c.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled)
                {
                    // This timestamp starts the stay that StayInSpareDestination measures.
                    behave_citizen.startSpareDestinationTime = System.DateTime.Now;
                    behave_citizen.goingToSpareDestination = true;
                    // Adds a random offset of ±5 on x and z, keeping the destination's height.
                    behave_citizen.autoDestination = behave_citizen.autoDestination + new Vector3(UnityEngine.Random.Range(-5f, 5f), 0, UnityEngine.Random.Range(-5f, 5f));
                    RaycastHit hit = new RaycastHit();
                    bool correctDestination = false;
                    // The ray is cast upward for 3 units from the candidate point to find a
                    // collider above it.
                    Physics.Raycast(behave_citizen.autoDestination, Vector3.up, out hit, 3);
                    // The point is chosen again while the ray hits another citizen. A hit on this
                    // citizen, a hit on a collider not tagged Citizen, or no hit accepts it. Each
                    // retry adds a further ±5 offset to the last candidate, so the spot can drift,
                    // and the loop ends only when a candidate passes.
                    while (!correctDestination)
                    {
                        if (hit.collider)
                        {
                            if (hit.collider.gameObject.CompareTag("Citizen"))
                            {
                                if (hit.collider.gameObject != behave_citizen.gameObject)
                                {
                                    correctDestination = false;
                                }else
                                {
                                    correctDestination = true;
                                }
                            }else
                            {
                                correctDestination = true;
                            }
                        }else
                        {
                            correctDestination = true;
                        }

                        if (!correctDestination)
                        {
                            behave_citizen.autoDestination = behave_citizen.autoDestination + new Vector3(UnityEngine.Random.Range(-5f, 5f), 0, UnityEngine.Random.Range(-5f, 5f));
                            Physics.Raycast(behave_citizen.autoDestination, Vector3.up, out hit, 3);
                        }
                    }
                    Singleton<GameController>.Instance.citizControl.CitizenToDestination(c, c.autoDestination);
                }
            }
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Checks work condition of the citizens and get's him out of workbuilding")]
    [TaskCategory("Conditional")]
    public class SpareTimeShift : Action
    {

        public CitizenStats behave_citizen;

        public override TaskStatus OnUpdate()
        {
            // While the citizen is Fighting, the spare timer is neither started nor checked.
            if (!behave_citizen.Fighting) {
                // DateTime's default value has Year 1, which serves here as "unset", so the first
                // tick starts the timer. With SpareTimeInterval 2, the task fails for two minutes
                // and then calls SetAutowork and returns Running.
                if (behave_citizen.startSpareTime.Year == 1)
                {
                    behave_citizen.startSpareTime = System.DateTime.Now;
                }
                if ((System.DateTime.Now - behave_citizen.startSpareTime).TotalMinutes < behave_citizen.SpareTimeInterval) {
                    return TaskStatus.Failure;
                }

                SetAutowork(behave_citizen);
                return TaskStatus.Running;
            }
            return TaskStatus.Failure;
        }
        

        void SetAutowork(CitizenStats c)
        {

            // Citizens without a work building (id 0) start another spare window. A non-zero id
            // must resolve to an existing building.
            if (!c.Working && c.WorkBuilding != 0)
            {
                Singleton<GameController>.Instance.citizControl.CitizenGoToWork(Singleton<GameController>.Instance.buildingControl.GetBuildingById(behave_citizen.WorkBuilding).gameObject, behave_citizen);
            }
            else if (c.WorkBuilding == 0)
            {
                // Restarting startSpareTime begins a new spare window for a citizen with no
                // workplace.
                c.startSpareTime = System.DateTime.Now;
            }
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Conditional")]
    [TaskDescription("Checks work condition of the ")]
    public class SpareTimeWindow : Conditional
    {
        public CitizenStats behave_citizen;


        public override TaskStatus OnUpdate()
        {
            // An unset startSpareTime, with Year 1, gives a huge elapsed time, so the window fails
            // at once.
            if ((System.DateTime.Now - behave_citizen.startSpareTime).TotalMinutes < behave_citizen.SpareTimeInterval)
            {
                return TaskStatus.Running;

            }

            return TaskStatus.Failure;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Checks work condition of the ")]
    [TaskCategory("Conditional")]
    public class StayInSpareDestination : Action
    {

        public CitizenStats behave_citizen;

        public override TaskStatus OnUpdate()
        {

            // Counts as standing at the spot within 2 units, where CitizenStats.Stop halts the walk.
            if (behave_citizen.autoMoving && Vector3.Distance(behave_citizen.autoDestination, behave_citizen.transform.position) <= 2)
            {
                // The stay lasts SpareDestinationTimeInterval minutes from the time
                // ReachedSpareDestination stored. After that, ChangeSpareDestination runs and the
                // task fails.
                if ((System.DateTime.Now - behave_citizen.startSpareDestinationTime).TotalMinutes < behave_citizen.SpareDestinationTimeInterval)
                {
                    DoSpareAnimations(behave_citizen);
                    // spareAnimationPlaying is set on every running tick. DoSpareAnimations starts
                    // a new clip only when none is playing.
                    behave_citizen.spareAnimationPlaying = true;
                    return TaskStatus.Running;
                }

                // Change Destination and reset spare Destination WindowTime.
                
                behave_citizen.ChangeSpareDestination();

            }
            
            return TaskStatus.Failure;
        }

        void DoSpareAnimations(CitizenStats c)
        {
            if (!c.playingAutoAnimation) {
                c.PlaySpareAnimation();
            }

        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Checks work condition of the citizens and get's him out of workbuilding")]
    [TaskCategory("Conditional")]
    public class WorkTimeShift : Action
    {

        public CitizenStats behave_citizen;

        public override TaskStatus OnUpdate()
        {
            // The same Year 1 check starts the shift timer on the first tick. startWorkingTime is
            // not reset here, so once the interval has passed, every later tick calls SetAutowork
            // again.
            if (behave_citizen.startWorkingTime.Year == 1)
            {
                behave_citizen.startWorkingTime = System.DateTime.Now;
            }
            if ((System.DateTime.Now - behave_citizen.startWorkingTime).TotalMinutes < behave_citizen.WorkingTimeInterval)
            {
                return TaskStatus.Failure;
            }

            SetAutowork(behave_citizen);
            return TaskStatus.Running;
        }

        void SetAutowork(CitizenStats c)
        {
            // A working citizen is taken out of its building first. The flags below then start the
            // spare timer that SpareTimeShift and SpareTimeWindow read.
            if(c.Working)
            {
                Singleton<GameController>.Instance.citizControl.SingleCitizenExitBuilding(c);
            }

            c.autoMoving = true;
            c.startSpareTime = System.DateTime.Now;
            c.Working = false;
        }
    }
}
