/*
 * Parses a JSON string into a list of actions through ActionsParser and calls each item's
 * ExecuteAction in list order.
 */
using System;

namespace ElviLio.Frame.Actions
{
    class ActionsManager
    {
        SViewFrame sviewFrame = null;
        ActionsParser actionParser = null;
        System.Collections.ArrayList actionList = null;
        int currentActionIndex = 0;

        public ActionsManager(SViewFrame sviewframe,String jsonStr)
        {
            this.sviewFrame = sviewframe;
            this.actionParser = new ActionsParser(sviewframe, jsonStr);            
        }

        public System.Collections.ArrayList Parse()
        {
            return actionParser.ParseAction();          
        }

        public bool Execute()
        {
            // Each call re-parses and replaces actionList; per-item results are ignored, so true
            // only means something was parsed.
            actionList = Parse();
            if (null == actionList||actionList.Count<=0)
            {
                return false;
            }
            else
            {
                foreach (ActionsJson item in actionList)
                {
                    item.ExecuteAction();
                }
                return true;
            }
         }       
       
        ActionsJson GetNext()
        {
            // The index is advanced before reading, and the element at the new index is cast to
            // ActionsJson.
            currentActionIndex++;
            ActionsJson actioncurrent = (ActionsJson)actionList[currentActionIndex];           
            return actioncurrent;
        }
    }
}
