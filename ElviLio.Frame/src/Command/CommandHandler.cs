/*
 * Collects Command objects and runs them in the order they were added. DoCom appends to
 * commandList; Inint copies the list into a queue and, for each command, raises OcxHelper's before
 * event, calls DoCommand, then raises the after event with the command's name. The list is emptied
 * after a full run, so each Inint executes only the commands added since the last completed run.
 */
using System.Collections;
using System.Collections.Generic;
using M3DCLI;
using RisCaptureLib;
using netoaster;
using System.Windows;
using TeamWorkCLI;
using System.Windows.Controls;

namespace ElviLio.Frame.Command
{
    public class CommandHandler
    {
        public ArrayList commandList = new ArrayList();

        public void Inint()
        {
            QueueTask(this);
        }

        public void DoCom(Command command)
        {
            commandList.Add(command);
            
        }

        public void QueueTask(CommandHandler handler)             //任务队列类对象
        {
            Queue queue = new Queue();

            foreach (Command command in commandList)
            {
                queue.Enqueue(command);
            }
            while (queue.Count > 0)                       //任务数大于0时，循环执行任务
            {
                // The before event always carries the fixed text "CommandBefore", while the after
                // event carries the command's own name.
                OcxHelper.OnCommandBeforeEvent("CommandBefore");
                Command command = (Command)queue.Dequeue();
                command.DoCommand();
                OcxHelper.OnCommandAfterEvent(command.name);
                
            }
            queue.Clear();
            // This step is reached only if every DoCommand returned; if one throws, commandList
            // keeps all its entries.
            commandList.Clear();
        }
       
    }
}
