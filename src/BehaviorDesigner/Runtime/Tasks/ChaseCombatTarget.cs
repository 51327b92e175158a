using System;
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks
{
    //“Task” are specific logic executions that process through Behavior Tree. See: https://assetstore.unity.com/packages/tools/behavior-designer-behavior-trees-for-everyone-15277
    //For this Task, we check if "behave_citizen" meets all conditions in "SetAutomove()" method. If so we move citizen.

    //Task category
    [TaskCategory("Conditional")]
    //Task description
    [TaskDescription("Checks condition of the citizen to begin chasing a combat target")]
    public class ChaseCombatTarget : Action
    {
        //PROPERTIES

        //Game object that checks self and other one
        public CitizenStats behave_citizen;

        //FUNCTIONS

        // Called at the beginning of every frame.
        public override TaskStatus OnUpdate()
        {
            //meet conditions so we start citizen moving
            if (SetAutomove(behave_citizen))
                return TaskStatus.Success;

            return TaskStatus.Failure;
        }

        //Checks if all conditions are met so we move citizen
        private bool SetAutomove(CitizenStats c)
        {
            //We set destination
            bool cond = false;

            // Chases only while fighting, not yet attacking and not at the target.
            if (c.Fighting && !c.Attacking && !c.TargetReached)
            {
                if(!behave_citizen.isEnemy) //Attacker is a player?
                {
                    //Setting target for the attacker
                    if (!c.playerControl)
                    {
                        if (c.combat_target != null)
                        {
                            // The first frame of a chase stores the destination and sets
                            // ChasingTarget, so later frames use the re-path rules below.
                            if (!c.ChasingTarget)
                            {
                                c.autoDestination = behave_citizen.combat_target.transform.position;
                                GameController.Instance.citizControl.CitizenToDestination(c, c.autoDestination);
                                c.ChasingTarget = true;
                                cond = true;
                            }
                            else if (Vector3.Distance(c.transform.position, c.combat_target.transform.position) < (behave_citizen.Combat_Distance + 3f))
                            {
                                // Close to the target, the path is refreshed every frame. Example:
                                // Combat_Distance 2 means within 5 units.
                                SetDestination();
                                cond = true;
                            }
                            else
                            {
                                // Re-path tolerance: if the target is over 35 units away, the path
                                // is refreshed only after the target drifts over 10 units from
                                // autoDestination; otherwise after 3.
                                float repathDistance = 0f;

                                if (Vector3.Distance(c.transform.position, c.combat_target.transform.position) > 35f)
                                    repathDistance = 10f;
                                else
                                    repathDistance = 3f;

                                if (Vector3.Distance(c.autoDestination, c.combat_target.transform.position) > repathDistance)
                                {
                                    SetDestination();
                                }
                                // Reports Success while chasing even when no new path was set this
                                // frame.
                                cond = true;
                            }
                        }
                        else
                        {
                            //Callings to this function again to set target again
                            c.GetCombatTarget();
                            // A new target is requested and Success returned; the next frame
                            // chases whatever target was set.
                            cond = true;
                        }
                    }
                }
                else
                {
                    //We set destination to the attacked for the defender
                    if(c.combat_target != null && !c.combat_target.Working)
                    {
                        if (!c.combat_target.Working)
                        {
                            // Enemy citizens chase only a target that is not Working; otherwise
                            // they ask for a new target.
                            if (!c.ChasingTarget)
                            {
                                c.autoDestination = behave_citizen.combat_target.transform.position;
                                GameController.Instance.citizControl.CitizenToDestination(c, c.autoDestination);
                                c.ChasingTarget = true;
                                cond = true;
                            }
                            else if (Vector3.Distance(c.transform.position, c.combat_target.transform.position) < (behave_citizen.Combat_Distance + 3f))
                            {
                                SetDestination();
                                cond = true;
                            }
                            else
                            {
                                float repathDistance = 0f;

                                if (Vector3.Distance(c.transform.position, c.combat_target.transform.position) > 35f)
                                    repathDistance = 10f;
                                else
                                    repathDistance = 3f;

                                if (Vector3.Distance(c.autoDestination, c.combat_target.transform.position) > repathDistance)
                                {
                                    SetDestination();
                                }
                                cond = true;
                            }

                        }
                        else
                        {
                            //Calling to this function again to set target again
                            c.GetCombatTarget();
                        }
                    }
                    else
                    {
                        //Calling to this function again to set target again
                        c.GetCombatTarget();
                    }

                }
                
                
            }

            // False when not fighting, already attacking, target reached, or a non-enemy citizen
            // is under player control.
            return cond;
        }

        //Setting destination
        private void SetDestination()
        {
            // Uses behave_citizen, which is the c that OnUpdate passes in, so both name the same
            // citizen. Needs combat_target to be non-null.
            behave_citizen.autoDestination = behave_citizen.combat_target.transform.position;
            GameController.Instance.citizControl.CitizenToDestination(behave_citizen, behave_citizen.autoDestination);
        }


       
    }
}
