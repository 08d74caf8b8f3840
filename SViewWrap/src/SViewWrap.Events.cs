/*
 * Forwards the viewer control's load, mouse, view-restore, move, operation, selection, open,
 * action and command events to the native document, one handler per event, each keeping its
 * arguments in their order. The example host reads these back through DocumentEvents.Received as
 * strings, and waits for one starting with FileLoadEnd( before it selects a part.
 */
using System;

/// <summary>
/// The wrapper's event handlers, subscribed by AddEvents. Each passes the viewer's event on to the
/// native document through DocumentEvents, as SViewControl_FullScreenEvent does: the pointer is read
/// once into a local, and with no document set the event is dropped. Booleans go as shorts, 1 or 0.
/// </summary>
public partial class SViewWrap
{
    unsafe private void SViewControl_FileLoadBeginEvent(object sender, EventArgs eventArgs)
    {
        // Copying the field first means the null test and the call use the same pointer value,
        // even if the document is replaced between them.
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireFileLoadBegin(doc_);
    }

    unsafe private void SViewControl_FileLoadingEvent(object sender, EventArgs eventArgs)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireFileLoading(doc_);
    }

    /// <summary>
    /// The load-end info string goes through unchanged, and this is the event the example host
    /// waits for, so while no document is set that host keeps polling.
    /// </summary>
    unsafe private void SViewControl_FileLoadEndEvent(object sender, string loadEndEventInfo)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireFileLoadEnd(doc_, loadEndEventInfo);
    }

    /// <summary>
    /// Mouse coordinates arrive as strings and are passed on as text, without being parsed.
    /// </summary>
    unsafe private void SViewControl_RightMouseDownEvent(object sender, string mouseX, string mouseY)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireRightMouseDown(doc_, mouseX, mouseY);
    }

    unsafe private void SViewControl_RestoreViewEvent(object sender, EventArgs eventArgs)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireRestoreView(doc_);
    }

    unsafe private void SViewControl_MouseHoverEvent(object sender, string mouseX, string mouseY)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireMouseHover(doc_, mouseX, mouseY);
    }

    unsafe private void SViewControl_LeftMouseDownEvent(object sender, string mouseX, string mouseY)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireLeftMouseDown(doc_, mouseX, mouseY);
    }

    /// <summary>
    /// Unlike the load and mouse handlers above, this one and those after it take no sender, so
    /// their signatures carry only the event's own data.
    /// </summary>
    unsafe private void SViewControl_ModelMoveEndEvent(string type, string materixInfo)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireModelMoveEnd(doc_, type, materixInfo);
    }

    unsafe private void SViewControl_OperationChangedEndEvent(string iD, string type, string action, bool isSuccess)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireOperationChangedEnd(doc_, iD, type, action, (short)(isSuccess ? 1 : 0));
    }

    unsafe private void SViewControl_OnModelSelectedEndEvent(string rootName, string svlPath, bool isSelected)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireModelSelectedEnd(doc_, rootName, svlPath, (short)(isSelected ? 1 : 0));
    }

    /// <summary>
    /// The view ID is the one integer argument, and it goes through unconverted.
    /// </summary>
    unsafe private void SViewControl_OnOpenFinished(int viewID, string fileUrl, string modelID)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireOpenFinished(doc_, viewID, fileUrl, modelID);
    }

    unsafe private void SViewControl_OnActionBefore(string ret)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireActionBefore(doc_, ret);
    }

    unsafe private void SViewControl_OnActionAfter(string ret)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireActionAfter(doc_, ret);
    }

    unsafe private void SViewControl_OnCommandBefore(string ret)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireCommandBefore(doc_, ret);
    }

    unsafe private void SViewControl_OnCommandAfter(string ret)
    {
        CSViewForWindowsDoc* doc_ = m_document;
        if (doc_ != null) DocumentEvents.FireCommandAfter(doc_, ret);
    }
}
