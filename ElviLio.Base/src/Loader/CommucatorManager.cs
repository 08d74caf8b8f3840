using System.Collections.Generic;
using M3DCLI;

namespace ElviLio.Base.Loader
{
    /// <summary>
    /// Keeps the remote-model communicators of the view control, one per requested file and
    /// assembly, and passes on their progress and their end.
    /// </summary>
    public class CommucatorManager
    {
        private SViewControl _sviewControl;

        public CommucatorManager(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        public SViewControl SViewControl
        {
            get { return _sviewControl; }
        }

        /// <summary>
        /// The communicators by project, file and assembly.
        /// </summary>
        public Dictionary<string, Commucator> commucators = new Dictionary<string, Commucator>();

        public Commucator.CommucatorProcessingHandler CommucateorProcessingHandler;

        /// <summary>
        /// Raised once for each communicator, when its load has ended.
        /// </summary>
        public event Commucator.CommucatorCloseHandler OnceCommucateCloseEvent;

        private static string Key(PlatformInfo platformInfo)
        {
            return platformInfo.projectCode + "/" + platformInfo.fileName + "/" + platformInfo.assebmlyName + "/" + platformInfo.urlPath;
        }

        /// <summary>
        /// Starts a load for each entry not loaded yet; false when there was nothing to start.
        /// </summary>
        public bool ExecuteCommucators(List<PlatformInfo> platformInfos)
        {
            bool started = false;
            foreach (PlatformInfo platformInfo in platformInfos)
            {
                string key = Key(platformInfo);
                if (commucators.ContainsKey(key) && platformInfo.urlPath == null)
                    continue;
                Commucator commucator = new Commucator(this, platformInfo);
                commucator.ProcessingEvent += (sender, state) => CommucateorProcessingHandler?.Invoke(sender, state);
                commucator.CloseEvent += (sender, state) => OnceCommucateCloseEvent?.Invoke(sender, state);
                commucators[key] = commucator;
                commucator.Execute();
                started = true;
            }
            return started;
        }

        /// <summary>
        /// Forgets the loads of the entries; the file is closed when the shown model is one of
        /// theirs. False when none was loaded.
        /// </summary>
        public bool UnExecuteCommucators(List<PlatformInfo> platformInfos)
        {
            bool removed = false;
            foreach (PlatformInfo platformInfo in platformInfos)
            {
                Commucator commucator;
                if (!commucators.TryGetValue(Key(platformInfo), out commucator))
                    continue;
                commucators.Remove(Key(platformInfo));
                SModel topModel = _sviewControl.GetTopModel();
                if (commucator.FunctionCodeModel != null && topModel != null && topModel.GetID() == commucator.FunctionCodeModel.GetID())
                    _sviewControl.CloseFile();
                removed = true;
            }
            return removed;
        }

        /// <summary>
        /// Called when the file closes: the loaded models are gone with it.
        /// </summary>
        public void CloseAllCommucator()
        {
            commucators.Clear();
        }
    }
}
