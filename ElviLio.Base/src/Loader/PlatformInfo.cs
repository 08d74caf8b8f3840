using System;
using System.Collections.Generic;

namespace ElviLio.Base.Loader
{
    /// <summary>
    /// What one remote load asks for: a file (and the assembly in it to show) of a project on the
    /// model server, or a model at its own URL (urlPath, with parameters sent by GET or POST).
    /// </summary>
    public class PlatformInfo
    {
        public string projectCode { get; set; }
        public string fileName { get; set; }
        public string assebmlyName { get; set; }
        public Dictionary<String, String> dicString { get; set; }
        public string urlPath { get; set; }
        public string parameters { get; set; }
        public bool bGet { get; set; }
    }
}
