/*
 * These are parameter holders for annotation, model view, measure, clip and explode actions. Each
 * has a parameterless constructor that gives every property a default. Coordinates and colors are
 * float lists whose default lengths show their expected shapes. The public setters still accept a
 * list of any length, or null, and nothing here reads or checks the values.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ElviLio.Frame.Actions
{
    public class ActionAnnotation
    {
        public int Type { get; set; }

        public string Text { get; set; }

        public bool LeaderLine { get; set; }

        public bool Envelope { get; set; }

        public bool Stub { get; set; }

        public bool Fixed { get; set; }

        public List<float> FrameColor { get; set; }

        public List<float> FillColor { get; set; }

        public List<float> AnnotationPos { get; set; }

        public List<float> CenterPos { get; set; }

        public List<float> BroadPos { get; set; }

        /// <summary>
        /// Defaults are type 0, empty text and all four flags on. Frame color is 0,0,0,1 and fill
        /// color is 1,1,1,1. AnnotationPos and CenterPos are three zeros, and BroadPos is two
        /// zeros.
        /// </summary>
        public ActionAnnotation()
        {
            Type = 0;
            Text = "";
            LeaderLine = true;
            Envelope = true;
            Stub = true;
            Fixed = true;
            FrameColor = new List<float>();
            FrameColor.Add(0.0f);
            FrameColor.Add(0.0f);
            FrameColor.Add(0.0f);
            FrameColor.Add(1.0f);
            FillColor = new List<float>();
            FillColor.Add(1.0f);
            FillColor.Add(1.0f);
            FillColor.Add(1.0f);
            FillColor.Add(1.0f);
            AnnotationPos = new List<float>();
            AnnotationPos.Add(0.0f);
            AnnotationPos.Add(0.0f);
            AnnotationPos.Add(0.0f);
            CenterPos = new List<float>();
            CenterPos.Add(0.0f);
            CenterPos.Add(0.0f);
            CenterPos.Add(0.0f);
            BroadPos = new List<float>();
            BroadPos.Add(0.0f);
            BroadPos.Add(0.0f);
        }

    }

    public class ActionModelView
    {
        public int Status { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Name starts empty rather than null, so a fresh view can be read without a null check.
        /// </summary>
        public ActionModelView()
        {
            Status = 0;
            Name = "";
        }

    }

    public class ActionMeasure
    {
        public int Type { get; set; }

        public List<float> StartPoint { get; set; }

        public List<float> EndPoint { get; set; }

        public List<float> ScreenPos { get; set; }

        /// <summary>
        /// Type defaults to 1, unlike the 0 used by the other holders; StartPoint, EndPoint and
        /// ScreenPos each start as two zeros.
        /// </summary>
        public ActionMeasure()
        {
            Type = 1;
            StartPoint = new List<float>();
            StartPoint.Add(0.0f);
            StartPoint.Add(0.0f);
            EndPoint = new List<float>();
            EndPoint.Add(0.0f);
            EndPoint.Add(0.0f);
            ScreenPos = new List<float>();
            ScreenPos.Add(0.0f);
            ScreenPos.Add(0.0f);
        }
    }

    public class ActionClip
    {
        public string Direction { get; set; }

        public float Position { get; set; }

        public bool ShowClipPlane { get; set; }

        public bool ShowCutPlane { get; set; }

        /// <summary>
        /// Direction is held as a string defaulting to "1"; Position starts at 50.0 and only the
        /// cut plane is shown by default.
        /// </summary>
        public ActionClip()
        {
            Direction = "1";
            Position = 50.0f;
            ShowClipPlane = false;
            ShowCutPlane = true;
        }
    }

    public class ActionExplode
    {
        public int Type { get; set; }

        public int Position { get; set; }

        public bool IsUseAnimation { get; set; }

        /// <summary>
        /// Position here is an int, unlike the float in ActionClip; it starts at 50 with animation
        /// off.
        /// </summary>
        public ActionExplode()
        {
            Type = 0;
            Position = 50;
            IsUseAnimation = false;
        }
    }
}
