// Stand-in for the Behavior Designer runtime's tasks: Task, Action, Conditional, the composites and the task attributes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Failure,
        Success,
        Running
    }

    /// <summary>
    /// One node of a tree. Serializable so Instantiate copies a tree with its prefab; the owner is
    /// set each time the tree runs the task.
    /// </summary>
    [Serializable]
    public abstract class Task
    {
        [NonSerialized] Behavior owner;

        public Behavior Owner
        {
            get { return owner; }
        }

        public GameObject gameObject
        {
            get { return owner.gameObject; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        internal TaskStatus Run(Behavior behavior)
        {
            owner = behavior;
            return OnUpdate();
        }
    }

    [Serializable]
    public abstract class Action : Task
    {
    }

    [Serializable]
    public abstract class Conditional : Task
    {
    }

    /// <summary>A task whose children are run in order, from the first, on every tick.</summary>
    [Serializable]
    public abstract class Composite : Task
    {
        public List<Task> children = new List<Task>();
    }

    /// <summary>Runs its children until one does not succeed, and returns that status.</summary>
    [Serializable]
    public class Sequence : Composite
    {
        public override TaskStatus OnUpdate()
        {
            foreach (Task child in children)
            {
                TaskStatus status = child.Run(Owner);
                if (status != TaskStatus.Success)
                {
                    return status;
                }
            }
            return TaskStatus.Success;
        }
    }

    /// <summary>Runs its children until one does not fail, and returns that status.</summary>
    [Serializable]
    public class Selector : Composite
    {
        public override TaskStatus OnUpdate()
        {
            foreach (Task child in children)
            {
                TaskStatus status = child.Run(Owner);
                if (status != TaskStatus.Failure)
                {
                    return status;
                }
            }
            return TaskStatus.Failure;
        }
    }

    /// <summary>
    /// Runs its children in order until one fails, so a conditional that returns Running lets the
    /// actions after it run: Failure if one failed, else Running if one runs, else Success.
    /// </summary>
    [Serializable]
    public class Parallel : Composite
    {
        public override TaskStatus OnUpdate()
        {
            TaskStatus result = TaskStatus.Success;
            foreach (Task child in children)
            {
                TaskStatus status = child.Run(Owner);
                if (status == TaskStatus.Failure)
                {
                    return status;
                }
                if (status == TaskStatus.Running)
                {
                    result = status;
                }
            }
            return result;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category)
        {
            Category = category;
        }

        public string Category { get; private set; }
    }
}
