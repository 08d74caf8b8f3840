/*
 * Event argument types that carry no data, one per notification.
 */
using System;

namespace AnimationDesignerCLI
{
    public class SRecordEventArgs : EventArgs
    {
    }
    public class SCurrentTickChangedEventArgs : EventArgs
    {
    }
}
