/*
 * Switches the background to skybox mode and loads the panorama at Path.
 */
namespace ElviLio.Frame.Actions
{
    public class SetBackgroundSkyBoxAction : ActionsJson
    {
        /// <summary>
        /// Path:全景图路径
        /// </summary>
        public string Path { set; get; }

        public SetBackgroundSkyBoxAction(SViewFrame sviewFrame)
            : base(sviewFrame) { }

        #region ExecuteAction

        /// <summary>
        /// 执行动作
        /// </summary>
        public override bool ExecuteAction()
        {
            if (sviewFrame == null)
            {
                return false;
            }

            return SetBackgroundSkyBox();
        }
        private bool SetBackgroundSkyBox()
        {
            if (sviewFrame.viewControl == null)
                return false;

            bool isSuccess = true;

            //设置背景图片需把背景材质状态置为使用
            sviewFrame.viewControl.SetBackgroundUseSkybox(true);
            // Skybox mode is already on by this point, so a null Path throws at ToString after the
            // mode has changed.
            sviewFrame.viewControl.SetSkybox(Path.ToString());
            return isSuccess;
        }
        #endregion
    }
}
