/*
 * Shows the volume, bounding-box volume and estimated weights of a model in a draggable panel, and
 * feeds a VolumeWeightSet panel of three combos: category, material and density value. At
 * construction, getDensityInfo fills a category list and a material list from a web service and a
 * local custom-density file. Choosing a category filters materials into a temporary list, and that
 * list feeds the value combo. Weights are computed from volumes stored by getVolumeAndWeight, so
 * that method must run before weights are meaningful. The settings panel is built lazily; until it
 * exists, the first material's density is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using M3DCLI;
using SyriNex;
using Newtonsoft.Json.Linq;
using ElviLio.SViewUser;

namespace ElviLio.Frame.UI
{
    /// <summary>
    /// VolumeWeightInfo.xaml 的交互逻辑
    /// </summary>
    public partial class VolumeWeightInfo : UserControl
    {
        /// <summary>
        /// Set on left-button down and cleared on release; while true, mouse moves shift RootGrid's
        /// TranslateTransform.
        /// </summary>
        private bool isDragging;
        private SViewFrame sviewFrame = null;
        private System.Windows.Point startPosition;
        /// <summary>
        /// Categories for cbxDensity; listVolumeWeightChild holds every material;
        /// listVolumeWeightChildTemp holds only the selected category's materials and backs the
        /// material and value combos.
        /// </summary>
        private List<VolumeWeightClass> listVolumeWeight = new List<VolumeWeightClass>();
        private List<VolumeWeightChildClass> listVolumeWeightChild = new List<VolumeWeightChildClass>();
        private List<VolumeWeightChildClass> listVolumeWeightChildTemp = new List<VolumeWeightChildClass>();
        /// <summary>
        /// Both volumes stay in model units, treated as mm³ by the weight formula, so a density
        /// change can recompute weights without measuring the model again.
        /// </summary>
        private double sModelVolume = 0;
        private double boundingBoxVolume = 0;
        /// <summary>
        /// Replaced on every getSviewMeasureUnit call; callers use the returned object.
        /// </summary>
        private MeasureUnitClass measureUnitClass = null;

        /// <summary>
        /// Stays null until VolumeWeightSet_Initialize runs; getWeightAndBox uses that null to fall
        /// back to the first material.
        /// </summary>
        public VolumeWeightSet volumeWeightSet = null;

        public VolumeWeightInfo(SViewFrame sview)
        {
            InitializeComponent();
            sviewFrame = sview;
            // Density data is loaded here, so constructing the panel performs the service request
            // and file read.
            getDensityInfo();
        }

        public void getVolumeWeightdata()
        {
            // Only Hidden is turned visible; a Collapsed panel is left as it is.
            if (sviewFrame.volumeWeightInfo.Visibility.Equals(Visibility.Hidden))
            {
                sviewFrame.volumeWeightInfo.Visibility = Visibility.Visible;
            }

            // The last selected model takes precedence; with nothing selected, the top model is
            // measured.
            SModel sModelTemp = sviewFrame.viewControl.GetTopModel();
            if (sviewFrame.viewControl.Selector.GetModels().Count != 0)
            {
                sModelTemp = sviewFrame.viewControl.Selector.GetModels().LastOrDefault();
            }

            getVolumeAndWeight(sModelTemp);
        }

        private void getVolumeAndWeight(SModel sModelArg)
        {
            // Math.Abs keeps the stored volume non-negative whatever sign GetVolume returns, so
            // weights are never negative.
            sModelVolume = Math.Abs(sModelArg.GetVolume());
            MeasureUnitClass sModelVolumeClass = getSviewMeasureUnit(sModelVolume);
            tbVolume.Text = sModelVolumeClass.ConvertVolume.ToString("f3") + sModelVolumeClass.UnitStyle;

            BoundingBox boundingBox = sModelArg.GetTotalWorldBoundingBox();
            Vector3 vecMax = boundingBox.m_max;
            Vector3 vecMin = boundingBox.m_min;
            // Axis-aligned world box volume, e.g. max (10,20,5) and min (0,0,0) give 10·20·5 =
            // 1000.
            boundingBoxVolume = (vecMax.m_x - vecMin.m_x) * (vecMax.m_y - vecMin.m_y) * (vecMax.m_z - vecMin.m_z);
            MeasureUnitClass boundingBoxClass = getSviewMeasureUnit(boundingBoxVolume);
            tbBoxVolume.Text = boundingBoxClass.ConvertVolume.ToString("f3") + boundingBoxClass.UnitStyle;

            // Weights read the two volume fields set just above, so this call must come last.
            getWeightAndBox();
        }

        /// <summary>
        /// Before the settings panel exists, the first density entry is used; with no entry (no
        /// service and no custom density) no weight is shown. After that, the current combo
        /// selections are used, and with no material selected no weight is shown.
        /// </summary>
        private void getWeightAndBox()
        {
            string sDensityName = "";
            double densityValue = 0;
            if (volumeWeightSet == null)
            {
                if (listVolumeWeightChild.Count == 0)
                {
                    return;
                }
                sDensityName = listVolumeWeightChild[0].DensityChildName;
                densityValue = listVolumeWeightChild[0].DensityValue;
            }
            else
            {
                if (volumeWeightSet.cbxDensityChild.SelectedValue == null)
                {
                    tbWeight.Text = tbBoxWeight.Text = "";
                    return;
                }
                string strDensityId = volumeWeightSet.cbxDensityChild.SelectedValue.ToString();
                // The name is looked up in the full material list by child id; if that id occurs
                // more than once, the last entry's name is shown.
                sDensityName = listVolumeWeightChild.Where(a => a.DensityChildId == strDensityId).LastOrDefault().DensityChildName;
                // The value combo's SelectedValuePath is DensityValue, so its selection is the
                // density number, round-tripped through ToString and Parse.
                densityValue = double.Parse(volumeWeightSet.cbxDensityValue.SelectedValue.ToString());
            }

            // Dividing mm³ by 10⁹ gives m³, so the density acts as kg per m³. Example: 1,000,000
            // mm³ → 0.001 m³, × 7850 → "7.850kg".
            double tempWeight = sModelVolume / Math.Pow(10, 9) * densityValue;
            tbWeight.Text = "(" + sDensityName + ")" + tempWeight.ToString("f3") + "kg";
            // Below 0.001 kg the value is shown in grams instead, e.g. 0.0005 kg → "0.500g".
            if (tempWeight < 0.001)
            {
                tempWeight *= 1000;
                tbWeight.Text = "(" + sDensityName + ")" + tempWeight.ToString("f3") + "g";
            }

            // The bounding box uses the same density and the same gram switch, so it is an upper
            // estimate for the same material.
            double boxWeight = boundingBoxVolume / Math.Pow(10, 9) * densityValue;
            tbBoxWeight.Text = "(" + sDensityName + ")" + boxWeight.ToString("f3") + "kg";
            if (boxWeight < 0.001)
            {
                boxWeight *= 1000;
                tbBoxWeight.Text = "(" + sDensityName + ")" + boxWeight.ToString("f3") + "g";
            }
        }

        /// <summary>
        /// 获取sview的单位制
        /// </summary>
        /// <param name="sVolume">体积数值</param>
        private MeasureUnitClass getSviewMeasureUnit(double sVolume)
        {
            // The unit code comes from the viewer parameters; codes 0, 1 and any unknown value
            // display mm³.
            measureUnitClass = new MeasureUnitClass();
            int measureUnit = sviewFrame.viewControl.GetParameters().MeasureUnit;
            double convert;
            string style;
            // Each divisor is the cube of the unit length in mm. Example: 2,000,000 mm³ under code
            // 2 → ÷1000 → 2000.000 cm³; one in³ is 25.4³ = 16387.064 mm³.
            switch (measureUnit)
            {
                case 0:
                case 1:
                    convert = 1;
                    style = " mm³";
                    break;
                case 2:
                    convert = Math.Pow(10, 3);
                    style = " cm³";
                    break;
                case 3:
                    convert = Math.Pow(10, 9);
                    style = " m³";
                    break;
                case 4:
                    convert = Math.Pow(25.4, 3);
                    style = " in³";
                    break;
                case 5:
                    convert = Math.Pow(304.8, 3);
                    style = " ft³";
                    break;
                default:
                    convert = 1;
                    style = " mm³";
                    break;
            }

            // Rounding to three places means tiny volumes in large units show zero, e.g. 1000 mm³
            // in m³ is 10⁻⁶ → 0.000. Weights are unaffected, since they use the raw volume.
            measureUnitClass.ConvertVolume = Math.Round(sVolume / convert, 3);
            measureUnitClass.UnitStyle = style;

            return measureUnitClass;
        }

        public void getDensityInfo()
        {
            VolumeWeightClass vw = null;
            VolumeWeightChildClass vwChild = null;
            // Clearing first makes a repeated call rebuild both lists rather than append to them.
            listVolumeWeight.Clear();
            listVolumeWeightChild.Clear();
            string responseText = PostData.HttpGet("https://density-service.example/service/material/getDensity");
            // Offline the request gives no text, and only the custom entries are listed.
            JObject serviceVolumeWeightJson = string.IsNullOrEmpty(responseText) ? new JObject() : JObject.Parse(responseText);
            // Success requires a "return" field equal to "0"; anything else leaves only custom
            // entries.
            if (serviceVolumeWeightJson["return"] != null && "0" == serviceVolumeWeightJson["return"].ToString())
            {
                // Expected shape: a "list" of categories, each with id, name and a children array
                // of id, name and densityValue.
                JArray volumeWeightJson = JArray.Parse(serviceVolumeWeightJson["list"].ToString());

                if (volumeWeightJson.Count > 0)
                {
                    for (int i = 0; i <= volumeWeightJson.Count - 1; i++)
                    {
                        vw = new VolumeWeightClass();
                        JObject volumeWeightChildJson = JObject.Parse(volumeWeightJson[i].ToString());
                        string densityId = volumeWeightChildJson["id"].ToString();
                        string densityName = volumeWeightChildJson["name"].ToString();
                        // A category with no children is still added, so its material combo ends
                        // up empty.
                        JArray volumeWeightChildArray = JArray.Parse(volumeWeightChildJson["children"].ToString());
                        if (volumeWeightChildArray.Count > 0)
                        {
                            for (int j = 0; j <= volumeWeightChildArray.Count - 1; j++)
                            {
                                vwChild = new VolumeWeightChildClass();
                                JObject volumeWeightChildJsonInfo = JObject.Parse(volumeWeightChildArray[j].ToString());
                                string childId = volumeWeightChildJsonInfo["id"].ToString();
                                string childName = volumeWeightChildJsonInfo["name"].ToString();
                                string childDensityValue = volumeWeightChildJsonInfo["densityValue"].ToString();

                                vwChild.DensityId = densityId;
                                vwChild.DensityChildId = childId;
                                vwChild.DensityChildName = childName;
                                // double.Parse uses the current culture, so the decimal separator
                                // in the data must match it.
                                vwChild.DensityValue = double.Parse(childDensityValue);
                                listVolumeWeightChild.Add(vwChild);
                            }
                        }

                        vw.DensityId = densityId;
                        vw.DensityName = densityName;
                        listVolumeWeight.Add(vw);
                    }
                }
            }

            //增加空/自定义
            string fileName = AppDomain.CurrentDomain.BaseDirectory + "CustomDensity.bin";
            // Each line of the file reads "id|name|value". A custom category with id "1" is put
            // first unless the service already returned one with that name.
            if (File.Exists(fileName))
            {
                if (listVolumeWeight.Where(a => a.DensityName == "自定义").Count() == 0)
                {
                    vw = new VolumeWeightClass();
                    // Id "1" is what VolumeWeightSet_cbxDensity_SelectionChanged checks to enable
                    // edit and delete.
                    vw.DensityId = "1";
                    vw.DensityName = "自定义";
                    listVolumeWeight.Insert(0, vw);
                }

                string[] customDensityArray = File.ReadAllLines(fileName);
                // Walking backwards while inserting at index 0 keeps file order at the front.
                // Lines A, B insert B then A, giving A, B, then service entries, so the fallback
                // density is the file's first line.
                for (int i = customDensityArray.Length - 1; i >= 0; i--)
                {
                    string[] customDensity = customDensityArray[i].Split('|');
                    vwChild = new VolumeWeightChildClass();
                    vwChild.DensityId = "1";
                    vwChild.DensityChildId = customDensity[0];
                    vwChild.DensityChildName = customDensity[1];
                    vwChild.DensityValue = double.Parse(customDensity[2]);
                    listVolumeWeightChild.Insert(0, vwChild);
                }
            }

            if (volumeWeightSet != null)
            {
                // The same list instance is rebound after being refilled; assigning an unchanged
                // reference would not refresh the combo.
                volumeWeightSet.cbxDensity.ItemsSource = null;  //置空，清除原有值
                volumeWeightSet.cbxDensity.ItemsSource = listVolumeWeight;
                volumeWeightSet.cbxDensity.DisplayMemberPath = "DensityName";
                volumeWeightSet.cbxDensity.SelectedValuePath = "DensityId";
                // Index 0 selects the first category, which is the custom one whenever the file
                // exists.
                volumeWeightSet.cbxDensity.SelectedIndex = 0;
            }
        }

        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            // Open shows the details grid and rounds only the top corners so the title joins it;
            // closed rounds all four.
            if (buttonOpen.IsChecked == false)
            {
                gridMore.Visibility = Visibility.Visible;
                borderTitle.CornerRadius = new CornerRadius(10, 10, 0, 0);
                imageOpen.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_trainning_steptipbox_close.png"));
            }
            else
            {
                gridMore.Visibility = Visibility.Hidden;
                borderTitle.CornerRadius = new CornerRadius(10, 10, 10, 10);
                imageOpen.Source = new BitmapImage(new Uri("pack://application:,,,/SViewFrame;Component/image/sview_trainning_steptipbox_open.png"));
            }
        }

        /// <summary>
        /// Only hides the panel; getVolumeWeightdata shows it again.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            sviewFrame.volumeWeightInfo.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The settings panel is built on first use and reused afterwards.
        /// </summary>
        private void WeightSetting_Click(object sender, RoutedEventArgs e)
        {
            VolumeWeightSet_Initialize();
            volumeWeightSet.Visibility = Visibility.Visible;
        }

        private void DockPanel_MouseMove(object sender, MouseEventArgs e)
        {
            UIElement ui = sender as UIElement;
            if (isDragging && ui != null)
            {
                // Positions are taken relative to Parent; RootGrid's RenderTransform must be a
                // TranslateTransform, since the cast result is used unchecked.
                System.Windows.Point mousePosition = e.GetPosition(Parent as UIElement);
                TranslateTransform transform = RootGrid.RenderTransform as TranslateTransform;
                // Example: pressing at (100,50) with offset (20,10) stores start (80,40); moving
                // to (130,70) sets the offset to (50,30).
                transform.X = mousePosition.X - startPosition.X;
                transform.Y = mousePosition.Y - startPosition.Y;
                // Capture keeps move events arriving when the pointer leaves the title area during
                // a fast drag.
                ui.CaptureMouse();
            }
        }

        private void DockPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            isDragging = true;
            UIElement ui = sender as UIElement;
            startPosition = e.GetPosition((Parent as UIElement));
            TranslateTransform transform = RootGrid.RenderTransform as TranslateTransform;
            startPosition.X -= transform.X;
            startPosition.Y -= transform.Y;
            ui.CaptureMouse();
        }

        private void DockPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag; later moves no longer shift the panel.
            isDragging = false;
            UIElement ui = sender as UIElement;
            ui.ReleaseMouseCapture();
        }

        public void VolumeWeightSet_Initialize()
        {
            // Only the first call builds and hides the panel; later calls leave the combos and
            // their selections untouched.
            if (volumeWeightSet == null)
            {
                volumeWeightSet = new VolumeWeightSet(sviewFrame, this);
                sviewFrame.gridBottomCallout.Children.Add(volumeWeightSet);
                volumeWeightSet.Visibility = Visibility.Hidden;

                // Binds the shared category list; getDensityInfo later refills this same instance
                // and rebinds it.
                volumeWeightSet.cbxDensity.ItemsSource = listVolumeWeight;
                volumeWeightSet.cbxDensity.DisplayMemberPath = "DensityName";
                volumeWeightSet.cbxDensity.SelectedValuePath = "DensityId";
                volumeWeightSet.cbxDensity.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Hides the panel, then recomputes weights from the combo selections and the stored
        /// volumes; the model is not measured again.
        /// </summary>
        public void VolumeWeightSet_Confirm()
        {
            VolumeWeightSet_Cancel();
            getWeightAndBox();
        }

        public void VolumeWeightSet_Cancel()
        {
            volumeWeightSet.Visibility = Visibility.Hidden;
        }

        public void VolumeWeightSet_cbxDensity_SelectionChanged()
        {
            // With no category selected, the material combo keeps its previous items.
            if (volumeWeightSet.cbxDensity.SelectedValue != null)
            {
                string selectDensityId = volumeWeightSet.cbxDensity.SelectedValue.ToString();
                // Clear empties the list the material combo is still bound to, just before a newly
                // filtered list replaces it.
                listVolumeWeightChildTemp.Clear();
                listVolumeWeightChildTemp = listVolumeWeightChild.Where(a => a.DensityId == selectDensityId).ToList();

                volumeWeightSet.cbxDensityChild.ItemsSource = listVolumeWeightChildTemp;
                volumeWeightSet.cbxDensityChild.DisplayMemberPath = "DensityChildName";
                volumeWeightSet.cbxDensityChild.SelectedValuePath = "DensityChildId";
                volumeWeightSet.cbxDensityChild.SelectedIndex = 0;

                if (selectDensityId.Equals("1"))
                {
                    volumeWeightSet.btnEdit.IsEnabled = true;
                    volumeWeightSet.btnDel.IsEnabled = true;
                }
                else
                {
                    volumeWeightSet.btnEdit.IsEnabled = false;
                    volumeWeightSet.btnDel.IsEnabled = false;
                }
            }
        }

        public void VolumeWeightSet_cbxDensityChild_SelectionChanged()
        {
            if (volumeWeightSet.cbxDensityChild.SelectedValue != null)
            {
                string selectDensityChildId = volumeWeightSet.cbxDensityChild.SelectedValue.ToString();

                // Only entries with the selected child id are offered, normally one, so index 0
                // carries that material's density. The Where query is deferred over
                // listVolumeWeightChildTemp.
                volumeWeightSet.cbxDensityValue.ItemsSource = listVolumeWeightChildTemp.Where(a => a.DensityChildId == selectDensityChildId);
                volumeWeightSet.cbxDensityValue.DisplayMemberPath = "DensityValue";
                volumeWeightSet.cbxDensityValue.SelectedValuePath = "DensityValue";
                volumeWeightSet.cbxDensityValue.SelectedIndex = 0;
            }
        }
    }

    /// <summary>
    /// Carries a converted, rounded volume and its unit suffix from getSviewMeasureUnit to the text
    /// boxes.
    /// </summary>
    internal class MeasureUnitClass
    {
        public double ConvertVolume
        {
            get;
            set;
        }

        public string UnitStyle
        {
            get;
            set;
        }
    }
}
