using ElviLio.Base;
using SyriNex;
using TeamWorkCLI;

namespace ElviLio.Frame.Meetings
{
    /// <summary>
    /// The view's recorder in a meeting (set as viewControl.MacroRecorder by MeetingUserManager.Init):
    /// while the meeting records, the camera, a cleared selection and moved models become macros that
    /// the other attendees replay. The TeamWork library has no macro for a (pre)selection, so those
    /// record nothing.
    /// </summary>
    public class SViewFrameMacroRecorder : MacroRecorder
    {
        private SViewFrame sViewFrame;

        public CTeamWorkCLIApi TeamWorkCliApi = null;

        public SViewFrameMacroRecorder(SViewFrame frame)
        {
            sViewFrame = frame;
        }

        /// <summary>
        /// Returns the macro manager only while a TeamWork API is attached and the meeting is
        /// recording. Null makes every Record method below a no-op, so nothing is queued outside a
        /// recording.
        /// </summary>
        private CLICMacrosManager RecordingManager()
        {
            if (TeamWorkCliApi == null || !sViewFrame.GetMeetingUserManager().IsRecord())
            {
                return null;
            }
            return TeamWorkCliApi.GetMacroManager();
        }

        public override void RecordCameraState(SViewControl view)
        {
            CLICMacrosManager manager = RecordingManager();
            if (manager == null)
            {
                return;
            }
            Vector3 position = new Vector3();
            Quaternion rotation = new Quaternion();
            Vector3 zoom = new Vector3();
            // The three objects are filled in by the view and read afterwards, so they must be
            // created before this call.
            view.GetCameraStates(position, rotation, zoom);
            CLICameraMacro macro = new CLICameraMacro(false);
            macro.SetTransValue(position.m_x, position.m_y, position.m_z);
            macro.SetRotValue(rotation.m_x, rotation.m_y, rotation.m_z, rotation.m_w);
            macro.SetScaleValue(zoom.m_x, zoom.m_y, zoom.m_z);
            manager.Record(macro);
        }

        public override void RecordSelectShape(SViewControl view, M3DCLI.SShape shape)
        {
        }

        public override void RecordPreSelectShape(SViewControl view, M3DCLI.SShape shape)
        {
        }

        public override void RecordClearSelect(SViewControl view)
        {
            CLICMacrosManager manager = RecordingManager();
            if (manager != null)
            {
                manager.Record(CLICShapeMacro.CreateClearSelector());
            }
        }

        public override void RecordSelectShapeTransform(SViewControl view, Selector selector)
        {
            CLICMacrosManager manager = RecordingManager();
            // A null or empty selection records nothing, not even an empty macro.
            if (manager == null || selector == null || selector.IsEmpty())
            {
                return;
            }
            // Each selected shape gets its own transform macro, keyed by its SVL path, so
            // attendees identify shapes by path rather than by selection.
            foreach (var shape in selector.GetShapes())
            {
                manager.Record(CLICShapeMacro.CreateSetShapeTransform(shape.GetSVLPath()));
            }
        }
    }
}
