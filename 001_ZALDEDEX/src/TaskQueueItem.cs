/*
 * Holds an action and its argument; Execute as written ignores both, so a subclass override
 * decides how they run.
 */
using System;

namespace ZALDEDEX
{
    public class TaskQueueItem
    {
        protected Action<object> action;
        protected object parameter;
        public TaskQueueItem(Action<object> action, object parameter)
        {
            this.action = action;
            this.parameter = parameter;
        }
        public virtual void Execute()
        {

        }
    }
}
