/*
 * Places a new hot spot in add mode. Each touch is first offered to the base class's edit-and-drag
 * handling. Only when that handling neither takes the event nor rejects it as a non-click is the
 * prepared image set up at the picked 3D point and added to the temporary shapes.
 */
using System;
using M3DCLI;
using SyriNex;

namespace ElviLio.Base.HotSpot
{
    public class HotSpotCreateCommand: SHotSpotCommand
    {
        public HotSpotCreateCommand(SViewControl sviewControl) : base(sviewControl)
        {
            this.SetCommandType(HotSpotCommandType.NOTE_ADD);
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool result = false;
            if (CurHotSpot == null)
            {
                return result;
            }

            // Status 1 means editing or dragging took the event, so it is reported handled; 2
            // covers every event that is not a single click, such as a touch-down, so nothing is
            // placed.
            int status = this.ProcessEditAndDrag(sender, e);

            if (status == 1)
            {
                return true;
            }
            else if (status == 2)
            {
                return false;
            }
         
            HotSpotStep(e);

            return result;
        }


        //创建新的关注点
        private void HotSpotStep(SMotionEvent e)
        {

            // Picks the scene point under the touch; the image is anchored there at a 1 by 1 size.
            Vector3 pickPostion = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true);

            //创建关注点
            string imagePath = AppDomain.CurrentDomain.BaseDirectory + "data\\pic\\hotspot.png";
            CurHotSpot.SetImagePath(imagePath);
            CurHotSpot.SetImageSize(pickPostion, new Vector2(1.0f, 1.0f));
            //每个Shape必须要有名字和ID
            string hotspotName = "hotspot" + CurHotSpot.GetID();
            // For example, an image with ID 12 is named "hotspot12".
            CurHotSpot.SetName(hotspotName);
            // Added to the temporary shapes, which is where the SelectTempShape calls in
            // ProcessEditAndDrag later find it for selecting and dragging.
            sviewControl.ModelManager.AddToTemp(CurHotSpot);

            // Scale and rotation stay fixed, and the image is drawn over the model.
            CurHotSpot.SetAllowScall(false);
            CurHotSpot.SetAllowRotate(false);
            CurHotSpot.SetInTopShow(true);            
        }

        //操作提示
        public enum OperateTipType
        {
            FIRST_STEP = 1,
            SECOND_STEP = 2,
            COMPLETER_STEP = 3
        }
    }
}
