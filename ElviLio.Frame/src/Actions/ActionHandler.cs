/*
 * Runs actions one at a time. An action that arrives while another is still open is queued. Each
 * action's close event clears the busy flag and starts the next queued action.
 */
using System;
using System.Collections.Generic;

namespace ElviLio.Frame.Actions
{
    public class ActionHandler
    {
        public bool ExecuteActions(List<Action> actions)
        {
            lock (lockOject)
            {
                if (actions != null && actions.Count > 0)
                {
                    foreach (Action action in actions)
                    {
                        ExecuteAction(action);
                    }
                }
            }

            return true;
        }

        private bool ExecuteAction(Action action)
        {
            // While an action is open, a new one is queued instead of run; one already in the
            // queue is not added again and runs now.
            if (isBusy)
            {
                if (!notExecuteActionList.Contains(action))
                {
                    notExecuteActionList.Enqueue(action);
                    return true;
                }
            }

            OcxHelper.OnActionBeforeEvent("Action");
            // The handler is attached before Do, so a close raised during Do still resets isBusy
            // and pulls the next action.
            action.ActionCloseEvent += new Action.OnOnceActionCloseHandler(ActionCloseEvent);
            isBusy = true;
            action.Do();
            OcxHelper.OnActionAfterEvent(action.name);
            return true;
        }

        private void ActionCloseEvent()
        {
            isBusy = false;
            ExecuteNextAction();
        }


        private void ExecuteNextAction()
        {
            // lock is reentrant on one thread, so a close raised synchronously inside
            // ExecuteActions does not deadlock here.
            lock (lockOject)
            {
                if (notExecuteActionList.Count > 0)
                {
                    Action executeAction = notExecuteActionList.Dequeue();
                    ExecuteAction(executeAction);
                }
            }
        }

        private object lockOject = new object();
        private Queue<Action> notExecuteActionList = new Queue<Action>();
        private bool isBusy = false;
    }
}
