/*
 * Five named button styles, with underlying values running from 0 to 4.
 */
using System.Windows.Controls;
using System.Windows;

namespace ElviLio.SViewUser
{
    public enum ButtonType
    {
        Normal,
        Icon,
        Text,
        IconText,
        IconTextSimple
    }
}
