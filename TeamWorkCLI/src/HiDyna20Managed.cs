/*
 * Wraps native macro objects of several kinds (section, text note, sequence note, distance and
 * angle measure, mark, render mode, menu) in managed classes derived from CLICMacro. Each
 * constructor allocates a native block, builds a macro from it through a Module1 clone call and
 * stores the result in the inherited m_pMacro pointer. The typed getters and setters cast that
 * pointer back to the concrete native type and forward to Module1; on a null pointer the getters
 * return false or 0 and the setters do nothing. The static factories either hand the wrapper a
 * different native macro through SetMacro, or label a fresh wrapper with an operation name and
 * string values through SetOperation and SetValue. Every Dispose override passes the disposing
 * flag unchanged to the base class.
 */
using TeamWork;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace TeamWorkCLI
{
    /// <summary>
    /// Section macro wrapper: five boolean flags are read and written through Module1 on the native
    /// section macro. Per-axis clip values are kept as named string values on the base macro
    /// instead. Each Get/Set flag pair calls the same native flag, under that flag's own native
    /// name.
    /// </summary>
    public class CLICSectionMacro : CLICMacro
    {
        unsafe public CLICSectionMacro()
        {
            // Becomes true only after m_pMacro has been assigned. If anything before that throws,
            // the outer finally calls base.Dispose(true), so the half-built wrapper is disposed
            // before the exception leaves the constructor.
            bool FunctionAlreadyReturned = false;
            try
            {
                // The allocator's result is checked for null below. A null block yields a null
                // macro instead of an exception, which is why every getter and setter guards
                // against a null pointer.
                CSectionMacro* pMemory = (CSectionMacro*)Module1.AllocateMemory(432ul);
                // bConstructed protects the raw block. If CloneSectionMacro throws, the inner
                // finally frees the block with Module1.delete, because at that point nothing else
                // refers to it.
                bool bConstructed = false;
                CSectionMacro* pMacro;
                try
                {
                    // The freshly allocated block is passed to the clone call, and the pointer it
                    // returns becomes the macro.
                    pMacro = pMemory != null ? Module1.CloneSectionMacro(pMemory) : null;
                    bConstructed = true;
                }
                finally
                {
                    if (!bConstructed)
                    {
                        // The block is freed only on failure; on success it lives on behind
                        // m_pMacro.
                        Module1.delete((void*)pMemory);
                    }
                }
                // Stored through the base CMacro pointer; each typed method below casts it back to
                // CSectionMacro* before calling Module1.
                m_pMacro = (CMacro*)pMacro;
                FunctionAlreadyReturned = true;
            }
            finally
            {
                if (!FunctionAlreadyReturned)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Both branches pass the same value the caller gave, so the outcome equals calling
        /// base.Dispose(disposing); this class adds no cleanup of its own.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
        /// <summary>
        /// An instance method that does not use this: it returns a separate wrapper with its own
        /// newly built native macro.
        /// </summary>
        public CLICSectionMacro Create()
        {
            return new CLICSectionMacro();
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetShow()
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            bool returnValue = default(bool);
            if (pMacro != null)
            {
                // Reads the native visible flag. Returns false both when the flag is off and when
                // there is no native macro, so a false result does not tell the two apart.
                returnValue = Module1.IsSectionMacroVisible(pMacro);
            }
            return returnValue;
        }
        unsafe public void SetShow([MarshalAs(UnmanagedType.U1)] bool bshow)
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            if (pMacro != null)
            {
                // With a null macro the value is silently dropped, and a later GetShow returns
                // false.
                Module1.SetSectionMacroVisible(pMacro, bshow);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetShowCappingPlane()
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            bool returnValue = default(bool);
            if (pMacro != null)
            {
                // The capping-plane state lives in the native locked flag; SetShowCappingPlane
                // writes that same flag.
                returnValue = Module1.IsSectionMacroLocked(pMacro);
            }
            return returnValue;
        }
        unsafe public void SetShowCappingPlane([MarshalAs(UnmanagedType.U1)] bool bShowClipPlane)
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            if (pMacro != null)
            {
                // Writes the native locked flag that GetShowCappingPlane reads.
                Module1.SetSectionMacroLocked(pMacro, bShowClipPlane);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetShowCutPlane()
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            bool returnValue = default(bool);
            if (pMacro != null)
            {
                // The cut-plane state lives in the native collapsed flag; SetShowCutPlane writes
                // the same flag.
                returnValue = Module1.IsSectionMacroCollapsed(pMacro);
            }
            return returnValue;
        }
        unsafe public void SetShowCutPlane([MarshalAs(UnmanagedType.U1)] bool bShowCutPlane)
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            if (pMacro != null)
            {
                // Writes the native collapsed flag that GetShowCutPlane reads.
                Module1.SetSectionMacroCollapsed(pMacro, bShowCutPlane);
            }
        }
        /// <summary>
        /// This writes the section macro's parameters from the values set on it, after the setters and
        /// before recording. It does nothing when the native macro is null.
        /// </summary>
        unsafe public void SetSectionPara()
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            if (pMacro != null)
            {
                // Takes no arguments, so it works only from what the setters have already stored
                // on the native macro.
                Module1.UpdateSectionMacroParameters(pMacro);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetShowRestPlane()
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            bool returnValue = default(bool);
            if (pMacro != null)
            {
                // The rest-plane state lives in the native selected flag, paired with
                // SetShowRestPlane.
                returnValue = Module1.IsSectionMacroSelected(pMacro);
            }
            return returnValue;
        }
        unsafe public void SetShowRestPlane([MarshalAs(UnmanagedType.U1)] bool bShowRestPlane)
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            if (pMacro != null)
            {
                // Writes the native selected flag that GetShowRestPlane reads.
                Module1.SetSectionMacroSelected(pMacro, bShowRestPlane);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetUseSelected()
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            bool returnValue = default(bool);
            if (pMacro != null)
            {
                // The use-selected state lives in the native enabled flag, paired with
                // SetUseSelected.
                returnValue = Module1.IsSectionMacroEnabled(pMacro);
            }
            return returnValue;
        }
        unsafe public void SetUseSelected([MarshalAs(UnmanagedType.U1)] bool bUseSelected)
        {
            CSectionMacro* pMacro = (CSectionMacro*)m_pMacro;
            if (pMacro != null)
            {
                // Writes the native enabled flag that GetUseSelected reads.
                Module1.SetSectionMacroEnabled(pMacro, bUseSelected);
            }
        }
        /// <summary>
        /// Clip position on one axis ("X", "Y" or "Z") as text; GetPercentage returns it, empty
        /// when it was never set.
        /// </summary>
        public void SetPercentage(string strAxis, string strPercentage)
        {
            // The key is the prefix plus the axis: axis "X" gives "PercentageX". A null axis gives
            // just "Percentage", because C# string concatenation treats null as empty.
            SetValue("Percentage" + strAxis, strPercentage);
        }
        public string GetPercentage(string strAxis)
        {
            // Builds the key with the same prefix, so it finds a value only when given the exact
            // axis string the setter used.
            return GetValue("Percentage" + strAxis);
        }
        /// <summary>
        /// Clip direction on one axis ("X", "Y" or "Z") as text; GetDirection returns it, empty
        /// when it was never set.
        /// </summary>
        public void SetDirection(string strAxis, string strDirection)
        {
            // Same scheme under a different prefix: axis "Y" gives "DirectionY", which keeps
            // directions separate from percentages on the same axis.
            SetValue("Direction" + strAxis, strDirection);
        }
        public string GetDirection(string strAxis)
        {
            // Looks up the key built by SetDirection for the same axis string.
            return GetValue("Direction" + strAxis);
        }
    }
    /// <summary>
    /// Text note macro wrapper. Open and Close give it a native macro from Module1. The Create*
    /// factories keep the constructor's native macro and only set an operation name plus string
    /// values.
    /// </summary>
    public class CLICTextNoteMacro : CLICMacro
    {
        unsafe public CLICTextNoteMacro()
        {
            bool FunctionAlreadyReturned = false;
            try
            {
                CTextNoteMacro* pMemory = (CTextNoteMacro*)Module1.AllocateMemory(352ul);
                bool bConstructed = false;
                CTextNoteMacro* pMacro;
                try
                {
                    // Same guarded two-step build as the section macro: allocate, clone from the
                    // block, free the block only if the clone throws.
                    pMacro = pMemory != null ? Module1.CloneTextNoteMacro(pMemory) : null;
                    bConstructed = true;
                }
                finally
                {
                    if (!bConstructed)
                    {
                        Module1.delete((void*)pMemory);
                    }
                }
                m_pMacro = (CMacro*)pMacro;
                FunctionAlreadyReturned = true;
            }
            finally
            {
                if (!FunctionAlreadyReturned)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Forwards the disposing flag unchanged; the text note wrapper has no cleanup of its own.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
        /// <summary>
        /// Ignores the current instance and returns an independent wrapper.
        /// </summary>
        public CLICTextNoteMacro Create()
        {
            return new CLICTextNoteMacro();
        }
        unsafe public static CLICTextNoteMacro Open()
        {
            CLICTextNoteMacro macro = new CLICTextNoteMacro();
            // The constructor has already built a cloned native macro. SetMacro then gives the
            // wrapper the one returned by CreateDefaultTextNoteMacro instead.
            macro.SetMacro((CMacro*)Module1.CreateDefaultTextNoteMacro());
            return macro;
        }
        unsafe public static CLICTextNoteMacro Close()
        {
            CLICTextNoteMacro macro = new CLICTextNoteMacro();
            // Same shape as Open; the two differ only in the native creator, here
            // CreateTextNoteMacro rather than the default one.
            macro.SetMacro((CMacro*)Module1.CreateTextNoteMacro());
            return macro;
        }
        /// <summary>
        /// Adds the text note described by xmlValue.
        /// </summary>
        public static CLICTextNoteMacro CreateAddTextNote(string xmlValue)
        {
            CLICTextNoteMacro macro = new CLICTextNoteMacro();
            // The operation name selects what the macro does. The XML text is stored under "Xml"
            // exactly as given, without being parsed or checked here.
            macro.SetOperation("AddTextNote");
            macro.SetValue("Xml", xmlValue);
            return macro;
        }
        /// <summary>
        /// Gives the text note with this GUID the text strText.
        /// </summary>
        public static CLICTextNoteMacro CreateEditTextNote(string strGuid, string strText)
        {
            CLICTextNoteMacro macro = new CLICTextNoteMacro();
            // Two string values are set: "Guid" picks the note and "Text" is its new content.
            // Neither is validated, so empty strings are stored as they are.
            macro.SetOperation("EditTextNote");
            macro.SetValue("Guid", strGuid);
            macro.SetValue("Text", strText);
            return macro;
        }
        public static CLICTextNoteMacro CreateDeleteTextNote(string strGuid)
        {
            CLICTextNoteMacro macro = new CLICTextNoteMacro();
            // Deletion needs only the "Guid" value, so unlike edit no "Text" key is set.
            macro.SetOperation("DeleteTextNote");
            macro.SetValue("Guid", strGuid);
            return macro;
        }
    }
    /// <summary>
    /// Sequence-number note wrapper with the same shape as the text note one: Open and Close
    /// factories, plus add and edit operations, but no delete operation.
    /// </summary>
    public class CLISequenceNoteMacro : CLICMacro
    {
        unsafe public CLISequenceNoteMacro()
        {
            bool FunctionAlreadyReturned = false;
            try
            {
                CSequenceNoteMacro* pMemory = (CSequenceNoteMacro*)Module1.AllocateMemory(352ul);
                bool bConstructed = false;
                CSequenceNoteMacro* pMacro;
                try
                {
                    // Builds the native macro with the same guarded allocate-and-clone steps used
                    // by the other wrappers.
                    pMacro = pMemory != null ? Module1.CloneSequenceNoteMacro(pMemory) : null;
                    bConstructed = true;
                }
                finally
                {
                    if (!bConstructed)
                    {
                        Module1.delete((void*)pMemory);
                    }
                }
                m_pMacro = (CMacro*)pMacro;
                FunctionAlreadyReturned = true;
            }
            finally
            {
                if (!FunctionAlreadyReturned)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Passes the disposing flag straight through to CLICMacro.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
        /// <summary>
        /// Returns a new wrapper unrelated to the instance it is called on.
        /// </summary>
        public CLISequenceNoteMacro Create()
        {
            return new CLISequenceNoteMacro();
        }
        unsafe public static CLISequenceNoteMacro Open()
        {
            CLISequenceNoteMacro macro = new CLISequenceNoteMacro();
            // Replaces the constructor's native macro with the one from
            // CreateDefaultSequenceNoteMacro.
            macro.SetMacro((CMacro*)Module1.CreateDefaultSequenceNoteMacro());
            return macro;
        }
        unsafe public static CLISequenceNoteMacro Close()
        {
            CLISequenceNoteMacro macro = new CLISequenceNoteMacro();
            // Uses CreateSequenceNoteMacro, the non-default creator, which is the only difference
            // from Open.
            macro.SetMacro((CMacro*)Module1.CreateSequenceNoteMacro());
            return macro;
        }
        /// <summary>
        /// Adds the sequence-number note described by xmlValue.
        /// </summary>
        public static CLISequenceNoteMacro CreateAddSequenceNote(string xmlValue)
        {
            CLISequenceNoteMacro macro = new CLISequenceNoteMacro();
            // Operation "AddSequenceNote" with the note's XML stored verbatim under "Xml".
            macro.SetOperation("AddSequenceNote");
            macro.SetValue("Xml", xmlValue);
            return macro;
        }
        public static CLISequenceNoteMacro CreateEditSequenceNote(string strGuid, string strText)
        {
            CLISequenceNoteMacro macro = new CLISequenceNoteMacro();
            // The "Guid" and "Text" keys match the ones the text note edit uses; only the
            // operation name differs.
            macro.SetOperation("EditSequenceNote");
            macro.SetValue("Guid", strGuid);
            macro.SetValue("Text", strText);
            return macro;
        }
    }
    /// <summary>
    /// Distance measure wrapper: Open and Close factories, plus add and delete operations keyed by
    /// XML and GUID.
    /// </summary>
    public class CLIMeasureDistanceMacro : CLICMacro
    {
        unsafe public CLIMeasureDistanceMacro()
        {
            bool FunctionAlreadyReturned = false;
            try
            {
                CMeasureDistanceMacro* pMemory = (CMeasureDistanceMacro*)Module1.AllocateMemory(352ul);
                bool bConstructed = false;
                CMeasureDistanceMacro* pMacro;
                try
                {
                    // The clone result, not the raw block, becomes the macro; the block is freed
                    // only when the clone throws.
                    pMacro = pMemory != null ? Module1.CloneDistanceMeasureMacro(pMemory) : null;
                    bConstructed = true;
                }
                finally
                {
                    if (!bConstructed)
                    {
                        Module1.delete((void*)pMemory);
                    }
                }
                m_pMacro = (CMacro*)pMacro;
                FunctionAlreadyReturned = true;
            }
            finally
            {
                if (!FunctionAlreadyReturned)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Forwards disposing unchanged to the base.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
        /// <summary>
        /// Creates a fresh independent wrapper and ignores this.
        /// </summary>
        public CLIMeasureDistanceMacro Create()
        {
            return new CLIMeasureDistanceMacro();
        }
        unsafe public static CLIMeasureDistanceMacro Open()
        {
            CLIMeasureDistanceMacro macro = new CLIMeasureDistanceMacro();
            // The native macro comes from CreateDefaultDistanceMeasureMacro and takes the place of
            // the constructor's clone.
            macro.SetMacro((CMacro*)Module1.CreateDefaultDistanceMeasureMacro());
            return macro;
        }
        unsafe public static CLIMeasureDistanceMacro Close()
        {
            CLIMeasureDistanceMacro macro = new CLIMeasureDistanceMacro();
            // Same as Open except for the creator, here CreateDistanceMeasureMacro.
            macro.SetMacro((CMacro*)Module1.CreateDistanceMeasureMacro());
            return macro;
        }
        /// <summary>
        /// Adds the measure described by xmlValue (the callers use this kind for every measure).
        /// </summary>
        public static CLIMeasureDistanceMacro CreateAddMeasureDistance(string xmlValue)
        {
            CLIMeasureDistanceMacro macro = new CLIMeasureDistanceMacro();
            // The measure's XML is stored under "Xml" as given; this wrapper performs no
            // interpretation of it.
            macro.SetOperation("AddMeasureDistance");
            macro.SetValue("Xml", xmlValue);
            return macro;
        }
        public static CLIMeasureDistanceMacro CreateDeleteMeasureDistance(string strGuid)
        {
            CLIMeasureDistanceMacro macro = new CLIMeasureDistanceMacro();
            // Removal is identified by the "Guid" value alone.
            macro.SetOperation("DeleteMeasureDistance");
            macro.SetValue("Guid", strGuid);
            return macro;
        }
    }
    /// <summary>
    /// This wraps a native mark macro. Besides Create it offers the add and hide factories, with no
    /// Open or Close factories.
    /// </summary>
    public class CLIMarkMacro : CLICMacro
    {
        unsafe public CLIMarkMacro()
        {
            bool FunctionAlreadyReturned = false;
            try
            {
                // Mark macros get their own byte count; the rest follows the shared guarded
                // construction.
                CMarkMacro* pMemory = (CMarkMacro*)Module1.AllocateMemory(376ul);
                bool bConstructed = false;
                CMarkMacro* pMacro;
                try
                {
                    // If CloneMarkMacro throws, bConstructed stays false and the block is deleted
                    // before the exception propagates to the outer finally.
                    pMacro = pMemory != null ? Module1.CloneMarkMacro(pMemory) : null;
                    bConstructed = true;
                }
                finally
                {
                    if (!bConstructed)
                    {
                        Module1.delete((void*)pMemory);
                    }
                }
                m_pMacro = (CMacro*)pMacro;
                FunctionAlreadyReturned = true;
            }
            finally
            {
                if (!FunctionAlreadyReturned)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Forwards disposing unchanged; no mark-specific cleanup.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
        /// <summary>
        /// Returns a new wrapper and ignores this.
        /// </summary>
        public CLIMarkMacro Create()
        {
            return new CLIMarkMacro();
        }
        /// <summary>
        /// Shows the pointer mark strUuid labelled with strUserName.
        /// </summary>
        public static CLIMarkMacro CreateAddMark(string strUuid, string strUserName)
        {
            CLIMarkMacro macro = new CLIMarkMacro();
            // Add sets both "Uuid" and "UserName"; the mark is identified by "Uuid", not by the
            // "Guid" key that the note and measure macros use.
            macro.SetOperation("AddMark");
            macro.SetValue("Uuid", strUuid);
            macro.SetValue("UserName", strUserName);
            return macro;
        }
        public static CLIMarkMacro CreateHideMark(string strUuid)
        {
            CLIMarkMacro macro = new CLIMarkMacro();
            // Hiding needs only "Uuid"; no user name is stored, so a GetValue("UserName") on this
            // macro finds nothing set.
            macro.SetOperation("HideMark");
            macro.SetValue("Uuid", strUuid);
            return macro;
        }
    }

    /// <summary>
    /// Angle measure wrapper with only Create, Open and Close; it defines no operation factories
    /// and no typed accessors.
    /// </summary>
    public class CLIMeasureAngleMacro : CLICMacro
    {
        unsafe public CLIMeasureAngleMacro()
        {
            bool FunctionAlreadyReturned = false;
            try
            {
                CMeasureAngleMacro* pMemory = (CMeasureAngleMacro*)Module1.AllocateMemory(296ul);
                bool bConstructed = false;
                CMeasureAngleMacro* pMacro;
                try
                {
                    // Built with the shared allocate, clone and free-on-failure steps.
                    pMacro = pMemory != null ? Module1.CloneAngleMeasureMacro(pMemory) : null;
                    bConstructed = true;
                }
                finally
                {
                    if (!bConstructed)
                    {
                        Module1.delete((void*)pMemory);
                    }
                }
                m_pMacro = (CMacro*)pMacro;
                FunctionAlreadyReturned = true;
            }
            finally
            {
                if (!FunctionAlreadyReturned)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Passes disposing to the base without change.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
        /// <summary>
        /// Independent new wrapper; this is not used.
        /// </summary>
        public CLIMeasureAngleMacro Create()
        {
            return new CLIMeasureAngleMacro();
        }
        unsafe public static CLIMeasureAngleMacro Open()
        {
            CLIMeasureAngleMacro macro = new CLIMeasureAngleMacro();
            // The native macro from CreateDefaultAngleMeasureMacro replaces the one the
            // constructor cloned.
            macro.SetMacro((CMacro*)Module1.CreateDefaultAngleMeasureMacro());
            return macro;
        }
        unsafe public static CLIMeasureAngleMacro Close()
        {
            CLIMeasureAngleMacro macro = new CLIMeasureAngleMacro();
            // Close uses CreateAngleMeasureMacro; otherwise identical to Open.
            macro.SetMacro((CMacro*)Module1.CreateAngleMeasureMacro());
            return macro;
        }
    }
    /// <summary>
    /// Render mode wrapper. Every static factory builds a wrapper and then swaps in a native render
    /// mode macro made from the arguments; the getters read the mode and two flags from it.
    /// </summary>
    public class CLISetRenderModeMacro : CLICMacro
    {
        unsafe public CLISetRenderModeMacro()
        {
            bool FunctionAlreadyReturned = false;
            try
            {
                CSetRenderModeMacro* pMemory = (CSetRenderModeMacro*)Module1.AllocateMemory(224ul);
                bool bConstructed = false;
                CSetRenderModeMacro* pMacro;
                try
                {
                    // Allocate-and-clone with the same failure handling as the other wrappers.
                    pMacro = pMemory != null ? Module1.CloneRenderModeMacro(pMemory) : null;
                    bConstructed = true;
                }
                finally
                {
                    if (!bConstructed)
                    {
                        Module1.delete((void*)pMemory);
                    }
                }
                m_pMacro = (CMacro*)pMacro;
                FunctionAlreadyReturned = true;
            }
            finally
            {
                if (!FunctionAlreadyReturned)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Forwards disposing unchanged.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
        /// <summary>
        /// Returns a fresh wrapper unrelated to this instance.
        /// </summary>
        public CLISetRenderModeMacro Create()
        {
            return new CLISetRenderModeMacro();
        }
        unsafe public static CLISetRenderModeMacro CreateSetMode(int iMode, [MarshalAs(UnmanagedType.U1)] bool bTransparent)
        {
            CLISetRenderModeMacro macro = new CLISetRenderModeMacro();
            if (macro != null)
            {
                // This overload passes the mode together with a transparency flag to
                // CreateRenderModeMacro.
                macro.SetMacro((CMacro*)Module1.CreateRenderModeMacro(iMode, bTransparent));
            }
            return macro;
        }
        unsafe public static CLISetRenderModeMacro CreateSetMode(int iMode)
        {
            CLISetRenderModeMacro macro = new CLISetRenderModeMacro();
            if (macro != null)
            {
                // The single-argument overload uses CreateRenderModeMacroWithValue and passes only
                // the mode.
                macro.SetMacro((CMacro*)Module1.CreateRenderModeMacroWithValue(iMode));
            }
            return macro;
        }
        /// <summary>
        /// bTriangleLine is handed over as the native visible flag, which GetTriangleLineState reads.
        /// </summary>
        unsafe public static CLISetRenderModeMacro CreateShowTriangleLine(int iMode, [MarshalAs(UnmanagedType.U1)] bool bTriangleLine)
        {
            CLISetRenderModeMacro macro = new CLISetRenderModeMacro();
            if (macro != null)
            {
                // The mode is passed together with the flag, so a triangle-line macro also carries
                // a mode value for GetModeType.
                macro.SetMacro((CMacro*)Module1.CreateRenderModeMacroVisible(iMode, bTriangleLine));
            }
            return macro;
        }
        /// <summary>
        /// bBoxLine is handed over as the native enabled flag, which GetBoxLineState reads.
        /// </summary>
        unsafe public static CLISetRenderModeMacro CreateShowBoxLine(int iMode, [MarshalAs(UnmanagedType.U1)] bool bBoxLine)
        {
            CLISetRenderModeMacro macro = new CLISetRenderModeMacro();
            if (macro != null)
            {
                // As with the triangle line, the mode travels with the flag, here as the native
                // enabled flag.
                macro.SetMacro((CMacro*)Module1.CreateRenderModeMacroEnabled(iMode, bBoxLine));
            }
            return macro;
        }
        unsafe public int GetModeType()
        {
            int returnValue = 0;
            CMacro* pMacro = m_pMacro;
            if (pMacro != null)
            {
                // Reads the native mode value. A null macro yields 0, so a result of 0 cannot be
                // told apart from a real mode 0.
                returnValue = Module1.GetRenderModeValue((CSetRenderModeMacro*)pMacro);
            }
            return returnValue;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetTriangleLineState()
        {
            CMacro* pMacro;
            bool returnValue = false;
            pMacro = m_pMacro;
            if (pMacro != null)
            {
                // Reads the native visible flag, which CreateShowTriangleLine sets; false when
                // there is no macro.
                returnValue = Module1.IsRenderModeVisible((CSetRenderModeMacro*)pMacro);
            }
            return returnValue;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetBoxLineState()
        {
            CMacro* pMacro;
            bool returnValue = false;
            pMacro = m_pMacro;
            if (pMacro != null)
            {
                // Reads the native enabled flag, which CreateShowBoxLine sets; false when there is
                // no macro.
                returnValue = Module1.IsRenderModeEnabled((CSetRenderModeMacro*)pMacro);
            }
            return returnValue;
        }
    }
    /// <summary>
    /// Menu macro wrapper with one static factory that swaps in a native menu macro.
    /// </summary>
    public class CLIMenuMacro : CLICMacro
    {
        unsafe public CLIMenuMacro()
        {
            bool FunctionAlreadyReturned = false;
            try
            {
                CMenuMacro* pMemory = (CMenuMacro*)Module1.AllocateMemory(216ul);
                bool bConstructed = false;
                CMenuMacro* pMacro;
                try
                {
                    // Same guarded construction: the block is freed only if CloneMenuMacro throws.
                    pMacro = pMemory != null ? Module1.CloneMenuMacro(pMemory) : null;
                    bConstructed = true;
                }
                finally
                {
                    if (!bConstructed)
                    {
                        Module1.delete((void*)pMemory);
                    }
                }
                m_pMacro = (CMacro*)pMacro;
                FunctionAlreadyReturned = true;
            }
            finally
            {
                if (!FunctionAlreadyReturned)
                {
                    base.Dispose(true);
                }
            }
        }
        /// <summary>
        /// Passes disposing through unchanged.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Returns a new wrapper and ignores this.
        /// </summary>
        public CLIMenuMacro Create()
        {
            return new CLIMenuMacro();
        }
        unsafe public static CLIMenuMacro CreateExchangeHideShow()
        {
            CLIMenuMacro macro = new CLIMenuMacro();
            if (macro != null)
            {
                // Takes no arguments: the native macro from CreateMenuMacro replaces the
                // constructor's clone, and no operation name or values are set on it.
                macro.SetMacro((CMacro*)Module1.CreateMenuMacro());
            }
            return macro;
        }
    }
}
