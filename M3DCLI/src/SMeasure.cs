/*
 * Base class for measurements and notes shown in a viewer. It keeps the native measure and note
 * pointers, the anchor position, a type code from the MEASURE_TYPE_ constants, and GUID, author
 * and creation-date strings. Most virtual members are empty defaults that subclasses override.
 * CreateMeasure asks the engine for a measure of m_measureType in the viewer's view, so
 * SetMeasureType and the viewer must be in place first; the other native calls test the measure
 * pointer and fall back to a default when it is null.
 */
using System;
using System.Collections;
using SyriNex;

namespace M3DCLI
{
    public partial class SMeasure : SViewShape, SShape, IDisposable
    {
        /// <summary>
        /// Measure type codes fall into ranges: 1 to 10 distances, 40 annotation, 50 to 52 angles,
        /// 60 and 61 diameter and radius, 100 to 105 single-shape values, 130 scene box, 150 to 154
        /// notes, 200 error. They are static fields, not const, so they can be reassigned and
        /// cannot serve as switch case labels.
        /// </summary>
        public static int MEASURE_TYPE_BASE = 0;
        public static int MEASURE_TYPE_ERROR = 200;
        public static int MEASURE_TYPE_PNT_PNT_DISTANCE = 1;
        public static int MEASURE_TYPE_PNT_LINE_DISTANCE = 2;
        public static int MEASURE_TYPE_PNT_FACE_DISTANCE = 3;
        public static int MEASURE_TYPE_LINE_LINE_DISTANCE = 4;
        public static int MEASURE_TYPE_LINE_FACE_DISTANCE = 5;
        public static int MEASURE_TYPE_FACE_FACE_DISTANCE = 6;
        public static int MEASURE_TYPE_POINT_MULTIPOINT_DISTANCE = 7;
        public static int MEASURE_TYPE_SUM_DISTANCE = 8;
        public static int MEASURE_TYPE_SHAFT_SHAFT_DISTANCE = 9;
        public static int MEASURE_TYPE_CENTER_CENTER_DISTANCE = 10;
        public static int MEASURE_TYPE_ANNOTATION = 40;
        public static int MEASURE_TYPE_LINE_LINE_ANGLE = 50;
        public static int MEASURE_TYPE_FACE_FACE_ANGLE = 51;
        public static int MEASURE_TYPE_LINE_FACE_ANGLE = 52;
        public static int MEASURE_TYPE_DIAMETRE = 60;
        public static int MEASURE_TYPE_RADIUS = 61;
        public static int MEASURE_TYPE_PNT_COORD = 100;
        public static int MEASURE_TYPE_LENGTH = 101;
        public static int MEASURE_TYPE_ARC = 102;
        public static int MEASURE_TYPE_CIRCLE = 103;
        public static int MEASURE_TYPE_HOLE = 104;
        public static int MEASURE_TYPE_MODEL = 105;
        public static int MEASURE_TYPE_SCENEBOX = 130;
        public static int MEASURE_TEXT_NOTE = 150;
        public static int MEASURE_CT_TEXT_NOTE = 152;
        public static int MEASURE_VOICE_NOTE = 151;
        public static int MEASURE_SEQUENCE_NUMBER_NOTE = 153;
        public static int MEASURE_THREED_GESTURE_NOTE = 154;
        /// <summary>
        /// These shape-role codes reuse the numbers of the measure types above (1 is both
        /// MEASURE_FRIST_SHAPE_PNT and MEASURE_TYPE_PNT_PNT_DISTANCE), so the two sets must not be
        /// mixed.
        /// </summary>
        public static int MEASURE_FRIST_SHAPE_PNT = 1;
        public static int MEASURE_FRIST_SHAPE_LINE = 2;
        public static int MEASURE_FRIST_SHAPE_FACE = 3;
        public static int MEASURE_SECOND_SHAPE_PNT = 4;
        public static int MEASURE_SECOND_SHAPE_LINE = 5;
        public static int MEASURE_SECOND_SHAPE_FACE = 6;
        public static int MEASURE_SHAPE_PNT = 7;
        public static int MEASURE_SHAPE_LINE = 8;
        public static int MEASURE_SHAPE_FACE = 9;
        public static int MEASURE_SHAPE_ARC = 10;
        public static int MEASURE_SHAPE_HOLE = 11;
        public static int MEASURE_SHAPE_MODEL = 12;
        public static int WALKTHROUGH_TIPS = 32;
        public static int PUTBOX_TIPS = 33;
        public static int MEASURE_TIPS_CANCLE = 500;
        public static int MEASURE_SHOW_RESULT = 501;

        /// <summary>
        /// Protected so subclasses set it directly: CreateMeasure and the subclasses'
        /// CreateTempMeasure assign it, and their Delete may clear it.
        /// </summary>
        protected unsafe M3D.Measure* m_nativeMeasure;
        protected unsafe M3D.Note* m_nativeNote;
        private float m_anchorX;
        private float m_anchorY;
        private int m_measureType;
        private string m_guid;
        private string m_dateString;
        private string m_author;

        private void ReleaseResources()
        {
        }

        public float GetAnchorX()
        {
            return this.m_anchorX;
        }
        public void SetAnchorX(float anchorX)
        {
            this.m_anchorX = anchorX;
        }

