/*
 * A floating, draggable panel that shows either a read-only property grid for a selected model or
 * a plain text list for a hot spot. A selector listener, registered by AddSViewSelector, calls
 * SetModelProerty when a model is added to the selection or when the selection clears, but only
 * while IsShowProperty is true. SetModelProerty fetches a string of ';;'-separated 'key::value'
 * entries from the native viewer. SetProertyString then sorts those entries into Property,
 * Geometry and Modeling categories and rebuilds the grid. SetHotSpotString parses the same format
 * into text lines for SetPropertyInfo.
 */
using ElviLio.Base;
using ElviLio.Base.Utils;
using ElviLio.SViewExtension.UserDefinedAttribute;
using M3DCLI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace ElviLio.Frame
{
    /// <summary>
    /// PropertyInfo.xaml 的交互逻辑
    /// </summary>
    public partial class PropertyInfo : UserControl
    {
        /// <summary>
        /// Holds the properties added at run time to ModelPropertyData. SetProertyString empties it
        /// before each rebuild, so entries from the previous model do not carry over.
        /// </summary>
        DynamicPropertyManager<ModelPropertyData> modelPropertyManager;
        /// <summary>
        /// The grid orders categories by these names. The order takes effect only for categories
        /// whose display names, read from resources at 312-314, match these strings.
        /// </summary>
        [CategoryOrderAttribute("属性", 0)]
        [CategoryOrderAttribute("几何", 1)]
        [CategoryOrderAttribute("造型", 2)]
        public class ModelPropertyData
        {
            /// <summary>
            /// It declares no properties of its own. At 324 each key is looked up among its
            /// descriptor properties, and any key not found there is added through
            /// modelPropertyManager.
            /// </summary>
            public ModelPropertyData()
            {
            }
        }

        public class GlobalizedDisplayNameAttribute : DisplayNameAttribute
        {
            /// <summary>
            /// The argument is a resource key, not display text: the shown name is that resource's
            /// string. FindResource throws if no resource with that key exists.
            /// </summary>
            public GlobalizedDisplayNameAttribute(string displayName) : base(Application.Current.FindResource(displayName).ToString())
            {
                
            }
        }

        #region 内部类

        /// <summary>
        /// Bridges selection events from the viewer's Selector to this panel, using the panel's
        /// sviewControl and IsShowProperty.
        /// </summary>
        private class SViewSelector : Selector.Listener
        {
            private PropertyInfo info;
            public SViewSelector(PropertyInfo infoValue)
            {
                info = infoValue;
            }
            /// <summary>
            /// Only SModel shapes that are not also SImage refresh the panel. Any other shape, or a
            /// panel with IsShowProperty off, leaves the current content unchanged.
            /// </summary>
            public override void OnAddShape(Selector selector, SShape shape)
            {
                if (shape is SModel
                    &&!(shape is SImage)
                    && info.IsShowProperty)
                {
                    info.SetModelProerty(info.sviewControl.GetNViewer(), ((SModel)shape).GetID());
                }
            }
            /// <summary>
            /// On a clear, the panel falls back to the top model's properties. This happens only
            /// when a top model exists, the selector still reports shapes, and the last of them is
            /// not an SImage.
            /// </summary>
            public override void OnClear(Selector selector)
            {
                if (info.sviewControl.GetTopModel() != null)
                {
                    if (selector.GetShapes().Count > 0)
                    {
                        if (!(selector.GetShapes().Last() is SImage) && info.IsShowProperty)
                        {
                            info.SetModelProerty(info.sviewControl.GetNViewer(), info.sviewControl.GetTopModel().GetID());
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Set only in AddSViewSelector, from the frame's viewControl. The listener and the
        /// finalizer both read it, so it is null until that call.
        /// </summary>
        private SViewControl sviewControl = null;
        private SViewSelector selector = null;

        private SViewFrame sviewFrame = null;
        /// <summary>
        /// Gates the selector listener: while false, selection changes do not refresh the grid.
        /// SetProertyString switches it back to true.
        /// </summary>
        private bool _isShowProperty = true;

        public PropertyInfo(SViewFrame sview)
        {
            InitializeComponent();
            sviewFrame = sview;

            modelPropertyManager = new DynamicPropertyManager<ModelPropertyData>();
        }

        /// <summary>
        /// Needs the frame's viewControl to exist already. It stores the listener so that the
        /// finalizer can unregister it.
        /// </summary>
        public void AddSViewSelector()
        {
            sviewControl = sviewFrame.viewControl;
            selector = new SViewSelector(this);
            sviewControl.Selector.AddListener(selector);
        }

        /// <summary>
        /// Unregisters the listener from the selector if one was added, so the selector stops
        /// calling into this panel.
        /// </summary>
        ~PropertyInfo()
        {
            if (selector != null)
            {
                sviewControl.Selector.RemoveListener(selector);
                selector = null;
            }
        }

        /// <summary>
        /// An unchecked button expands the details grid and rounds only the title's top corners, so
        /// the title joins the grid below. A checked button collapses the grid and rounds all four
        /// corners.
        /// </summary>
        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            if (buttonOpen.IsChecked== false)
            {
                gridMore.Visibility = Visibility.Visible;
                borderTitle.CornerRadius = new CornerRadius(10.0, 10.0, 0.0, 0.0);
                imageOpen.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_trainning_steptipbox_close.png", UriKind.Absolute));
                
            }
            else
            {
                gridMore.Visibility = Visibility.Collapsed;
                borderTitle.CornerRadius = new CornerRadius(10.0, 10.0, 10.0, 10.0);
                imageOpen.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_trainning_steptipbox_open.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// The native viewer returns every property of the shape as one string, and the grid view
        /// formats it.
        /// </summary>
        public void SetModelProerty(M3DCLI.Viewer viewer,  UInt64 shapeID)
        {
            string properties = M3DCLI.ViewNatives.GetProperties(viewer, shapeID);
            SetProertyString(properties);
        }

        /// <summary>
        /// Switches to text mode: the grid is hidden and the stack panel is shown. Null or empty
        /// content resets the title to the ModelName resource and clears the lines.
        /// </summary>
        public void SetHotSpotString(string content)
        {
            stackpanel.Visibility = Visibility.Visible;
            _propertyGrid.Visibility = Visibility.Collapsed;
            border.Visibility = Visibility.Visible;
            if (string.IsNullOrEmpty(content))
            {
                this.labelTitle.Text = ControlResource.FindString("ModelName");
                this.stackpanel.Children.Clear();
                return;
            }
            List<string> listInfo = new List<string>();
            // Entries without '::' are kept as they are. For example, 'Pump;;Flow::20' gives the
            // lines 'Pump' and 'Flow:20'.
            string[] propertiesArr = content.Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string value in propertiesArr)
            {
                if (!value.Contains("::"))
                {
                    listInfo.Add(value);
                    continue;
                }
                string[] temp = value.Split(new string[] { "::" }, StringSplitOptions.None);
                // Only the first two parts are kept, so 'a::b::c' becomes 'a:b'.
                string newString = string.Format("{0}:{1}", temp[0], temp[1]);
                listInfo.Add(newString);
            }
            SetPropertyInfo(listInfo);
        }
        /// <summary>
        /// Changes the caller's list: its first entry becomes the title and is removed, and each
        /// remaining entry becomes a wrapped black 200-wide line. A null or empty list only clears
        /// the lines and leaves the title as it was.
        /// </summary>
        public void SetPropertyInfo(List<string> listInfo)
        {   
            this.stackpanel.Children.Clear();
            if (listInfo == null || listInfo.Count == 0)
            {
                return;
            }
            this.labelTitle.Text = listInfo[0];
            // With a single entry, the title is set and no lines are shown.
            if (listInfo.Count == 1)
            {
                return;
            }
            listInfo.RemoveAt(0);
            foreach (string value in listInfo)
            {
                TextBlock textblock = new TextBlock();
                textblock.Text = value;
                textblock.Width = 200;
                textblock.Margin = new Thickness(10, 10, 0, 0);
                textblock.Foreground = new SolidColorBrush(Colors.Black);
                textblock.TextWrapping = TextWrapping.Wrap;
                this.stackpanel.Children.Add(textblock);
            }
        }

        /// <summary>
        /// 通过名称赛选属性
        /// </summary>
        public void SetProertyString(string peroperties)
        {
            // Switches to grid mode, the reverse of the visibility changes in SetHotSpotString.
            stackpanel.Visibility = Visibility.Collapsed;
            _propertyGrid.Visibility = Visibility.Visible;
            border.Visibility = Visibility.Collapsed;
            this.labelTitle.Text = ControlResource.FindString("Property");
            _isShowProperty = true;
            string[] propertiesArr = peroperties.Split(new string[] { ";;" }, StringSplitOptions.RemoveEmptyEntries);
            string layer = ControlResource.FindString("LayerName");
            string area = ControlResource.FindString("Area");
            string volume = ControlResource.FindString("Volume");
            // Unlike most keys, ID, PlaceID and ProtoTypeID are fixed strings rather than resource
            // lookups, so they match only those exact spellings.
            string id = "ID";
            string pointcoordinates = ControlResource.FindString("PointCoordinates");
            string length = ControlResource.FindString("Length");
            string center = ControlResource.FindString("Center");
            string radius = ControlResource.FindString("radius");
            string arclength = ControlResource.FindString("ArcLength");
            string placeID = "PlaceID";
            string prototypeID = "ProtoTypeID";
            string playcolor = ControlResource.FindString("PlayColor");
            string numberofsubmodels = ControlResource.FindString("NumberOfSubmodels");
            string numberofinstances = ControlResource.FindString("NumberOfInstances");
            string numberofviews = ControlResource.FindString("NumberOfViews");
            string numberofpmi = ControlResource.FindString("NumberOfPMI");
            string numberoflod0patches = ControlResource.FindString("NumberOfLOD0Patches");
            string numberoflod1patches = ControlResource.FindString("NumberOfLOD1Patches");
            // Keys that match a localized geometry name go to Geometry and keys that match a
            // modeling name go to Modeling. Every other key goes to Property. The incoming key
            // text must therefore match the current resource strings.
            List<string> strGeometry = new List<string>()
            {
                area,volume,pointcoordinates,length,center,radius,arclength
            };
            List<string> strModeling = new List<string>()
            {
                id,placeID,prototypeID,playcolor,numberofsubmodels,numberofinstances,numberofviews,numberofpmi,numberoflod0patches,
                 numberoflod1patches
            };

            Dictionary<string, string> attributes = new Dictionary<string, string>();
            Dictionary<string, string> geometry = new Dictionary<string, string>();
            Dictionary<string, string> model = new Dictionary<string, string>();


            foreach (string value in propertiesArr)
            {
                if (!value.Contains("::"))
                {
                    continue;
                }
                string[] temp = value.Split(new string[] { "::" }, StringSplitOptions.None);
                // Entries with more than one '::' split into three or more parts and are skipped,
                // as are entries without '::' at all.
                if (temp.Length == 2)
                {
                    string key = temp.First();
                    if (strModeling.Contains(key))
                    {
                        // Add throws on a repeated modeling or geometry key. Plain attributes use
                        // the indexer at 306, so a later value replaces an earlier one.
                        model.Add(key, temp.Last());
                        if (key.Equals(id))
                        {
                            SUserDefinedAttributeManager attrManager = SUserDefinedAttributeManager.GetUserDefinedAttributeManager();
                            // Convert.ToInt32 throws if the ID value is not numeric or falls
                            // outside the Int32 range.
                            Dictionary<string, SUserDefinedAttribute> attrMap = attrManager.GetInstanceAttributes(Convert.ToInt32(temp.Last()));
                            if (attrMap != null)
                            {
                                foreach (KeyValuePair<string, SUserDefinedAttribute> item in attrMap)
                                {
                                    // User-defined attributes go into the same dictionary as plain
                                    // attributes; a plain attribute of the same name is kept.
                                    if (!attributes.ContainsKey(item.Key))
                                        attributes.Add(item.Key, item.Value.attributeValue);
                                }
                            }
                        }
                    }
                    else if (strGeometry.Contains(key))
                    {
                        geometry.Add(key, temp.Last());
                    }
                    else
                    {
                        // The indexer also overwrites a user-defined attribute of the same name
                        // that was merged earlier.
                        attributes[key] = temp.Last();
                    }
                }
            }
                // The grid is rebuilt once after all entries have been sorted.
                Dictionary<string, Dictionary<string, string>> infomation = new Dictionary<string, Dictionary<string, string>>();
                infomation.Add(ControlResource.FindString("Property"), attributes);
                infomation.Add(ControlResource.FindString("Geometry"), geometry);
                infomation.Add(ControlResource.FindString("Modeling"), model);

                // Clears the previous model's dynamic properties before the new ones are added.
                modelPropertyManager.RemoveAllProperties();

                ModelPropertyData data = new ModelPropertyData();
                var properties = TypeDescriptor.GetProperties(data);
                foreach (var item in infomation)
                {
                    foreach (var item0 in item.Value)
                    {
                        // A key that ModelPropertyData already exposes has its value set. Any
                        // other key becomes a new read-only string property in its category, and
                        // its getter returns the captured value.
                        if (properties[item0.Key] != null)
                        {
                            properties[item0.Key].SetValue(data, item0.Value);
                            string s = properties[item0.Key].GetValue(data).ToString();
                        }
                        else
                        {
                            List<Attribute> attrList = new List<Attribute>();
                            var category = new CategoryAttribute(item.Key);
                            var isReadOnly = new ReadOnlyAttribute(true);
                            attrList.Add(category);
                            attrList.Add(isReadOnly);
                            modelPropertyManager.Properties.Add(
                                DynamicPropertyManager<ModelPropertyData>.CreateProperty<ModelPropertyData, string>
                                 (item0.Key, item0.Value, t => item0.Value, attrList.ToArray()));
                        }
                    }
                }

                // SelectedObject is assigned only after all properties exist, so the grid shows
                // the full set. The grid then starts with every entry collapsed.
                _propertyGrid.NameColumnWidth = 80;
                _propertyGrid.SelectedObject = data;
                this._propertyGrid.CollapseAllProperties();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing is delegated to the frame's assembly view control. With no frame, the click
            // does nothing.
            sviewFrame?.GetAssemblyViewControl().CloseShowPorperty();
        }

        public bool IsShowProperty
        {
            get { return _isShowProperty; }
            set { _isShowProperty = value; }
        }
        /// <summary>
        /// Drag state: startPosition stores the pointer position minus the current translation, so
        /// that dragging keeps the offset where the panel was grabbed.
        /// </summary>
        private bool isDragging = false;
        private Point startPosition;
        private void DockPanel_MouseMove(object sender, MouseEventArgs e)
        {
            var target = sender as UIElement;
            if (isDragging && target != null)
            {
                // The new translation is the pointer position relative to the parent minus the
                // stored offset. For example, a press at (300,120) with a translation of (50,20)
                // stores (250,100), and a move to (310,130) gives a translation of (60,30).
                Point p = e.GetPosition(this.Parent as UIElement);
                var tt = this.RootGrid.RenderTransform as TranslateTransform;
                tt.X = p.X - startPosition.X;
                tt.Y = p.Y - startPosition.Y;
                // Capturing the mouse keeps move events coming after the pointer leaves the title
                // panel during a fast drag.
                target.CaptureMouse();
            }
        }

        private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isDragging = true;
            var target = sender as UIElement;
            startPosition = e.GetPosition(this.Parent as UIElement);
            // RootGrid's RenderTransform must be a TranslateTransform here and in the mouse-move
            // handler.
            var tt = this.RootGrid.RenderTransform as TranslateTransform;
            startPosition.X -= tt.X;
            startPosition.Y -= tt.Y;
            target.CaptureMouse();
        }

        private void DockPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag and releases the capture taken on press, so that other elements
            // receive mouse input again.
            isDragging = false;
            var target = sender as UIElement;
            target.ReleaseMouseCapture();
        }

    }
}
