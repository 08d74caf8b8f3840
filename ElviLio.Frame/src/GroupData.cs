/*
 * Builds the top of the group tree: one root SGroupModel for the given frame, named from the
 * localized "Group" string. It is exposed as a read-only collection holding just that root, so
 * FirstGeneration always has exactly one element.
 */
using ElviLio.Base;
using ElviLio.Base.Native;
using ElviLio.Base.Utils;
using ElviLio.Frame.Net;
using System.Collections.ObjectModel;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;

namespace ElviLio.Frame
{
    public class GroupData
    {
        private readonly ReadOnlyCollection<SGroupModel> _firstGeneration;
        private readonly SGroupModel _rootGroup;

        public GroupData(SViewFrame sviewFrame)
        {
            _rootGroup = new SGroupModel(sviewFrame);
            _firstGeneration = new ReadOnlyCollection<SGroupModel>(new SGroupModel[] { _rootGroup });

            _rootGroup.Name = ElviLio.Base.Utils.ControlResource.FindString("Group");
        }

        public ReadOnlyCollection<SGroupModel> FirstGeneration
        {
            get { return _firstGeneration; }
        }
    }
}