        public float GetAnchorY()
        {
            return this.m_anchorY;
        }
        public void SetAnchorY(float anchorY)
        {
            this.m_anchorY = anchorY;
        }
        public int GetMeasureType()
        {
            return this.m_measureType;
        }
        public void SetMeasureType(int measureType)
        {
            this.m_measureType = measureType;
        }
        public virtual string GetName()
        {
            return "";
        }
        public virtual void SetName(string name)
        {

        }
        public virtual string GetPropertyByKey(string key)
        {
            return null;
        }
        /// <summary>
        /// The default is null, so callers must handle a measure with no colour.
        /// </summary>
        public virtual Color GetColor()
        {
            return null;
        }
        public virtual void SetColor(Color color)
        {
        }
        public virtual void SetAlpha(float alpha)
        {
        }

        public virtual void ResetAlpha()
        {
        }

        public virtual void RestoreColor()
        {
        }

        public virtual void RestoreAlpha()
        {
        }

        public virtual void Restore()
        {
        }

        /// <summary>
        /// The base reports success; the measure subclasses in this code override it to return
        /// false.
        /// </summary>
        public virtual bool Clear()
        {
            return true;
        }
        public virtual string GetSVLPath()
        {
            return null;
        }

        public virtual ArrayList GetChildren()
        {
            return null;
        }

        public unsafe void SetNativeMeasureObj(M3D.Measure* measure)
        {
            this.m_nativeMeasure = measure;
        }
        public unsafe void SetNativeNoteObj(M3D.Note* note)
        {
            this.m_nativeNote = note;
        }
        public string GetCreateDate()
        {
            return this.m_dateString;
        }
        public void SetGUID(string guid)
        {
            this.m_guid = guid;
        }
        public string GetGUID()
        {
            return this.m_guid;
        }
        public void SetAuthor(string author)
        {
            this.m_author = author;
        }
        public string GetAuthor()
        {
            return this.m_author;
        }
        /// <summary>
        /// Stamps the creation date; an override that skips base.Create, as SMeasureDiametre's
        /// does, leaves the date unset.
        /// </summary>
        public virtual bool Create()
        {
            this.SetCreateDate();
            return true;
        }
        public virtual bool Delete()
        {
            return true;
        }
        /// <summary>
        /// Does nothing when no viewer is attached.
        /// </summary>
        public virtual void UpdateImagePos(float x, float y)
        {
            if (this.m_viewer != null)
            {
                this.m_viewer.UpdateMeasureImagePos(this, x, y);
            }
        }
        public unsafe M3D.Measure* GetMeasureObj()
        {
            return this.m_nativeMeasure;
        }
        /// <summary>
        /// Wraps the raw pointer in an IntPtr boxed as ValueType; with no native measure the result
        /// is IntPtr.Zero.
        /// </summary>
        public unsafe ValueType GetMeasurePtr()
        {
            IntPtr ptr = new IntPtr(this.m_nativeMeasure);
            return ptr;
        }

        public unsafe M3D.Note* GetNoteObj()
        {
            return this.m_nativeNote;
        }

        /// <summary>
        /// -1 is the default for a measure with no SVL id.
        /// </summary>
        public virtual int GetSVLId()
        {
            return -1;
        }

        /// <summary>
        /// m_viewer is dereferenced with no null check, so it must be set before this call. On
        /// failure the previous m_nativeMeasure stays in place and false is returned.
        /// </summary>
        public virtual unsafe bool CreateMeasure()
        {
            M3D.Measure* pcreateApi = null;
            bool bSucceed = false;

            pcreateApi = NativeMethods.measure_create(this.m_measureType, NativeMethods.viewer_getview(this.m_viewer.GetView()));
            if (pcreateApi != null)
            {
                this.m_nativeMeasure = pcreateApi;
                bSucceed = true;
            }
            return bSucceed;
        }


        /// <summary>
        /// 0 stands for no native measure here, whereas SPath.GetCreateID uses UInt64.MaxValue for
        /// the same case.
        /// </summary>
        public unsafe ulong GetCreateID()
        {
            if (this.m_nativeMeasure != null)
            {
                return NativeMethods.measure_getcreateid(this.m_nativeMeasure);
            }

            return 0;
        }
        public unsafe void SetCreateID(ulong createID)
        {
            if (this.m_nativeMeasure != null)
            {
                NativeMethods.measure_setcreateid(this.m_nativeMeasure, createID);
            }
        }
        /// <summary>
        /// The clip flag goes to the measure object viewed as a Note, through m_nativeMeasure
        /// rather than m_nativeNote, so nothing happens until a measure pointer exists.
        /// </summary>
        public unsafe void SetNeedClip(bool val)
        {
            if (this.m_nativeMeasure != null)
            {
                NativeMethods.note_needClip((M3D.Note*)this.m_nativeMeasure, val);
            }
        }
        /// <summary>
        /// Returns false when there is no native measure.
        /// </summary>
        public unsafe bool GetNeedClip()
        {
            if (this.m_nativeMeasure != null)
            {
                return NativeMethods.note_isNeedClip((M3D.Note*)this.m_nativeMeasure);
            }
            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
