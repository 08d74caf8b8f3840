/*
 * Managed wrapper for the native file macro. The constructor allocates a 376-byte native block and
 * initializes it through CloneFileMacro, cleaning up if that fails. CreateClose replaces that
 * block with the native macro from CreateFileMacro. CreateOpen builds on CreateClose, adding the
 * operation Open and the FileName and MD5 values that GetFileName and GetFileMD5 read back.
 */
namespace TeamWorkCLI
{
    public class CLIFileMacro : CLICMacro
    {
        public unsafe CLIFileMacro()
        {
            bool bConstructed = false;
            try
            {
                // A null allocation leaves the wrapper without a native macro; if CloneFileMacro
                // throws, the block is deleted and the base disposed.
                TeamWork.CFileMacro* pMacro = (TeamWork.CFileMacro*)Module1.AllocateMemory(376ul);
                bool bCreated = false;
                TeamWork.CFileMacro* pCreated;
                try
                {
                    if (pMacro != null)
                    {
                        pCreated = Module1.CloneFileMacro(pMacro);
                    }
                    else
                    {
                        pCreated = null;
                    }
                    bCreated = true;
                }
                finally
                {

                    if (!bCreated)
                    {
                        Module1.delete(pMacro);
                    }
                }
                m_pMacro = (TeamWork.CMacro*)pCreated;
                bConstructed = true;
            }
            finally
            {
                if (!bConstructed)
                {
                    base.Dispose(true);
                }
            }
        }

        public CLIFileMacro Create()
        {
            return new CLIFileMacro();
        }

        // 创建关闭文件的宏
        public static unsafe CLIFileMacro CreateClose()
        {
            CLIFileMacro pMacro = new CLIFileMacro();
            if (pMacro != null)
            {
                pMacro.SetMacro((TeamWork.CMacro*)Module1.CreateFileMacro());
            }
            return pMacro;
        }

        // 创建打开文件的宏：文件名和文件的MD5码，与会者据此找到同一个模型
        public static CLIFileMacro CreateOpen(string strFileName, string strMD5)
        {
            // Starts from the close macro, so an open macro carries the native macro from
            // CreateFileMacro and differs only in its operation name and values.
            CLIFileMacro pMacro = CreateClose();
            pMacro.SetOperation("Open");
            pMacro.SetValue("FileName", strFileName);
            pMacro.SetValue("MD5", strMD5);
            return pMacro;
        }

        public string GetFileName()
        {
            // Reads the value stored under the same key that CreateOpen writes; GetFileMD5 does
            // the same for MD5.
            return GetValue("FileName");
        }

        public string GetFileMD5()
        {
            return GetValue("MD5");
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool bDisposing)
        {
            // Forwards the flag to the base Dispose in both branches; nothing file-specific is
            // released here.
            if (bDisposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

    }
}
