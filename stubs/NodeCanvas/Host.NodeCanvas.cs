// Stand-in host part for NodeCanvas: runs an action task against a blackboard as a graph would.
using System;
using System.Reflection;
using NodeCanvas.Framework;

namespace StandIns
{
    public static partial class Host
    {
        // Binds the task's BBParameter fields whose names are set to the blackboard (null fields get a fresh
        // unlinked parameter), calls OnExecute, and gives its success; null while it is still running.
        public static bool? RunActionTask(ActionTask task, Blackboard blackboard)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = task.GetType(); type != null && type != typeof(ActionTask); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    if (!typeof(BBParameter).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract)
                    {
                        continue;
                    }
                    BBParameter parameter = (BBParameter)field.GetValue(task);
                    if (parameter == null)
                    {
                        parameter = (BBParameter)Activator.CreateInstance(field.FieldType);
                        field.SetValue(task, parameter);
                    }
                    parameter.bb = string.IsNullOrEmpty(parameter.name) ? null : blackboard;
                }
            }
            task.Execute();
            return task.isRunning ? null : task.lastResult;
        }
    }
}
