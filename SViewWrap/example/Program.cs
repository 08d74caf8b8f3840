// The ActiveX host's part, done by hand: it creates the form that hosts the frame and the wrapper,
// hands the wrapper the form and a document, opens a model by path through Open, selects and
// focuses a part once the model has loaded, then, given a remote model server, asks it for the
// file of that name through OpenRemote, and prints the events the document received.
// Usage: SViewWrapExample <model file> [part name [remote model server]]; the part name defaults
// to the file's name.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElviLio.Frame;

static class Program
{
    [STAThread]
    static unsafe int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: SViewWrapExample <model file> [part name [remote model server]]");
            return 1;
        }
        string partName = args.Length > 1 ? args[1] : Path.GetFileNameWithoutExtension(args[0]);

        OcxForm form = new OcxForm();
        SViewWrap wrap = new SViewWrap();
        CSViewForWindowsDoc* doc = CSViewForWindowsDoc.Create();
        wrap.SetMainFrame(form);
        wrap.SetDocument(doc);

        // The host opens the model once the viewer has loaded, and learns of the load's end from
        // its document's events.
        bool opened = false;
        Timer timer = new Timer();
        timer.Interval = 200;
        timer.Tick += (s, e) =>
        {
            if (!opened)
            {
                if (!form.SViewFrameControl.GetViewControl().IsLoaded)
                    return;
                opened = true;
                wrap.Open(0, ATL.CStringW.Create(Path.GetFullPath(args[0])));
                return;
            }
            if (!DocumentEvents.Received(doc).Any(ev => ev.StartsWith("FileLoadEnd(")))
                return;
            timer.Stop();
            string svlPath = wrap.GetModelPathByName(partName);
            Console.WriteLine("part " + partName + ": " + svlPath);
            wrap.SelectModels(0, svlPath);
            wrap.FocusModel(0, svlPath);
            Console.WriteLine("selected: " + wrap.GetSelectedModels(0));
            if (args.Length > 2)
            {
                wrap.SetServerAddress(args[2]);
                wrap.OpenRemote("{\"SViewCommand\":{\"Action\":{\"Operator\":\"Add\",\"Files\":[{\"File\":{\"Name\":\""
                    + Path.GetFileName(args[0]) + "\",\"Assemblys\":[{\"Assembly\":{\"Name\":\"*\"}}]}}]},\"Other\":{}}}");
            }
        };
        timer.Start();
        Application.Run(form);

        Console.WriteLine("events the document received:");
        foreach (string ev in DocumentEvents.Received(doc))
            Console.WriteLine("  " + ev);
        wrap.Dispose();
        return 0;
    }
}
