/*
 * Wraps a native annotation from M3DLIB.dll for managed callers. SetNativeNoteObj sets two
 * pointers, m_annotationObj and m_nativeNote, and native calls go through them, while plain fields
 * hold the text, author, GUID, anchor coordinates and anchor shape IDs. The leader-line, envelope,
 * stub and fixed flags are mirrored: each getter refreshes its field from native code when
 * m_annotationObj is set and otherwise returns the cached value, and each setter writes to native
 * code when it can and always updates the cache. Other native calls are skipped when their pointer
 * is null, so GetCreateID then gives 0 and GetNeedClip gives false. Calls that need a view id,
 * such as SetGap, Delete, Clear and CreatePoint, take it from m_viewer.GetView() once they reach
 * native code.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using SyriNex;


namespace M3DCLI
{
    public unsafe partial class SAnnotation : SViewShape , SShape, IDisposable
    {
        /// <summary>
        /// Annotation type codes; they are public, static and not readonly, so code anywhere can
        /// change them for every instance.
        /// </summary>
        public static int ANNOTATION_TYPE_BASE;
        public static int ANNOTATION_TYPE_COMPONENTNAME;
        public static int ANNOTATION_TYPE_ORDER;
        public static int ANNOTATION_TYPE_AUDIO;
        public static int ANNOTATION_TYPE_GESTURE;

        /// <summary>
        /// Runs once before the type is first used; 0x3e9 is 1001 and 0x3ea is 1002, so the audio
        /// and gesture codes lie well apart from the codes 0 to 2.
        /// </summary>
        static SAnnotation()
        {
            ANNOTATION_TYPE_GESTURE = 0x3ea;
            ANNOTATION_TYPE_AUDIO = 0x3e9;
            ANNOTATION_TYPE_ORDER = 2;
            ANNOTATION_TYPE_COMPONENTNAME = 1;
            ANNOTATION_TYPE_BASE = 0;
        }

        public SAnnotation()
        {
        }

        [DllImport("M3DLIB.dll")]
        private static extern void HP8(IntPtr pThis, [MarshalAs(UnmanagedType.I1)] bool bFlg);
        /// <summary>
        /// The flag goes only to native code through HP8 and is never cached, so with no native
        /// note attached the call has no effect.
        /// </summary>
        public virtual void SetSetSelectable([MarshalAs(UnmanagedType.U1)] bool bFlg)
        {
            if (m_nativeNote != null)
            {
                unsafe
                { HP8((IntPtr)m_nativeNote, bFlg); }
            }
        }

        /// <summary>
        /// The anchor getters and setters below only read and write managed fields; no native call
        /// is made for them.
        /// </summary>
        public float GetFirstAnchorX()
        {
            return m_firstAnchorX;
        }
        public void SetFirstAnchorX(float anchorX)
        {
            m_firstAnchorX = anchorX; 
        }

        public float GetFirstAnchorY()
        {
            return m_firsteAnchorY;
        }
        public void SetFirstAnchorY(float anchorY)
        {
            m_firsteAnchorY = anchorY; 
        }

        public float GetSecondAnchorX()
        {
            return m_secondAnchorX;
        }
        public void SetSecondAnchorX(float anchorX)
        {
            m_secondAnchorX = anchorX; 
        }

        public float GetSecondAnchorY()
        {
            return m_secondAnchorY;
        }
        public void SetSecondAnchorY(float anchorY)
        {
            m_secondAnchorY = anchorY; 
        }

        public float GetThirdAnchorX()
        {
            return m_thirdAnchorX;
        }
        public void SetThirdAnchorX(float anchorX)
        {
            m_thirdAnchorX = anchorX; 
        }

        public float GetThirdAnchorY()
        {
            return m_thirdAnchorY;
        }
        public void SetThirdAnchorY(float anchorY)
        {
            m_thirdAnchorY = anchorY; 
        }

        /// <summary>
        /// The text is kept in a managed field only, like the anchors.
        /// </summary>
        public string GetText()
        {
            return m_noteText;
        }
        public void SetText(string Text)
        {
            m_noteText = Text; 
        }

        [return: MarshalAs(UnmanagedType.I1)]
        [DllImport("M3DLIB.dll")]
        private static extern bool HBP64(IntPtr pThis);
        /// <summary>
        /// Each call with a native object present overwrites m_bLenderLine with what HBP64 returns.
        /// Without one it returns the value last passed to SetHaveLenderLine, or false if none was.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetHaveLenderLine()
        {
            if (m_annotationObj != null)
            {
                unsafe
                { m_bLenderLine = HBP64((IntPtr)m_annotationObj); }
            }
            return m_bLenderLine;
        }

        [DllImport("M3DLIB.dll")]
        private static extern void HBP65(IntPtr pThis, [MarshalAs(UnmanagedType.I1)] bool val);
        /// <summary>
        /// The native write comes first, then the cache is set unconditionally, so the value is
        /// kept while no native object is attached.
        /// </summary>
        public void SetHaveLenderLine([MarshalAs(UnmanagedType.U1)] bool value)
        {
            if (m_annotationObj != null)
            {
                unsafe
                { HBP65((IntPtr)m_annotationObj, value); }
            }
            m_bLenderLine = value;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        [DllImport("M3DLIB.dll")]
        private static extern bool HBP66(IntPtr pThis);
        /// <summary>
        /// Follows the same refresh-then-return pattern as GetHaveLenderLine, using HBP66.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetHaveEnvelope()
        {
            if (m_annotationObj != null)
            {
                unsafe
                { m_bEnvelope = HBP66((IntPtr)m_annotationObj); }
            }
            return m_bEnvelope;
        }

        [DllImport("M3DLIB.dll")]
        private static extern void HBP67(IntPtr pThis, [MarshalAs(UnmanagedType.I1)] bool val);
        /// <summary>
        /// Follows the same write-then-cache pattern as SetHaveLenderLine, using HBP67.
        /// </summary>
        public void SetHaveEnvelope([MarshalAs(UnmanagedType.U1)] bool value)
        {
            if (m_annotationObj != null)
            {
                unsafe
                { HBP67((IntPtr)m_annotationObj, value); }
            }
            m_bEnvelope = value;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        [DllImport("M3DLIB.dll")]
        private static extern bool HBP68(IntPtr pThis);
        /// <summary>
        /// Refreshes m_bStub from HBP68 when a native object exists; otherwise it returns the
        /// cached value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetHaveStub()
        {
            if (m_annotationObj != null)
            {
                unsafe
                { m_bStub = HBP68((IntPtr)m_annotationObj); }
            }
            return m_bStub;
        }

        [DllImport("M3DLIB.dll")]
        private static extern void HBP69(IntPtr pThis, [MarshalAs(UnmanagedType.I1)] bool val);
        /// <summary>
        /// Writes through HBP69 when possible and always updates m_bStub.
        /// </summary>
        public void SetHaveStub([MarshalAs(UnmanagedType.U1)] bool value)
        {
            if (m_annotationObj != null)
            {
                unsafe
                { HBP69((IntPtr)m_annotationObj, value); }
            }
            m_bStub = value;
        }

        [return: MarshalAs(UnmanagedType.I1)]
        [DllImport("M3DLIB.dll")]
        private static extern bool HBP70(IntPtr pThis);
        /// <summary>
        /// Refreshes m_bFixed from HBP70 when a native object exists; otherwise it returns the
        /// cached value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetFixed()
        {
            if (m_annotationObj != null)
            {
                unsafe
                { m_bFixed = HBP70((IntPtr)m_annotationObj); }
            }
            return m_bFixed;
        }

        [DllImport("M3DLIB.dll")]
        private static extern void HBP71(IntPtr pThis, [MarshalAs(UnmanagedType.I1)] bool val);
        /// <summary>
        /// Writes through HBP71 when possible and always updates m_bFixed.
        /// </summary>
        public void SetFixed([MarshalAs(UnmanagedType.U1)] bool value)
        {
            if (m_annotationObj != null)
            {
                unsafe
                { HBP71((IntPtr)m_annotationObj, value); }
            }
            m_bFixed = value;
        }

        /// <summary>
        /// The GUID and author are plain managed values with no native counterpart here.
        /// </summary>
        public void SetGUID(string guid)
        {
            m_guid = guid;
        }
        public string GetGUID()
        {
            return m_guid;
        }

        public void SetAuthor(string author)
        {
            m_author = author;
        }
        public string GetAuthor()
        {
            return m_author;
        }

        /// <summary>
        /// ClearTmpPoint treats 0 as no shape and resets m_firstShape to 0 after removing it.
        /// </summary>
        public uint GetFirstShape()
        {
            return m_firstShape;
        }
        public void SetFirstShape(uint firstShape)
        {
            m_firstShape = firstShape;
        }

        public uint GetSecondShape()
        {
            return m_secondShape;
        }
        public void SetSecondShape(uint secondShape)
        {
            m_secondShape = secondShape;
        }

        [DllImport("M3DLIB.dll")]
        private static extern void HBP42(IntPtr pThis, float fDegrees);
        [DllImport("M3DLIB.dll")]
        private static extern float HMP12(IntPtr pThis, float fOldDegrees, UInt32 viewId);
        [DllImport("M3DLIB.dll")]
        private static extern UInt32 HBP45(IntPtr pThis);
        /// <summary>
        /// The value is neither cached nor passed as given. HMP12 converts it using the current
        /// view id, and the converted result reaches HBP42. With no native object the call does
        /// nothing.
        /// </summary>
        public void SetGap(float data)
        {
            if (m_annotationObj != null)
            {
                unsafe
                {
                    // The inner HBP45 call runs first to get the view id from m_viewer, which
                    // HMP12 needs along with the new value.
                    float rdata = HMP12((IntPtr)m_annotationObj, data, HBP45((IntPtr)m_viewer.GetView()));
                    HBP42((IntPtr)m_annotationObj, rdata);
                }
            }
        }

        /// <summary>
        /// Returns the pointer boxed as IntPtr, or IntPtr.Zero when nothing is attached, so callers
        /// must unbox to IntPtr.
        /// </summary>
        public ValueType GetAnnotationPtr() 
        {
            unsafe
            { return (IntPtr)m_annotationObj; }
        }
        /// <summary>
        /// Returns the managed copy; a type set before a native note was attached is not pushed to
        /// it later.
        /// </summary>
        public int GetAnnotationType()
        {
            return m_annotationType;
        }

        [DllImport("M3DLIB.dll")]
        private static extern void HBP51(IntPtr pThis, int annotationType);
        public void SetAnnotationType(int annotationType)
        {
            // Stored before the native call so the value is kept even when no native note exists.
            m_annotationType = annotationType;

            if (m_nativeNote != null)
            {
                unsafe
                {
                    HBP51((IntPtr)m_nativeNote, annotationType);
                }
            }
        }

        [DllImport("M3DLIB.dll")]
        private static extern UInt64 HBP53(IntPtr pThis);
        [DllImport("M3DLIB.dll")]
        private static extern void HBP54(IntPtr pThis, UInt64 createId);
        /// <summary>
        /// Gives 0 when no native note is attached.
        /// </summary>
        public UInt64 GetCreateID()
        {
            if (m_nativeNote != null)
            {
                unsafe
                {
                    return HBP53((IntPtr)m_nativeNote);
                }
            }

            return 0;
        }
        /// <summary>
        /// With no native note the id is dropped, as nothing is cached.
        /// </summary>
        public void SetCreateID(UInt64 createID)
        {
            if (m_nativeNote != null)
            {
                unsafe
                { HBP54((IntPtr)m_nativeNote, createID); }
            }
        }

        /// <summary>
        /// Only stored locally; no native call is made.
        /// </summary>
        public void SetInTop([MarshalAs(UnmanagedType.U1)] bool bInTop)
        {
            m_bInTop = bInTop;
        }

        [DllImport("M3DLIB.dll")]
        private static extern int HBP4(IntPtr pThis);
        [DllImport("M3DLIB.dll")]
        private static extern bool HBP27(IntPtr pThis, int Id);
        /// <summary>
        /// Removes the shape with this GetID from the view through HBP27. If HBP4 on the note
        /// returns 1 or less, m_nativeNote is cleared first, so later calls that check it skip
        /// native code. An id of 0 or below makes no native call, yet true is still returned.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Delete()
        {
            int id = (int)GetID();
            if (id > 0)
            {
                if (m_nativeNote != null)
                {
                    unsafe
                    {
                        if (HBP4((IntPtr)m_nativeNote) <= 1)
                        {
                            m_nativeNote = null;
                        }
                    }
                }
                // Runs whether or not a native note exists and needs m_viewer to be set.
                unsafe
                { HBP27((IntPtr)m_viewer.GetView(), id); }
            }

            return true;
        }
        /// <summary>
        /// Takes the same steps as Delete; only the result differs, which is always false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Clear()
        {
            int id = (int)GetID();
            if (id > 0)
            {
                if (m_nativeNote != null)
                {
                    unsafe
                    {
                        if (HBP4((IntPtr)m_nativeNote) <= 1)
                        {
                            m_nativeNote = null;
                        }
                    }
                }
                unsafe
                { HBP27((IntPtr)m_viewer.GetView(), id); }
            }

            return false;
        }
        /// <summary>
        /// Virtual defaults: an empty name, a null property, color, children and SVL path, and -1
        /// for the SVL id. SetName and the color and alpha methods do nothing here.
        /// </summary>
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
        public virtual ArrayList GetChildren()
        {
            return null;
        }
        public virtual string GetSVLPath()
        {
            return null;
        }
        public virtual int GetSVLId()
        {
            return -1;
        }
        /// <summary>
        /// Casts the same pointer to M3D.Note*; the result is null when nothing is attached or
        /// after Delete or Clear cleared it.
        /// </summary>
        public unsafe M3D.Note* GetNoteObj()
        {
            return (M3D.Note*)(m_nativeNote);
        }
        /// <summary>
        /// Sets m_nativeNote and m_annotationObj, which the leader line, frame, stub, fixed and
        /// gap members use, to the same native annotation.
        /// </summary>
        public void SetNativeNoteObj(M3D.Annotation* note)
        {
            // Passing null detaches both pointers, so the flag getters fall back to their cached
            // fields and the native setters are skipped.
            m_nativeNote = note;
            m_annotationObj = note;
        }

        #region 绘制编辑函数
        /// <summary>
        /// Removes each temporary shape from the viewer only when its id is above 0 and then resets
        /// that id to 0, so a repeated call removes nothing twice.
        /// </summary>
        public void ClearTmpPoint()
        {
            UInt32 id = m_fristAnChorShape;
            if (id > 0)
            {
                m_viewer.RemoveShape(id);
                m_fristAnChorShape = 0;
            }

            UInt32 tmpId = m_secondAnChorShape;
            if (tmpId > 0)
            {
                m_viewer.RemoveShape(tmpId);
                m_secondAnChorShape = 0;
            }

            UInt32 id1 = m_firstShape;
            if (id1 > 0)
            {
                m_viewer.RemoveShape(id1);
                m_firstShape = 0;
            }
        }
        /// <summary>
        /// Returns quietly when no viewer is attached.
        /// </summary>
        public virtual void UpdateImagePos(float x, float y)
        {
            Viewer viewer = m_viewer;
            if (viewer != null)
            {
                viewer.UpdateAnnotationImagePos(this, x, y);
            }
        }

        /// <summary>
        /// Does exactly what UpdateImagePos does, through the same viewer call.
        /// </summary>
        public virtual void UpdatePos(float x, float y)
        {
            Viewer viewer = m_viewer;
            if (viewer != null)
            {
                viewer.UpdateAnnotationImagePos(this, x, y);
            }
        }

        /// <summary>
        /// Needs both a viewer and a native annotation; otherwise nothing happens.
        /// </summary>
        public virtual void UpdateTagType()
        {
            Viewer viewer = m_viewer;
            if (viewer != null)
            {
                if (m_annotationObj != null)
                {
                    viewer.UpdateAnnotationTagType(this);
                }
            }
        }

        [DllImport("M3DLIB.dll")]
        private static extern void HBP47(IntPtr pnote, [MarshalAs(UnmanagedType.I1)] bool val);
        /// <summary>
        /// Not cached: without a native note the value is dropped, and GetNeedClip then reports
        /// false.
        /// </summary>
        public void SetNeedClip([MarshalAs(UnmanagedType.U1)] bool val)
        {
            if (m_nativeNote != null)
            {
                unsafe
                { HBP47((IntPtr)m_nativeNote, val); }
            }
        }

        [return: MarshalAs(UnmanagedType.I1)]
        [DllImport("M3DLIB.dll")]
        private static extern bool HBP46(IntPtr pnote);
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetNeedClip()
        {
            if (m_nativeNote != null)
            {
                unsafe
                { return HBP46((IntPtr)m_nativeNote); }
            }

            return false;
        }        

        [DllImport("M3DLIB.dll")]
        private static extern unsafe int HBP48(M3D.Vector2* pos, int shapeId, UInt32 viewId);
        /// <summary>
        /// HBP48 takes and returns int, so the casts wrap negatives; for example, a result of -1
        /// becomes 4294967295. m_viewer must be set to supply the view id.
        /// </summary>
        protected unsafe UInt32 CreatePoint(M3D.Vector2* pos, UInt32 ShapeId)
        {
            return (UInt32)HBP48(pos, (int)ShapeId, HBP45((IntPtr)m_viewer.GetView()));
        }
        #endregion

        /// <summary>
        /// Cleanup through ivj runs only on the disposing path; with false nothing is done.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ivj();
            }
        }

        /// <summary>
        /// SuppressFinalize after cleanup tells the runtime it need not run a finalizer for this
        /// object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region 成员变量
        private string m_noteText;
        /// <summary>
        /// These flags cache the native leader-line, envelope, stub and fixed values; each holds
        /// the last value read from or written to native code.
        /// </summary>
        private bool m_bLenderLine;
        private bool m_bEnvelope;
        private bool m_bStub;
        private bool m_bFixed;            // 目前把Annotation的固定片上的值存在本地
        private bool m_bInTop;
        private Color m_frameColor;
        private Color m_fillColor;
        private float m_firstAnchorX;            // 第一个anchor坐标
        private float m_firsteAnchorY;
        private float m_secondAnchorX;           // 第2个anchor坐标
        private float m_secondAnchorY;
        private float m_thirdAnchorX;            // 第3个anchor坐标
        private float m_thirdAnchorY;        
        /// <summary>
        /// Managed copy of the type; GetAnnotationType never reads it back from native code.
        /// </summary>
        private int m_annotationType;
        /// <summary>
        /// Viewer shape ids of temporary anchors, where 0 means none; ClearTmpPoint removes them
        /// and resets them.
        /// </summary>
        private UInt32 m_fristAnChorShape;
        private UInt32 m_secondAnChorShape;
        private UInt32 m_firstShape;             //第一个anchor的形状
        private UInt32 m_secondShape;            //第二个anchor的形状
        /// <summary>
        /// SetNativeNoteObj points both at the same annotation. m_annotationObj serves the flag,
        /// gap and tag calls, and m_nativeNote serves the selectable, type, create-id, clip and
        /// delete calls.
        /// </summary>
        private unsafe M3D.Annotation* m_annotationObj;
        private unsafe M3D.Annotation* m_nativeNote;
        private string m_author;
        private string m_guid;
        #endregion
    }
}
