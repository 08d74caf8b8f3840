/*
 * SetBackgroundTypeAction maps a background type code onto two render parameters, CubeMapSrc and
 * UseBackImage. GetBackgroundTypeAction reads four background flags from the view control and sums
 * them as bits. Both return false for a missing frame or view control and true otherwise.
 */
using System;

namespace ElviLio.Frame.Actions
{
    public class SetBackgroundTypeAction : ActionsJson
    {
        /// <summary>
        /// backgroundType:背景类型
        /// Value:0表示纯色背景
        /// Value:1表示图片背景
        /// Value:2表示全景图背景
        /// Value:3表示模型背景
        /// Value:4表示水印背景
        /// </summary>
        public int Value { set; get; }
        public SetBackgroundTypeAction(SViewFrame sviewFrame)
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

            return SetBackgroundType();
        }

        //0表示纯色背景
        //1表示图片背景
        //2表示全景图背景
        //3表示模型背景
        //4表示水印背景
        private bool SetBackgroundType()
        {
            if (sviewFrame.viewControl == null)
                return false;

            bool isSuccess = true;
            // Code 0 turns off both the cube map and the back image. Code 1 turns the back image
            // on. Code 2 sets CubeMapSrc to 1 with the image off. Codes 3, 4 and any other value
            // take the default branch, which matches code 0.
            switch (Convert.ToInt32(Value))
            {
                case 0:
                    // CubeMapSrc is -1 in every branch except code 2.
                    sviewFrame.viewControl.GetParameters().CubeMapSrc=-1;
                    sviewFrame.viewControl.GetParameters().UseBackImage = false;
                    break;
                case 1:
                    sviewFrame.viewControl.GetParameters().CubeMapSrc = -1;
                    sviewFrame.viewControl.GetParameters().UseBackImage = true;
                    break;
                case 2:
                    sviewFrame.viewControl.GetParameters().UseBackImage = false;
                    sviewFrame.viewControl.GetParameters().CubeMapSrc = 1;
                    break;
                default:
                    sviewFrame.viewControl.GetParameters().UseBackImage = false;
                    sviewFrame.viewControl.GetParameters().CubeMapSrc = -1;
                    break;
            }
            return isSuccess;
        }
        #endregion
    }

    public class GetBackgroundTypeAction : ActionsJson
    {
        public GetBackgroundTypeAction(SViewFrame sviewFrame)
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

            return GetBackgroundType();
        }

        private bool GetBackgroundType()
        {
            if (sviewFrame.viewControl == null)
                return false;

            // Flags add as bits: color 1, image 2, skybox 4, watermark 16. Color plus watermark
            // gives 17, and the value 8 is never added here.
            short result = 0;
             if (sviewFrame.viewControl.GetBackgroundUseColor())
                result += 1;
            if (sviewFrame.viewControl.GetBackgroundUseImage())
                result += 2;
            if (sviewFrame.viewControl.GetBackgroundUseSkybox())
                result += 4;
            if (sviewFrame.viewControl.GetBackgroundUseWaterMark())
                result += 16;
            return true;
        }
        #endregion
    }
}
