/*
 * Holds a back-reference to the SWearingManual that creates it. SWearingManual.Init registers it
 * once on the viewer's Selector. Each selection callback override here has an empty body, so
 * adding, removing, pre-selecting or clearing shapes runs no code in this class.
 */
using ElviLio.Base;
using M3DCLI;

namespace ElviLio.Frame.HotSpot
{
    /// <summary>
    /// 热点选择监听器
    /// </summary>
    public class HotSpotSelectListener : Selector.Listener
    {
        //维护手册
        private SWearingManual wearingManual;

        /// <summary>
        /// Set by SWearingManual.Init right after construction, before the listener is added to the
        /// Selector.
        /// </summary>
        public SWearingManual WearingManual
        {
            get { return wearingManual; }
            set { wearingManual = value; }
        }

        public HotSpotSelectListener()
        {
        }

        public override void OnAddShape(Selector selector, SShape shapes)
        {
        }

        public override void OnAddShapes(Selector selector, SShape[] shapes)
        {
        }

        public override void OnAddPreSelectShape(Selector selector, SShape shapes)
        {
        }

        public override void OnRemovePreSelectShape(Selector selector, SShape shapes)
        {
        }

        public override void OnRemoveShape(Selector selector, SShape shape)
        {
        }

        public override void OnClear(Selector selector)
        {
        }
    }
}
