/*
 * Part of the SViewFrame control: it hides the read progress bar and defines data types that
 * describe a model assembly tree. AssembleModel copies an SModel hierarchy into a tree of
 * serializable nodes, recursing through the children. Each node holds its own path, its name, its
 * GUID property and the path of its parent. AssemblyModelInfo holds an assembly name, a file type
 * and a user file id, and two delegate types are declared here as well.
 */
#define InputDevice
#define ENABLE_WINDOW_STATE
#define EP
#define BITMAP
#define ANIMATIONDETAILTREE
#define RelatedAssemblies
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Label = System.Windows.Controls.Label;
using Button = System.Windows.Controls.Button;
using RadioButton = System.Windows.Controls.RadioButton;
using CheckBox = System.Windows.Controls.CheckBox;
using MessageBox = System.Windows.MessageBox;
using TabControl = System.Windows.Controls.TabControl;
using UserControl = System.Windows.Controls.UserControl;
using ElviLio.Base;
using M3DCLI;
using System.Reflection;
using AnimationDesignerCLI;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using TeamWorkCLI;
using ElviLio.Base.Utils;
using System.Windows.Controls.Ribbon;
using Newtonsoft.Json;
using Application = System.Windows.Forms.Application;
using Ionic.Zip;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Windows.Interop;
using System.Management;
using System.Windows.Forms;
using System.Collections;
using System.Windows.Controls.Primitives;
using WpfWindow = System.Windows.Window;
using System.Web.UI.WebControls;
using ElviLio.Frame.Conference;
namespace ElviLio.Frame
{
	/// <summary>
	/// SViewFrame.xaml 的交互逻辑
	/// </summary>

	public partial class SViewFrame : UserControl
	{
		private void HideReadProgress()
		{
			// The progress bar may not exist yet, and in that case there is nothing to hide.
			if (poressBarControl != null)
			{
				poressBarControl.Hide();
			}
		}

		/// <summary>
		/// Data-contract serializers write only the members marked DataMember, so the parent is
		/// kept out of the output and linked back only through ParentSvlPath.
		/// </summary>
		[DataContract]
		public class AssembleModel
		{
			private string _svlPath;
			private string _name;
			private AssembleModel _parent;
			private string _parentSvlPath;
			private string _guId;
			private List<AssembleModel> _children = new List<AssembleModel>();

			public AssembleModel(SModel model, AssembleModel parent)
			{
				_parent = parent;
				_svlPath = model.GetSVLPath();
				_name = model.GetName();
				// A root node, built with a null parent, gets a null ParentSvlPath.
				_parentSvlPath = parent?.SvlPath;
				_guId = GetProertyGuid(model);
				// If GetChildren returns null, the node keeps the empty list from the field
				// initializer.
				ArrayList children = model.GetChildren();
				if (children != null)
				{
					// Each child is built with this node as its parent, so one constructor call
					// builds the whole subtree depth first. Cast throws if any element is not an
					// SModel.
					_children = new List<AssembleModel>(children.Cast<SModel>().ToList().Select(child => new AssembleModel(child, this)).ToList());
				}
			}

			/// <summary>
			/// Returns the "GUID" property value, or null when the model has no properties or no
			/// such key.
			/// </summary>
			private string GetProertyGuid(SModel model)
			{
				SProperties properties = model.GetProperties();
				if (properties != null)
				{
					Dictionary<string, string> allProperties = properties.GetAllProperties();
					if (allProperties.ContainsKey("GUID"))
					{
						return allProperties["GUID"];
					}
				}
				return null;
			}

			[DataMember(Name = "SvlPath")]
			public string SvlPath
			{
				get { return _svlPath; }
				set { _svlPath = value; }
			}

			[DataMember(Name = "Name")]
			public string Name
			{
				get { return _name; }
				set { _name = value; }
			}

			[DataMember(Name = "Children")]
			public List<AssembleModel> Children
			{
				get { return _children; }
				set { _children = value; }
			}

			/// <summary>
			/// This property is private and has no DataMember attribute, so the parent reference is
			/// never serialized.
			/// </summary>
			private AssembleModel Parent
			{
				get { return _parent; }
				set { _parent = value; }
			}

			[DataMember(Name = "ParentSvlPath")]
			public string ParentSvlPath
			{
				get { return _parentSvlPath; }
				set { _parentSvlPath = value; }
			}

			[DataMember(Name = "GuId")]
			public string GuId
			{
				get { return _guId; }
				set { _guId = value; }
			}
		}

		public class AssemblyModelInfo
		{
			public string assemblyName;
			public string fileType;
			public string userfile_id;

			public string AssemblyName
			{
				get { return assemblyName; }
				set { assemblyName = value; }
			}

			public string FileType
			{
				get { return fileType; }
				set { fileType = value; }
			}

			public string UserFileID
			{
				get { return userfile_id; }
				set { userfile_id = value; }
			}

			public AssemblyModelInfo()
			{
			}
		}

		public delegate void OptionsChangeEvent();

		private delegate void DelayedHideHandler(object o);
	}
}
