using System;
using M3DCLI;

namespace ElviLio.Base.AnimationPath
{
    /// <summary>
    /// The animation paths of the scene, kept in the engine's path group.
    /// </summary>
    public class PathManager
    {
        private SViewControl _sviewControl;
        private SPathManager _pathManager;

        public PathManager(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        /// <summary>
        /// The engine's path manager is taken once a native viewer exists; before that, null.
        /// </summary>
        private SPathManager GetSPathManager()
        {
            if (_pathManager == null && _sviewControl.GetNViewer() != null)
            {
                _pathManager = new SPathManager(_sviewControl.GetNViewer());
            }
            return _pathManager;
        }

        public void AddPath(SPath path)
        {
            GetSPathManager()?.AddPath(path);
        }

        public int GetPathCount()
        {
            SPathManager manager = GetSPathManager();
            return manager == null ? 0 : manager.GetPathCount();
        }

        public SPath GetPath(int index)
        {
            return GetSPathManager()?.FindPathByIdx(index);
        }

        public SPath GetPathByID(int id)
        {
            return GetSPathManager()?.FindPath((UInt64)id);
        }

        public void Clear()
        {
            GetSPathManager()?.Clear();
        }
    }
}
