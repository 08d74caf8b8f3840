/*
 * Starts an external dump tool that watches the running process and writes a dump into the dump
 * directory. RunDumpProcess starts the tool, picking its 64-bit build when this process is 64-bit.
 * DumpProcess_Exited then opens the dump folder and shows the tool's output. If the start throws,
 * the error and the tool path are shown instead.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using ElviLio.Frame.Utils;

namespace ElviLio.Frame.Diagnosties
{
    public class DumpGenerator
    {
        public void RunDumpProcess()
        {
            string rapProcessMonitorName = "procdump.exe";

            // The tool's bitness is chosen to match the process it is told to watch.
            if (Environment.Is64BitProcess)
                rapProcessMonitorName = "procdump64.exe";

            Process procDump = new Process();
            string ProcessLine = Path.Combine(SViewUtility.AppDirectory, rapProcessMonitorName);//指定Procdump.exe 
            try
            {
                procDump.StartInfo.FileName = ProcessLine;
                // The tool gets the current process id and SViewUtility.DumpDirectory, so the dump
                // lands where the Exited handler later opens Explorer.
                procDump.StartInfo.Arguments = string.Format("-accepteula -mm -e {0} {1}", Process.GetCurrentProcess().Id.ToString(), SViewUtility.DumpDirectory);
                procDump.StartInfo.UseShellExecute = false;
                procDump.StartInfo.RedirectStandardInput = true;
                procDump.StartInfo.RedirectStandardOutput = true;
                procDump.StartInfo.CreateNoWindow = true;
                // Without EnableRaisingEvents the Exited event is never raised and the completion
                // message never appears.
                procDump.EnableRaisingEvents = true;
                procDump.Start();

                procDump.Exited += DumpProcess_Exited;
            }
            catch (Exception e)
            {
                // Start failed, so no process was started that could be ended here.
                MessageBox.Show(e.ToString() + string.Format("\n命令：{0}", ProcessLine));
            }
        }

        private void DumpProcess_Exited(object sender, EventArgs e)
        {
            Process p = sender as Process;
            string detials = "";

            // ReadToEnd works only because RunDumpProcess redirected standard output. A sender
            // that is not a Process leaves the details empty.
            if (p != null) detials = p.StandardOutput.ReadToEnd();
            Process.Start("explorer.exe", SViewUtility.DumpDirectory);
            MessageBox.Show(string.Format("dump完成。请将dump文件发送给开发人员。\n详细信息：{0}", detials));
        }
    }
}
