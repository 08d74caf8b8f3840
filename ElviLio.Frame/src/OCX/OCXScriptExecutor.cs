using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Windows;
using ElviLio.SViewUser;

namespace ElviLio.Frame.OCX
{
    /// <summary>
    /// Loads OCXScript.dll from the application base directory once, then runs a script class from
    /// it, named in a JSON request.
    /// </summary>
    public class OCXScriptExecutor
    {
        private bool initFlag = false;
        private Assembly assembly = null;

        public OCXScriptExecutor()
        {

        }

        /// <summary>
        /// 加载动态链接库
        /// </summary>
        public void loadScriptDll() {
            if (!initFlag)
            {
                // The flag is set before loading, so a failed load is not retried. The exception
                // reaches the first caller, and later calls find a null assembly and return "".
                initFlag = true;
                try
                {
                    //这是将插件放到可执行文件下
                    assembly = Assembly.LoadFile(AppDomain.CurrentDomain.BaseDirectory + "/OCXScript.dll");
                }
                catch (System.Exception) {
                    throw;
                }
                finally
                {

                }
            }
        }

        /// <summary>
        /// 执行操作，主要触发动态链接库中的方法实现操作
        /// </summary>
        /// <param name="sViewFrame">程序框架</param>
        /// <param name="ocxScript">传入的类名及参数</param>
        /// <returns></returns>
        public string DoActions(SViewFrame sViewFrame, string ocxScript) {
            string state = "";
            //动态链接库检查
            loadScriptDll();
            if (assembly != null)
            {
                #region 基础版本操作
                // Expected JSON, e.g. {"Version":"1","Script":"Ns.MyScript","Parameter":"abc"}.
                // Script is a full type name inside the dll, and Version is never read.
                Root root = JSONHelper.ParseFromJson<Root>(ocxScript);
                string scriptStr = root.Script;
                string parameter = root.Parameter;

                //检测解析后的类名是否为空
                if (!string.IsNullOrEmpty(scriptStr))
                {
                    // An unknown type name makes GetType return null and gives "". A
                    // type that is not an IFrameOCXScript gives "". The type needs a public
                    // parameterless constructor.
                    Type type = assembly.GetType(scriptStr);//字符串 ocxScript 为类名
                    IFrameOCXScript ins = type == null ? null : Activator.CreateInstance(type) as IFrameOCXScript;
                    if (ins != null)
                    {
                        //参数赋值
                        ins.SetParameters(parameter);
                        //触发动态链接库中的方法进行执行
                        ins.Execute(sViewFrame);
                        // Parameters are set before Execute, and the state is read after it.
                        state = ins.GetExecuteState();
                    }
                }
                #endregion
            }
            return state;
        }
    }

    /// <summary>
    /// DataMember names must match the JSON keys exactly, including case.
    /// </summary>
    [DataContract]
    public class Root
    {
        /// <summary>
        /// Version
        /// </summary>
        [DataMember]
        public string Version { get; set; }
        /// <summary>
        /// Script
        /// </summary>
        [DataMember]
        public string Script { get; set; }
        /// <summary>
        /// Parameter
        /// </summary>
        [DataMember]
        public string Parameter { get; set; }
    }
}
