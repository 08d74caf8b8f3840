using M3DCLI;
using System.Collections.Generic;

namespace ElviLio.Base.Extern
{
    /// <summary>
    /// 批注写对象: the JSON text of chosen notes, as the .note entry holds them.
    /// </summary>
    public class SNoteWriter
    {
        private SNoteManager _noteManager;
        private string svlxFileName;

        public SNoteWriter(SNoteManager noteManager, string fileName)
        {
            _noteManager = noteManager;
            svlxFileName = fileName;
        }

        public string GetNotesJSONString(List<SAnnotation> annotations)
        {
            return SAnnotationWriter.GetNotesText(annotations);
        }
    }
}
