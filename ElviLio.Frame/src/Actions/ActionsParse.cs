/*
 * Turns a JSON string into Action objects and hands them to a new ActionHandler. The input holds
 * either an "Actions" array, each entry wrapping an "Action" with "Name" and "Paras", or a single
 * "Action" object. Any exception during parsing or running is caught and only logged.
 */
using Log4N;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ElviLio.Frame.Actions
{
    public class ActionsParse
    {
        public SViewFrame sviewFrame = null;

        public ActionsParse(SViewFrame sviewFrame)
        {
            this.sviewFrame = sviewFrame;
        }

        public void DoActions(string para)
        {
            try
            {
                JObject actionsObj = JObject.Parse(para);
                // A new handler per call, so its queue and busy flag are not shared between
                // DoActions calls.
                ActionHandler actionHandler = new ActionHandler();
                List<Action> actions = new List<Action>();

                // When both keys exist, only "Actions" is read; with neither, an empty list is
                // passed and nothing runs.
                if (actionsObj["Actions"] != null)
                {
                    JArray actionArr = (JArray)actionsObj["Actions"];

                    foreach (JObject child in actionArr)
                    {
                        Action action = new Action(sviewFrame);
                        action.SetName((string)child["Action"]["Name"]);
                        action.SetParas((JObject)child["Action"]["Paras"]);

                        actions.Add(action);
                    }
                }
                else if(actionsObj["Action"] != null)
                {
                    Action action = new Action(sviewFrame);

                    action.SetName((string)actionsObj["Action"]["Name"]);
                    action.SetParas((JObject)actionsObj["Action"]["Paras"]);

                    actions.Add(action);
                }
               
                actionHandler.ExecuteActions(actions);
            }
            catch (System.Exception)
            {
                LogHelper.WriteErrorLog("SView.ActionParse.Parse...Error");
            }
        }
    }
}
