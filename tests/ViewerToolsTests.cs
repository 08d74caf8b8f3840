using System;
using System.Collections.Generic;
using System.IO;
using M3DCLI;
using SyriNex;
using Xunit;

namespace ElviLio.Tests
{
    /// <summary>
    /// The viewer tools as far as Mono can load them: the measure and voice-note commands' engine
    /// steps (M3DCLI over the engine stand-in) and a model view's camera as the view writer and
    /// reader hand it on. The commands, the assembly tree, the section reader and writer, the view
    /// writer and reader, the panels and the animation player hold the view or the frame (WPF) and
    /// are followed through the code.
    /// </summary>
    public class ViewerToolsTests
    {
        [Fact]
        public void DistanceCommandMeasuresBetweenTwoPickedPointsAndAVoiceNoteKeepsItsRecording()
        {
            Viewer viewer = ViewerTests.OpenedViewer(out string path);
            // As MeasureDistanceCommand picks: a point on the surface under the view's centre
            // (1, 2, 0), then the mesh corner (feature point) nearest to 0.1, 0.2.
            SMeasureDistance distance = new SMeasureDistance();
            distance.SetView(viewer);
            distance.SetMeasureType(SMeasure.MEASURE_TYPE_PNT_PNT_DISTANCE);
            distance.SetFirstShape(viewer.SelectTempShape(50, 50, -1, 0));
            distance.SetSecondShape(viewer.SelectTempShape(31.4f, 87.2f, -2, 0));
            distance.SetFristAnChorShape((uint)SMeasure.MEASURE_FRIST_SHAPE_PNT);
            distance.SetSecondAnChorShape((uint)SMeasure.MEASURE_SECOND_SHAPE_PNT);
            Assert.True(distance.CreateTempMeasure());
            Assert.Equal("2.24", distance.GetMeasureValue());
            Assert.Contains("<Text>2.24</Text>", distance.GetMeasureDistanceXmlValue());

            // The voice note holds the recording the play window reads back.
            SVoiceNote note = new SVoiceNote();
            note.SetView(viewer);
            Assert.True(note.CreateMeasure());
            note.SetVoiceDataString("UklGRiQAAABXQVZF");
            Assert.Equal("UklGRiQAAABXQVZF", note.GetVoiceDataString());
        }

        [Fact]
        public void AViewWrittenAndReadBackKeepsItsCamera()
        {
            Viewer viewer = ViewerTests.OpenedViewer(out string path);
            SModelView saved = new SModelView((int)SModelViewType.UserView, "front");
            Assert.True(viewer.UpdateViewByCurrentScene(saved));
            Vector3 position = new Vector3(), zoom = new Vector3();
            Quaternion rotation = new Quaternion();
            viewer.GetCameraState(position, rotation, zoom);

            // SModelViewWriter writes GetCamera's settings; SModelViewReader gives them to a new view.
            Dictionary<string, string> camera = saved.GetCamera();
            Assert.Contains("position", camera.Keys);
            SModelView read = new SModelView((int)SModelViewType.UserView, "front");
            read.SetCamera(camera);
            viewer.GetTopModel().InsertModelView(-1, read);

            viewer.SetCameraState(new Vector3(7, 8, 9), new Quaternion(), new Vector3(2, 2, 2), false);
            viewer.ShowModelView(read.GetID(), false);
            Vector3 shown = new Vector3(), shownZoom = new Vector3();
            viewer.GetCameraState(shown, new Quaternion(), shownZoom);
            Assert.Equal(position.m_z, shown.m_z, 3);
            Assert.Equal(zoom.m_x, shownZoom.m_x, 3);
        }
    }
}
