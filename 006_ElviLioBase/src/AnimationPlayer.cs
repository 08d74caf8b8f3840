using System.IO;
using M3DCLI;

namespace ElviLio.Base
{
    /// <summary>
    /// Plays the animation control file of the open model through the engine's animation control.
    /// </summary>
    public class AnimationPlayer
    {
        private SViewControl _sviewControl;
        private SAnimationControl _animationControl;

        public AnimationPlayer(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
        }

        /// <summary>
        /// Takes the control file for the next play; a file that does not exist, or a view without
        /// a native viewer, opens nothing and returns false.
        /// </summary>
        public bool OpenFile(string filePath)
        {
            CloseFile();
            if (_sviewControl.GetNViewer() == null || !File.Exists(filePath))
            {
                return false;
            }
            _animationControl = new SAnimationControl(_sviewControl.GetNViewer());
            _animationControl.SetControlFilePath(filePath);
            return true;
        }

        public bool IsPlaying()
        {
            return _animationControl != null && _animationControl.IsPlaying();
        }

        //停止播放，回到开头
        public void StopPlayer()
        {
            _animationControl?.Reset();
        }

        /// <summary>
        /// Stops the animation and releases the control file; a later play needs OpenFile again.
        /// </summary>
        public void CloseFile()
        {
            if (_animationControl != null)
            {
                _animationControl.Reset();
                _animationControl.Dispose();
                _animationControl = null;
            }
        }
    }
}
