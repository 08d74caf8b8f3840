// Stand-in for the Sysinternals dump tool (procdump64.exe), which DumpGenerator starts against the
// viewer with "-accepteula -mm -e <process id> <dump folder>" so that a dump is written when the
// viewer dies of an unhandled exception. The tool can't be had here: this one watches the given
// process until it ends and writes no dump (seeing the exception takes a debugger), and says so.
using System;
using System.Diagnostics;
using System.Linq;

namespace ProcDump
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int id = 0;
            if (!args.Any(a => int.TryParse(a, out id)))
            {
                Console.WriteLine("usage: procdump64 [-accepteula] [-mm] [-e] <process id> <dump folder>");
                return 1;
            }
            try
            {
                Process.GetProcessById(id).WaitForExit();
            }
            catch (ArgumentException)
            {
                Console.WriteLine("No process has the id " + id + ".");
                return 1;
            }
            Console.WriteLine("Process " + id + " ended; this stand-in writes no dump.");
            return 0;
        }
    }
}
