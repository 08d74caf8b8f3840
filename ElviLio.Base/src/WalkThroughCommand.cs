/*
 * Handles clicks on the view while a walk-through type is set. A single click picks a point, and
 * the engine's walk-through handler starts the surround or fixed-point rotation about it. The type
 * and the SWalkThrough receiver are set from outside before clicks arrive. While the type is
 * WALKING_NONE, every touch passes through unhandled. The speed is the manager's bird's-eye speed,
 * read fresh on each click, so a changed speed applies to the next pick.
 */
using ElviLio.Base.MeasureCommand;
using M3DCLI;

namespace ElviLio.Base
{
    /// <summary>
    /// Walk-through around a picked point: after Execute, a click on the model picks the point,
    /// and the view starts the surround (bird's-eye) or fixed-point rotation about it at the
    /// walk-through manager's bird's-eye speed.
    /// </summary>
    public class WalkThroughCommand : SMeasureCommand
    {
        public const int WALKING_NONE = 0;
        public const int WALKING_SURROUND = 1;
        public const int WALKING_FIXEDPOINT = 2;

        private int _walkthroughType = WALKING_NONE;
        private SWalkThrough _walkThrough;

        public WalkThroughCommand(SViewControl sviewControl) : base(sviewControl)
        {
        }

        public int GetWalkthroughType()
        {
            return _walkthroughType;
        }

        public void SetWalkthroughType(int walkthroughType)
        {
            _walkthroughType = walkthroughType;
        }

        public void SetWalkThrough(SWalkThrough walkThrough)
        {
            _walkThrough = walkThrough;
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // Returning false leaves the event to other handlers, both for double clicks and drags
            // and when no type is set.
            if (_walkthroughType == WALKING_NONE || !IsSingleClick(e))
            {
                return false;
            }
            uint pointId = SelectedPnt(e.X, e.Y, IsUseFeaturePnt());
            // An id of 0 means no point was hit, so the click is not consumed and no rotation
            // starts.
            if (pointId == 0)
            {
                return false;
            }
            _walkThrough?.SetWalkThroughShape(pointId);
            float speed = sviewControl.GetWalkThroughManager().GetBrideyeSpeed();
            if (_walkthroughType == WALKING_SURROUND)
            {
                SWalkthroughHandler.SetBirdEye(sviewControl.GetNViewer(), true, (int)pointId, speed);
            }
            else
            {
                // Any type other than WALKING_SURROUND ends up here, so a value outside the three
                // constants starts a fixed-point rotation.
                SWalkthroughHandler.SetFixedPointRotate(sviewControl.GetNViewer(), true, (int)pointId, speed);
            }
            sviewControl.Refresh();
            return true;
        }
    }
}
