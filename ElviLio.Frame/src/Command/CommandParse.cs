/*
 * Parses a JSON command string into Command objects bound to the frame and runs them through a
 * CommandHandler. Failures are only logged.
 */
using System;
using System.Windows.Controls;
using System.Windows;

using M3DCLI;
using Newtonsoft.Json.Linq;
using Log4N;

namespace ElviLio.Frame.Command
{
    public class CommandParse
    {

        public SViewFrame sviewFrame = null;
        public CommandParse(SViewFrame sviewFrame)
        {

            this.sviewFrame = sviewFrame;
        }
        /// <summary>
        /// Accepts either {"Commands":[{"Command":{"Name":..,"Paras":{..}}},..]} or a single
        /// {"Command":{"Name":..,"Paras":{..}}}. Any parse or run error is caught and logged, so
        /// the host gets no result.
        /// </summary>
        public void DoCommands(string para)
        {
            try
            {
                JObject jo = JObject.Parse(para);
                CommandHandler handler = new CommandHandler();
                // "Commands" is checked first, so when both keys are present only the array is
                // used.
                if (jo["Commands"] != null)
                {
                    JArray commands = (JArray)jo["Commands"];
                    
                    // Each array element is cast to JObject; a non-object element throws
                    // InvalidCastException, which the catch below logs.
                    foreach (JObject item in commands)
                    {
                        Command command = new Command(this.sviewFrame);
                        // If an item has no "Command" key, the indexer returns null and the next
                        // lookup throws; commands already run by earlier items are not undone.
                        command.SetName((string)item["Command"]["Name"]);
                        command.SetParas((JObject)item["Command"]["Paras"]);

                        handler.DoCom(command);
                        // Inint runs inside the loop, so each command executes before the next
                        // item is parsed, and the handler's list holds one command at a time.
                        handler.Inint();
                    }
                }
                else if (jo["Command"] != null)
                {
                    Command command = new Command(this.sviewFrame);
                    command.SetName((string)jo["Command"]["Name"]);
                    command.SetParas((JObject)jo["Command"]["Paras"]);

                    handler.DoCom(command);
                    handler.Inint();
                }
            }
            catch (Exception ex)
            {
                // Only this fixed message is written; the exception's details are not logged.
                LogHelper.WriteErrorLog("SView.CommandParse.DoCommands...Error");
            }
        }
    }
}
