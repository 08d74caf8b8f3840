/*
 * Builds the Ribbon of an SViewFrame from menu configuration and wires up its commands, shortcut
 * keys, language resources and sliders. readToolControlData runs the sequence. The plugin manager
 * loads Menu.xml, and a command-to-shortcut dictionary is read from the designer parameters. Then
 * the application menu, the tabs and groups, and the quick access toolbar are built recursively
 * from LocalApplication and LocalControl lists. Built controls get a data object as DataContext
 * holding label, image URIs and a command from SViewCommandManager, are registered by name on the
 * Ribbon, and may add a KeyBinding to the frame. Fields hold the current parent container during
 * each recursive build.
 */
using ElviLio.Base;
using ElviLio.PluginBase;
using System.Windows.Controls.Ribbon;
using System;
using System.Collections.Generic;
using System.Linq;
using ElviLio.ControlDataLibrary;
using ElviLio.Base.Utils;
using ElviLio.Base.Extern;
using System.Windows;


using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ElviLio.Frame
{
    /// <summary>
    /// Holds the frame and command manager that the builder methods share. An instance made with
    /// the parameterless constructor has neither, so only the SViewFrame constructor gives one
    /// whose build methods can run.
    /// </summary>
    internal class InitToolControl
    {
        /// <summary>
        /// Frame whose Ribbon receives the built controls, whose InputBindings receive the
        /// shortcuts and whose resources supply styles, templates and image sources.
        /// </summary>
        private SViewFrame _frame;

        /// <summary>
        /// Prefix for the relative image URIs stored in control data; GetSmallImage and
        /// GetLargeImage append the configured file name, so "x.png" becomes
        /// "/SViewFrame;component/RibbonImages/x.png".
        /// </summary>
        private string ImagePath = @"/SViewFrame;component/RibbonImages/";

        /// <summary>
        /// Both configuration paths are resolved against the application's base directory, so they
        /// do not depend on the current working directory.
        /// </summary>
        private string MenuConfigPath = AppDomain.CurrentDomain.BaseDirectory + "Config\\Menu.xml";//菜单数据配置文件

        private string CommandConfigPath = AppDomain.CurrentDomain.BaseDirectory + "Config\\Command.xml";//命令配置文件

        /// <summary>
        /// Supplies the command object for each configured command name and runs slider and
        /// drop-down commands; it is created in the SViewFrame constructor because it needs the
        /// frame.
        /// </summary>
        private SViewCommandManager _sviewCommander = null;

        private PluginManager pluginManager = PluginManager.GetInstance();

        //记录命令和快捷键的关系
        private Dictionary<string, string> _dicCommandKeyBoard = new Dictionary<string, string>();

        /// <summary>
        /// Current quick access toolbar target while InitQuickToolBarControlMenu recurses; controls
        /// met before it is set are still created but not attached anywhere.
        /// </summary>
        RibbonQuickAccessToolBar ribbonQuickToolBar = null;


        /// <summary>
        /// Current tab and group during InitControlMenu's recursion; a new group goes into
        /// ribbonTab, and each leaf control goes into whichever group was created most recently.
        /// </summary>
        RibbonTab ribbonTab = null;
        RibbonGroup ribbonGroup = null;

        /// <summary>
        /// Application menu being built and, while its children are processed, the split menu item
        /// that receives them; SplitMenuItem is reset to null after its children so later siblings
        /// go back to the menu.
        /// </summary>
        RibbonApplicationMenu applicationMenu = null;
        RibbonApplicationSplitMenuItem SplitMenuItem = null;


        /// <summary>
        /// 构造函数
        /// </summary>
        public InitToolControl()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="frame"></param>
        public InitToolControl(SViewFrame frame)
        {
            _frame = frame;
            // The command manager is tied to the same frame, so commands it hands out act on this
            // frame's view.
            _sviewCommander = new SViewCommandManager(frame);
        }

        /// <summary>
        /// 读取菜单控件数据
        /// </summary>
        public void readToolControlData(VersionType iPermission)
        {
            //加载菜单配置文件
            pluginManager.LoadMenuConfig(MenuConfigPath, iPermission);
            // The shortcut dictionary must be filled before any control is built, because
            // SetKeyBinding and SetApplicationMenuKeyBinding consult it to override each control's
            // configured shortcut.
            LoadKeyBoardDicInfo();

            // The application menu is built first, then the tabs and groups; both lists come from
            // the menu configuration loaded just above.
            InitApplicationMenu(pluginManager.applicationList);
            InitControlMenu(pluginManager.controlList);
            // 加载最近打开文件
            pluginManager.LoadRecentDocument(_frame.Ribbon);
            // Runs after InitControlMenu so that a group registered there under the name
            // "ShowHideGroup" can be found and receive the pane check boxes.
            InitWinodwsMenu();
            pluginManager.loadCommandConfig(CommandConfigPath);
            pluginManager.ChangeLanguage();
            pluginManager.sCommandManager = _frame.viewControl.GetCommandManager();
            //撤销操作
            _frame.viewControl.UnDoManager.EndRecordEvent += new UnDoCLI.CLIUnDoManager.EndRecordEventHandler(PluginToolBar.UpDataUndoButton);
            // When the view control raises its key binding event, KeyBoardBinding swaps the
            // shortcuts from the old dictionary for the ones now in the designer parameters.
            _frame.viewControl.KeyBoardBindingEvent += new SViewControl.KeyBoardBindingHandler(KeyBoardBinding);

            // The quick access toolbar is built last; its controls go through the same builders as
            // group controls, so their shortcuts also join the frame's InputBindings.
            InitQuickToolBarControlMenu(pluginManager.qucikAccessControlList);
        }

        /// <summary>
        /// Rebuilds shortcut bindings in three passes. For each command in the current dictionary
        /// it removes the first frame binding with the same key and modifiers. Then it refills the
        /// dictionary from the designer parameters, and finally adds a binding for each new entry
        /// whose gesture is not already bound. Matching is by gesture only, so a binding made from
        /// menu configuration that shares a gesture with an old dictionary entry is removed as
        /// well.
        /// </summary>
        public void KeyBoardBinding()
        {
            //遍历命令名和KeyBinding的Dictionary 
            foreach (string value in _dicCommandKeyBoard.Keys)
            {
                // Entries with an empty command name or an empty shortcut string are skipped in
                // both passes.
                if (value == null || value == "") continue;

                string strKeyBinding = _dicCommandKeyBoard[value];

                if (strKeyBinding == "") continue;

                // ToKeyBinding returns null when nothing is registered on the Ribbon under the
                // command name or the element's data is not ControlData; such entries are left
                // alone.
                KeyBinding temp = ToKeyBinding(value, strKeyBinding);

                if (null == temp)
                {
                    continue;
                }
                //遍历程序绑定的命令类型
                for (int i = 0; i < _frame.InputBindings.Count; i++)
                {
                    KeyBinding t = (KeyBinding)_frame.InputBindings[i];
                    // Only the first binding whose Key and Modifiers both match is removed; for an
                    // old entry "Ctrl+S" one Control+S binding goes and the break ends the scan.
                    if (t.Key == temp.Key && t.Modifiers == temp.Modifiers)
                    {
                        _frame.InputBindings.RemoveAt(i);//移除已绑定的快捷键
                        break;
                    }
                }
            }
            // Unlike LoadKeyBoardDicInfo, this reads the KeyBoard string without calling
            // LoadParameters first, so it uses whatever the designer parameters currently hold.
            SViewDesignerParameters desingPar = _frame.viewControl.GetDesignerParameters();


            if (desingPar != null)
            {
                // The dictionary is cleared only when designer parameters exist; if they are null
                // the old entries stay and the pass below binds them again.
                _dicCommandKeyBoard.Clear();
                string strKeyBoard = desingPar.KeyBoard;
                // An empty KeyBoard string leaves the dictionary empty and returns here, so the
                // shortcuts removed above are not put back.
                if (strKeyBoard.Equals("")) return;
                // Entries are separated by ';' and each splits at ':' into command name and
                // shortcut text, so "A:Ctrl+O;B:Ctrl+S" gives two entries. Add throws if a command
                // name appears twice.
                string[] keyBoardPairs = strKeyBoard.Split(new char[] { ';' });
                for (int i = 0; i < keyBoardPairs.Length; i++)
                {
                    string keypair = keyBoardPairs[i];
                    string[] pairs = keypair.Split(new char[] { ':' });
                    _dicCommandKeyBoard.Add(pairs[0], pairs[1]);
                }
            }


            // Re-add pass over the refreshed dictionary, building each binding the same way as in
            // the removal pass.
            foreach (string value in _dicCommandKeyBoard.Keys)
            {
                if (value == null || value == "") continue;


                string strKeyBinding = _dicCommandKeyBoard[value];

                if (strKeyBinding == "") continue;

                KeyBinding temp = ToKeyBinding(value, strKeyBinding);
                if (null == temp)
                {
                    continue;
                }
                //重新绑定，但不添加按键值已绑定过的命令
                bool isFind = false;
                for (int i = 0; i < _frame.InputBindings.Count; i++)
                {
                    KeyBinding t = (KeyBinding)_frame.InputBindings[i];
                    // A gesture already present in InputBindings keeps its existing binding and
                    // the new one is dropped, so nothing is bound twice to the same keys.
                    if (t.Key == temp.Key && t.Modifiers == temp.Modifiers)
                    {
                        isFind = true;
                        break;
                    }
                }
                if (!isFind)
                {
                    _frame.InputBindings.Add(temp);//添加命令绑定名称
                }
            }

        }
        /// <summary>
        /// 将配置中的strKeyBinding转换为KeyBinding
        /// </summary>
        /// <param name="commandName"></param>
        /// <param name="strKeyBinding"></param>
        /// <returns></returns>
        public KeyBinding ToKeyBinding(string commandName, string strKeyBinding)
        {
            KeyBinding kbTemp = null;
            // Returns null for an empty name or shortcut, when nothing is registered on the Ribbon
            // under commandName, or when that element's DataContext is not ControlData.
            if (strKeyBinding == "" || commandName == "")
                return kbTemp;


            // The command name doubles as the lookup key in the Ribbon's name scope, so it
            // resolves only when a control was registered under a name equal to that command.
            FrameworkElement element = _frame.Ribbon.FindName(commandName) as FrameworkElement;
            if (null != element)
            {
                // The element's data supplies both the command and the command parameter of the
                // binding.
                ControlData commandInfo = element.DataContext as ControlData;

                if (null != commandInfo)
                {
                    Key key = Key.None;
                    ModifierKeys modefierKeys = ModifierKeys.None;


                    // The shortcut text splits at '+': one part is the key alone, two are a
                    // modifier and a key, three are two modifiers ORed with a key. "Ctrl+Shift+Z"
                    // gives Control|Shift and Key.Z; four or more parts leave Key.None and no
                    // modifiers.
                    string[] keys = strKeyBinding.Split(new char[] { '+' });
                    int count = keys.GetLength(0);
                    if (count == 1)
                    {
                        key = StringToKey(keys[0]);

                    }
                    else if (count == 2)
                    {
                        modefierKeys = StringToModifierKeys(keys[0]);

                        key = StringToKey(keys[1]);

                    }
                    else if (count == 3)
                    {
                        modefierKeys = StringToModifierKeys(keys[0]);


                        ModifierKeys temp = StringToModifierKeys(keys[1]);
                        modefierKeys = modefierKeys | temp;
                        key = StringToKey(keys[2]);

                    }

                    // The raw configuration text becomes the gesture's display string, and the
                    // parameter is the control's own ControlData, so a shortcut hands the command
                    // the same object the control carries.
                    KeyGesture kg = new KeyGesture(key, modefierKeys, strKeyBinding);
                    kbTemp = new KeyBinding(commandInfo.Command, kg);

                    kbTemp.CommandParameter = commandInfo;

                }
            }

            return kbTemp;
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        public void ChangeLanguage()
        {
            // Language codes: 0 gives zh_CN and marks the Ribbon as Chinese, 1 en_US, 2 de_DE, 3
            // ko_KR, 4 ja_JP. A negative code uses the current thread culture name as is, and a
            // code above 4 keeps the zh_CN default. For example -1 under culture "fr-FR" loads
            // "/SViewFrame;Component/lang/fr-FR.xaml".
            int language = SViewParameters.strLanguage;

            //解决系统资源文件加载
            string _language = "zh_CN";

            string temp = System.Threading.Thread.CurrentThread.CurrentCulture.Name;

            if (!(language > 0))
            {
                _language = temp;
            }

            if (language == 0)
            {
                _language = "zh_CN";
                // IsChinese is set only for code 0; other codes leave whatever value the Ribbon
                // already has.
                _frame.Ribbon.IsChinese = true;
            }
            else if (language == 1)
            {
                _language = "en_US";
            }
            else if (language == 2)
            {
                _language = "de_DE";
            }
            else if (language == 3)
            {
                _language = "ko_KR";
            }
            else if (language == 4)
            {
                _language = "ja_JP";
            }

            ResourceDictionary themeDict = null;
            try
            {
                themeDict = new ResourceDictionary();
                // Setting Source loads the dictionary at once. If the file cannot be loaded, the
                // exception reaches the empty catch before any old dictionary is removed, so the
                // previous language stays active.
                themeDict.Source = new Uri("/SViewFrame;Component/lang/" + _language + ".xaml", UriKind.Relative);
                if (themeDict != null)
                {
                    // Only the frame's previous language dictionary is taken out; the other
                    // application-level merged resources stay.
                    foreach (ResourceDictionary oldDict in Application.Current.Resources.MergedDictionaries.Where(d => d.Source != null && d.Source.OriginalString.StartsWith("/SViewFrame;Component/lang/")).ToList())
                    {
                        // Removal works on the ToList copy, because removing from
                        // MergedDictionaries while enumerating it directly would throw.
                        Application.Current.Resources.MergedDictionaries.Remove(oldDict);
                    }
                    // Added last, the new dictionary takes precedence over earlier merged
                    // dictionaries for any keys they share.
                    Application.Current.Resources.MergedDictionaries.Add(themeDict);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 创建最小单位控件-RibbonGroup-UI
        /// </summary>
        /// <param name="control">控件数据</param>
        /// <returns></returns>
        private RibbonGroup CreateRibbonGroup(LocalControl control)
        {
            RibbonGroup group = new RibbonGroup();
            // The tooltip title falls back to the label when no tooltip is configured; both
            // strings are passed through ControlResource.FindString. The other builders repeat
            // this rule.
            string str = "";
            if (control.tooltip != "")
                str = control.tooltip;
            else
                str = control.label;
            // The DataContext gets image URIs built from ImagePath, while LargeImageSource and
            // SmallImageSource below come from frame resources keyed by the same configured names.
            group.DataContext = new ControlData()
            {
                Label = ControlResource.FindString(control.label),
                LargeImage = this.GetLargeImage(control.LargeImage),
                SmallImage = this.GetSmallImage(control.SmallImage),
                ToolTipTitle = ControlResource.FindString(str),
                Command = this._sviewCommander.GetControlCommander(control.Command),
                CommandName = control.Command,
                IsEnabledAfterOpen = control.IsEnabledAfterOpen,
                IsEnabledWithSelector = control.IsEnabledWithSelector
            };

            // GetImageSoure returns null for a name with no matching resource, and the control
            // then keeps its default image source.
            ImageSource imageSource = GetImageSoure(control.LargeImage);
            if (null != imageSource)
            {
                group.LargeImageSource = imageSource;
            }


            imageSource = GetImageSoure(control.SmallImage);
            if (null != imageSource)
            {
                group.SmallImageSource = imageSource;
            }


            // The shortcut is bound to this ControlData. InitControlMenu later replaces the
            // group's DataContext with GroupData, but the key binding keeps its reference to this
            // original object.
            SetKeyBinding((ControlData)group.DataContext, control);


            return group;

        }

        /// <summary>
        /// 创建ribbonButton-UI和数据
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private RibbonButton CreateRibbonButton(LocalControl control)
        {
            RibbonButton button = new RibbonButton();
            string str = "";
            if (control.tooltip != "")
                str = control.tooltip;
            else
                str = control.label;
            // ButtonData gets the same tooltip fallback, resource lookups and command lookup as
            // the group; only the data class differs.
            button.DataContext = new ButtonData()
            {
                Label = ControlResource.FindString(control.label),
                LargeImage = this.GetLargeImage(control.LargeImage),
                SmallImage = this.GetSmallImage(control.SmallImage),
                ToolTipTitle = ControlResource.FindString(str),
                Command = _sviewCommander.GetControlCommander(control.Command),
                CommandName = control.Command,
                IsEnabledAfterOpen = control.IsEnabledAfterOpen,
                IsEnabledWithSelector = control.IsEnabledWithSelector
            };

            ImageSource imageSource = GetImageSoure(control.LargeImage);
            if (null != imageSource)
            {
                button.LargeImageSource = imageSource;
            }
            imageSource = GetImageSoure(control.SmallImage);
            if (null != imageSource)
            {
                button.SmallImageSource = imageSource;
            }

            // These three read the configuration or the DataContext set above, so they must follow
            // it. The first names and registers the button and applies size, margin, enabled state
            // and visibility.
            SetButtonDefaultData(button, control);
            SetRibbonButtonCommandParameter(button, control);
            SetKeyBinding((ControlData)button.DataContext, control);
            return button;
        }

        /// <summary>
        /// 创建ribbontrogglebutton-UI和数据
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private RibbonToggleButton CreateRibbonToggleButton(LocalControl control)
        {
            RibbonToggleButton button = new RibbonToggleButton();
            string str = "";
            if (control.tooltip != "")
                str = control.tooltip;
            else
                str = control.label;
            // Same as a plain button, plus IsChecked from configuration as the toggle's starting
            // state.
            button.DataContext = new ToggleButtonData()
            {
                Label = ControlResource.FindString(control.label),
                LargeImage = this.GetLargeImage(control.LargeImage),
                SmallImage = this.GetSmallImage(control.SmallImage),
                ToolTipTitle = ControlResource.FindString(str),
                Command = _sviewCommander.GetControlCommander(control.Command),
                CommandName = control.Command,
                IsChecked = control.IsChecked,
                IsEnabledAfterOpen = control.IsEnabledAfterOpen,
                IsEnabledWithSelector = control.IsEnabledWithSelector
            };

            ImageSource imageSource = GetImageSoure(control.LargeImage);
            if (null != imageSource)
            {
                button.LargeImageSource = imageSource;
            }
            imageSource = GetImageSoure(control.SmallImage);
            if (null != imageSource)
            {
                button.SmallImageSource = imageSource;
            }



            SetButtonDefaultData(button, control);
            SetRibbonButtonCommandParameter(button, control);
            SetKeyBinding((ControlData)button.DataContext, control);


            return button;
        }

        /// <summary>
        /// 创建menuitem (RibbonMenuItem ) -UI
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private RibbonMenuItem CreateRibbonMenuItem(LocalControl control)
        {
            RibbonMenuItem menuItem = new RibbonMenuItem();
            string str = "";
            if (control.tooltip != "")
                str = control.tooltip;
            else
                str = control.label;
            menuItem.DataContext = new MenuItemData()
            {
                Label = ControlResource.FindString(control.label),
                LargeImage = this.GetLargeImage(control.LargeImage),
                SmallImage = this.GetSmallImage(control.SmallImage),
                ToolTipTitle = ControlResource.FindString(str),
                Command = _sviewCommander.GetControlCommander(control.Command),
                CommandName = control.Command,
                IsEnabledAfterOpen = control.IsEnabledAfterOpen,
                IsEnabledWithSelector = control.IsEnabledWithSelector
            };


            // A menu item shows one image, so only the small image resource is applied to it.
            ImageSource imageSource = GetImageSoure(control.SmallImage);
            if (null != imageSource)
            {
                menuItem.ImageSource = imageSource;
            }
            SetMenuItemDefaultData(menuItem, control);
            SetMenuItemCommandParameter(menuItem, control);
            SetKeyBinding((ControlData)menuItem.DataContext, control);
            return menuItem;
        }

        /// <summary>
        /// 创建splitmenuitem-RibbonSplitMenuItem  -UI
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private RibbonSplitMenuItem CreateRibbonSplitMenuItem(LocalControl control)
        {
            RibbonSplitMenuItem splitMenuItem = new RibbonSplitMenuItem();
            // Unlike the other builders, the tooltip is always the label, no image resources are
            // set on the control, and an empty command name yields a null Command instead of a
            // lookup.
            splitMenuItem.DataContext = new SplitMenuItemData()
            {
                ToolTipTitle = ControlResource.FindString(control.label),
                Label = ControlResource.FindString(control.label),
                LargeImage = this.GetLargeImage(control.LargeImage),
                SmallImage = this.GetSmallImage(control.SmallImage),
                IsCheckable = control.IsCheckable,
                IsChecked = control.IsChecked,
                Command = control.Command != "" ? _sviewCommander.GetControlCommander(control.Command) : null,
                CommandName = control.Command,
                IsEnabledAfterOpen = control.IsEnabledAfterOpen,
                IsEnabledWithSelector = control.IsEnabledWithSelector
            };


            SetMenuItemDefaultData(splitMenuItem, control);
            // With a null Command, SetMenuItemCommandParameter leaves CommandParameter unset even
            // when the configuration says "self".
            SetMenuItemCommandParameter(splitMenuItem, control);
            SetKeyBinding((ControlData)splitMenuItem.DataContext, control);
            return splitMenuItem;
        }

        /// <summary>
        /// 拖动完成被调用
        /// </summary>
        public event DragCompletedEventHandler DragCompleted;

        /// <summary>
        /// 创建menubutton（RibbonMenuButton）- UI
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private RibbonMenuButton CreateMenuButton(LocalControl control)
        {
            RibbonMenuButton menuButton = new RibbonMenuButton();
            string str = "";
            if (control.tooltip != "")
                str = control.tooltip;
            else
                str = control.label;
            menuButton.DataContext = new MenuButtonData()
            {
                LargeImage = this.GetLargeImage(control.LargeImage),
                SmallImage = this.GetSmallImage(control.SmallImage),
                ToolTipTitle = ControlResource.FindString(str),
                Label = ControlResource.FindString(control.label),
                Command = _sviewCommander.GetControlCommander(control.Command),
                CommandName = control.Command,
                IsEnabledAfterOpen = control.IsEnabledAfterOpen,
                IsEnabledWithSelector = control.IsEnabledWithSelector
            };

            ImageSource imageSource = GetImageSoure(control.LargeImage);
            if (null != imageSource)
            {
                menuButton.LargeImageSource = imageSource;
            }
            imageSource = GetImageSoure(control.SmallImage);
            if (null != imageSource)
            {
                menuButton.SmallImageSource = imageSource;
            }
            SetMenuButtonDefaultData(menuButton, control);
            // Opening the drop-down calls MenuButton_DropDownOpened, so the button's own command
            // runs each time its list opens.
            menuButton.DropDownOpened += new EventHandler(MenuButton_DropDownOpened);


            // Sub entries of type RibbonMenuItem, RibbonSplitMenuItem and TransparentSlider become
            // items; entries of other types are skipped.
            foreach (LocalControl sc in control.subControlList)
            {
                if (sc.type.Equals("RibbonMenuItem"))
                {
                    RibbonMenuItem menuItem = CreateRibbonMenuItem(sc);
                    if (null != menuItem)
                    {
                        menuButton.Items.Add(menuItem);
                    }
                }
                else if (sc.type.Equals("RibbonSplitMenuItem"))
                {
                    RibbonSplitMenuItem menuItem = CreateRibbonSplitMenuItem(sc);
                    if (null != menuItem)
                    {
                        menuButton.Items.Add(menuItem);
                    }
                }
                //透明度滑动条菜单单独做。
                else if (sc.type.Equals("TransparentSlider"))
                {
                    // The transparency slider sits in a one-column gallery whose single category
                    // holds a Grid wrapping the Slider. The gallery carries the parent button's
                    // command, while the slider's ControlData carries the sub entry's command
                    // name.
                    RibbonGallery gallery = new RibbonGallery();
                    ScrollViewer.SetVerticalScrollBarVisibility(gallery, ScrollBarVisibility.Hidden);
                    GalleryData<object> lsd = new GalleryData<object>();
                    // An empty parent command name yields a null Command rather than a lookup.
                    lsd.Command = control.Command != "" ? _sviewCommander.GetControlCommander(control.Command) : null;
                    lsd.CommandName = control.Command;

                    Grid gl = new Grid();
                    Slider sider = new Slider();

                    // The range runs from 0 to 255 in steps of 1, since Minimum keeps the Slider
                    // default of 0.
                    sider.Maximum = 255;
                    sider.SmallChange = 1;
                    sider.Width = 100;
                    sider.DataContext = new ControlData()
                    {
                        CommandName = sc.Command
                    };
                    sider.Name = sc.name;
                    // Registered under the sub entry's name so it can be found on the Ribbon;
                    // RegisterName throws if that name is already registered there.
                    _frame.Ribbon.RegisterName(sc.name, sider);
                    // Visibility follows the parent menu button's IsVisible, not the sub entry's;
                    // Hidden still reserves the slider's layout space.
                    if (control.IsVisible)
                    {
                        sider.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        sider.Visibility = Visibility.Hidden;
                    }
                    // The thumb exists only once the template is applied, so its DragCompleted
                    // hook is installed on Loaded rather than here.
                    sider.Loaded += new RoutedEventHandler(Slider_Loaded);
                    // FindResource throws if "GridColor" is missing. The explicit Background set
                    // next overrides any background the style sets, because a local value beats a
                    // style setter.
                    gl.Style = _frame.FindResource("GridColor") as Style;
                    gl.Background = new SolidColorBrush(Color.FromRgb(248, 248, 255));
                    gl.Children.Add(sider);

                    GalleryCategoryData<object> gocd = new GalleryCategoryData<object>();

                    gocd.GalleryItemDataCollection.Add(gl);

                    lsd.CategoryDataCollection.Add(gocd);
                    gallery.DataContext = lsd;
                    SetRibbonGalleryCommandParameter(gallery, control);

                    // One column, so the slider grid sits alone in its row of the gallery.
                    gallery.MaxColumnCount = 1;

                    menuButton.Items.Add(gallery);

                }
            }


            return menuButton;
        }

        private void Slider_Loaded(object sender, RoutedEventArgs e)
        {
            // The slider is stored in the thumb's DataContext so the drag handler can get from the
            // thumb back to the slider and its ControlData.
            Slider sider = sender as Slider;
            Thumb thumb = GetThumb(sider);
            thumb.DataContext = sider;
            thumb.DragCompleted += new DragCompletedEventHandler(InitToolControl_DragCompleted);

        }

        /// <summary>
        /// Runs the slider command once per finished drag with the final value, so positions passed
        /// during the drag are not sent.
        /// </summary>
        private void InitToolControl_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            Slider s = thumb.DataContext as Slider;
            ControlData data = s.DataContext as ControlData;
            _sviewCommander.ExecuteSliderCmd(data, s.Value);
        }

        /// <summary>
        /// Finds the PART_Track part of the slider's applied template and returns its thumb, or
        /// null when the template has no such part.
        /// </summary>
        private static Thumb GetThumb(Slider slider)
        {
            var track = slider.Template.FindName("PART_Track", slider) as Track;
            return track == null ? null : track.Thumb;
        }

        /// <summary>
        /// 显示菜单按钮展开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MenuButton_DropDownOpened(object sender, EventArgs e)
        {
            RibbonMenuButton ribbonMenuButton = sender as RibbonMenuButton;
            // The button is re-enabled, then its command runs with the button's ControlData; the
            // sender is the RibbonMenuButton the handler was attached to.
            ribbonMenuButton.IsEnabled = true;
            ControlData data = ribbonMenuButton.DataContext as ControlData;
            _sviewCommander.ExcuteCmd(data);
        }

        /// <summary>
        /// 创建印章控件
        /// </summary>
        /// <param name="seallist"></param>
        /// <returns></returns>
        private RibbonGallery CreateGalleryForSignet(List<SealModel> seallist)
        {
            // Builds a one-category gallery of seal icons bound to the fixed "Signet" command;
            // null entries in seallist are skipped and an empty list gives an empty category.
            RibbonGallery gallery = new RibbonGallery();
            // The scrollbar is shown here, while the slider and color galleries hide theirs.
            ScrollViewer.SetVerticalScrollBarVisibility(gallery, ScrollBarVisibility.Visible);//set scrollbar
            // Style and item template come from the frame resources "SignetStyle" and
            // "SignetDataTemplate"; FindResource throws when a key is missing.
            gallery.CategoryStyle = _frame.FindResource("SignetStyle") as Style;
            gallery.GalleryItemTemplate = _frame.FindResource("SignetDataTemplate") as DataTemplate;

            GalleryData<object> signetData = new GalleryData<object>();
            signetData.Command = _sviewCommander.GetControlCommander("Signet");
            signetData.CommandName = "Signet";

            GalleryCategoryData<object> gallerycategory = new GalleryCategoryData<object>()
            {
                Label = ControlResource.FindString("Signet")
            };


            foreach (SealModel model in seallist)
            {
                if (null != model)
                    gallerycategory.GalleryItemDataCollection.Add(model.SealIcon);
            }

            signetData.CategoryDataCollection.Add(gallerycategory);


            gallery.DataContext = signetData;

            // The gallery data is used as the command parameter unconditionally, unlike the
            // configuration-driven galleries that need "self".
            gallery.CommandParameter = gallery.DataContext;
            return gallery;

        }

        /// <summary>
        /// 创建ribbon 的 combox
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private RibbonComboBox CreateComboBox(LocalControl control)
        {
            RibbonComboBox comboBox = new RibbonComboBox();
            // Not editable, so only the gallery entries can be chosen.
            comboBox.IsEditable = false;
            string str = "";
            if (control.tooltip != "")
                str = control.tooltip;
            else
                str = control.label;
            // A label of "FontSize" is shown empty instead of looked up; all other labels go
            // through FindString.
            comboBox.DataContext = new ComboBoxData()
            {
                ToolTipTitle = ControlResource.FindString(str),
                Label = control.label.Equals("FontSize") ? "" : ControlResource.FindString(control.label)
            };
            // Applies the width as SelectionBoxWidth, then margin, name registration and
            // visibility.
            SetComboxDefaultData(comboBox, control);

            #region gallery

            RibbonGallery gallery = new RibbonGallery();
            gallery.CategoryStyle = _frame.FindResource("comboxGallery") as Style;

            string str2 = "";
            // The starting selection is the second sub entry's label when there are two or more,
            // else the first's, else empty. With sub entries "8", "10", "12" it starts on "10".
            // The label is taken whatever the entry's type.
            if (control.subControlList.Count > 1)
            {
                str2 = control.subControlList[1].label;
            }
            else if (control.subControlList.Count > 0)
            {
                str2 = control.subControlList[0].label;
            }

            GalleryData<string> data = new GalleryData<string>()
            {
                Command = control.Command != "" ? _sviewCommander.GetControlCommander(control.Command) : null,
                CommandName = control.Command,
                SelectedItem = str2
            };
            GalleryCategoryData<string> categoryData = new GalleryCategoryData<string>();

            // Only sub entries of type RibbonGallery become choices, and their labels are added
            // untranslated.
            foreach (LocalControl sc in control.subControlList)
            {
                if (sc.type.Equals("RibbonGallery"))
                {
                    categoryData.GalleryItemDataCollection.Add(sc.label);
                }
            }
            data.CategoryDataCollection.Add(categoryData);
            gallery.DataContext = data;
            SetRibbonGalleryCommandParameter(gallery, control);
            gallery.MaxColumnCount = 1;
            // The whole gallery is the combo box's single item, and its one category holds the
            // strings.
            comboBox.Items.Add(gallery);

            #endregion
            return comboBox;
        }

        /// <summary>
        /// 创建RibbonSplitButton（RibbonSplitButton）- UI
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private RibbonSplitButton CreateSplitButton(LocalControl control)
        {
            RibbonSplitButton splitButton = new RibbonSplitButton();
            string str = "";
            if (control.tooltip != "")
                str = control.tooltip;
            else
                str = control.label;
            splitButton.DataContext = new SplitButtonData()
            {
                Label = ControlResource.FindString(control.label),
                LargeImage = this.GetLargeImage(control.LargeImage),
                SmallImage = this.GetSmallImage(control.SmallImage),
                ToolTipTitle = ControlResource.FindString(str),
                Command = _sviewCommander.GetControlCommander(control.Command),
                CommandName = control.Command,
                IsEnabledAfterOpen = control.IsEnabledAfterOpen,
                IsEnabledWithSelector = control.IsEnabledWithSelector
            };
            ImageSource imageSource = GetImageSoure(control.LargeImage);
            if (null != imageSource)
            {
                splitButton.LargeImageSource = imageSource;
            }
            imageSource = GetImageSoure(control.SmallImage);
            if (null != imageSource)
            {
                splitButton.SmallImageSource = imageSource;
            }


            SetSplitButtonDeaultData(splitButton, control);

            // Same "self" rule as SetRibbonButtonCommandParameter, applied inline: data becomes
            // the parameter only when a command exists.
            if (null != splitButton && ((ControlData)splitButton.DataContext).Command != null && control.CommandParameter.Equals("self"))
            {
                splitButton.CommandParameter = splitButton.DataContext;
            }

            SetKeyBinding((ControlData)splitButton.DataContext, control);


            // The border brush is set, but with a thickness of zero it draws nothing until the
            // thickness is changed.
            splitButton.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFB9C9DA"));
            splitButton.BorderThickness = new Thickness(0);

            foreach (LocalControl sc in control.subControlList)
            {
                // A color gallery is built only for a RibbonGallery sub entry when the split
                // button's own label is "Color". Menu items and split menu items are added
                // whatever the label.
                if (sc.type.Equals("RibbonGallery") && control.label.Equals("Color"))
                {
                    RibbonGallery gallery = new RibbonGallery();
                    ScrollViewer.SetVerticalScrollBarVisibility(gallery, ScrollBarVisibility.Hidden);

                    gallery.CategoryStyle = _frame.FindResource("colorGallery") as Style;
                    gallery.GalleryItemTemplate = _frame.FindResource("colorGalleryData") as DataTemplate;
                    // SelectedItem is SystemColors.ControlBrush, which is not among the brushes
                    // added below.
                    GalleryData<System.Windows.Media.Brush> galleryData = new GalleryData<System.Windows.Media.Brush>()
                    {
                        Command = _sviewCommander.GetControlCommander(sc.Command),
                        SelectedItem = SystemColors.ControlBrush
                    };
                    ControlData temp = new ControlData()
                    {
                        CommandName = sc.Command
                    };
                    // The gallery's command parameter is a bare ControlData holding only the sub
                    // entry's command name, and the gallery is registered on the Ribbon under that
                    // same name.
                    gallery.CommandParameter = temp;
                    _frame.Ribbon.RegisterName(temp.CommandName, gallery);

                    // Three categories follow: a default category with black only, theme colors
                    // with ten base brushes plus four shaded rows, and ten standard colors.
                    GalleryCategoryData<System.Windows.Media.Brush> categoryData = new GalleryCategoryData<System.Windows.Media.Brush>()
                    {
                        Label = ControlResource.FindString("DefaultColor")
                    };
                    categoryData.GalleryItemDataCollection.Add(Brushes.Black);
                    galleryData.CategoryDataCollection.Add(categoryData);

                    categoryData = new GalleryCategoryData<System.Windows.Media.Brush>()
                    {
                        Label = ControlResource.FindString("Themecolors")
                    };
                    categoryData.GalleryItemDataCollection.Add(Brushes.White);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Black);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Tan);
                    categoryData.GalleryItemDataCollection.Add(Brushes.DarkBlue);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Blue);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Red);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Olive);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Purple);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Aqua);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Orange);

                    // Each shaded row multiplies the ten base colors by one factor: 0.90, 0.75,
                    // 0.6, 0.45, then 0.3, giving 50 theme swatches in all. Color's * operator
                    // scales alpha along with red, green and blue, so a lower factor also makes
                    // the swatch more transparent.
                    float f1 = 0.90f;
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.White.Color * f1));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Black.Color * f1));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Tan.Color * f1));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.DarkBlue.Color * f1));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Blue.Color * f1));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Red.Color * f1));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Olive.Color * f1));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Purple.Color * f1));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Aqua.Color * f1));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Orange.Color * f1));

                    float f2 = 0.75f;
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.White.Color * f2));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Black.Color * f2));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Tan.Color * f2));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.DarkBlue.Color * f2));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Blue.Color * f2));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Red.Color * f2));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Olive.Color * f2));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Purple.Color * f2));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Aqua.Color * f2));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Orange.Color * f2));

                    float f3 = 0.6f;
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.White.Color * f3));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Black.Color * f3));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Tan.Color * f3));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.DarkBlue.Color * f3));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Blue.Color * f3));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Red.Color * f3));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Olive.Color * f3));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Purple.Color * f3));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Aqua.Color * f3));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Orange.Color * f3));

                    float f4 = 0.45f;
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.White.Color * f4));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Black.Color * f4));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Tan.Color * f4));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.DarkBlue.Color * f4));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Blue.Color * f4));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Red.Color * f4));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Olive.Color * f4));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Purple.Color * f4));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Aqua.Color * f4));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Orange.Color * f4));

                    float f5 = 0.3f;
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.White.Color * f5));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Black.Color * f5));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Tan.Color * f5));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.DarkBlue.Color * f5));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Blue.Color * f5));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Red.Color * f5));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Olive.Color * f5));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Purple.Color * f5));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Aqua.Color * f5));
                    categoryData.GalleryItemDataCollection.Add(new SolidColorBrush(Brushes.Orange.Color * f5));

                    // The theme category is added only after all five rows are filled, so it comes
                    // between the default and the standard categories.
                    galleryData.CategoryDataCollection.Add(categoryData);

                    categoryData = new GalleryCategoryData<System.Windows.Media.Brush>()
                    {
                        Label = ControlResource.FindString("StandardColors")
                    };
                    categoryData.GalleryItemDataCollection.Add(Brushes.DarkRed);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Red);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Orange);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Yellow);
                    categoryData.GalleryItemDataCollection.Add(Brushes.LightGreen);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Green);
                    categoryData.GalleryItemDataCollection.Add(Brushes.LightBlue);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Blue);
                    categoryData.GalleryItemDataCollection.Add(Brushes.DarkBlue);
                    categoryData.GalleryItemDataCollection.Add(Brushes.Purple);
                    galleryData.CategoryDataCollection.Add(categoryData);

                    gallery.DataContext = galleryData;

                    splitButton.Items.Add(gallery);
                }
                else if (sc.type.Equals("RibbonMenuItem"))
                {
                    RibbonMenuItem menuItem = CreateRibbonMenuItem(sc);
                    if (null != menuItem)
                    {
                        splitButton.Items.Add(menuItem);
                    }
                }
                else if (sc.type.Equals("RibbonSplitMenuItem"))
                {
                    RibbonSplitMenuItem menuItem = CreateRibbonSplitMenuItem(sc);
                    if (null != menuItem)
                    {
                        splitButton.Items.Add(menuItem);
                    }
                }
            }

            return splitButton;
        }

        /// <summary>
        /// 创建textbox
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private RibbonTextBox CreateTextBox(LocalControl control)
        {
            RibbonTextBox textBox = new RibbonTextBox();
            // Text boxes get only a label and enablement flags: no command, no name registration
            // and no shortcut.
            textBox.DataContext = new TextBoxData()
            {
                Label = ControlResource.FindString(control.label),
                IsEnabledAfterOpen = control.IsEnabledAfterOpen,
                IsEnabledWithSelector = control.IsEnabledWithSelector
            };

            // A width of 0 means none was configured, so the text box keeps its automatic width.
            if (!control.width.Equals(0))
            {
                textBox.Width = control.width;
            }

            // Hidden, unlike Collapsed, still reserves the box's layout space.
            if (control.IsVisible)
            {
                textBox.Visibility = Visibility.Visible;
            }
            else
            {
                textBox.Visibility = Visibility.Hidden;
            }

            return textBox;
        }

        /// <summary>
        /// Builds a pane check box bound to the "ShowOrHidePane" command, with its own CheckBoxData
        /// as parameter so the command receives that data object; isChecked defaults to true.
        /// </summary>
        private RibbonCheckBox CreateCheckBox(string name, bool isChecked = true)
        {
            RibbonCheckBox checkBox = new RibbonCheckBox();
            checkBox.DataContext = new CheckBoxData()
            {
                Label = name,
                IsChecked = isChecked,
                Command = this._sviewCommander.GetControlCommander("ShowOrHidePane"),
                CommandName = "ShowOrHidePane"
            };
            checkBox.CommandParameter = checkBox.DataContext;
            return checkBox;
        }

        /// <summary>
        /// 从配置文件中读取margin数值
        /// </summary>
        /// <param name="margin"></param>
        /// <returns></returns>
        private Thickness getMarginData(string margin)
        {
            // Four comma-separated numbers are Left, Top, Right, Bottom; two are Left and Top with
            // Right and Bottom at 0; any other count gives a zero margin. "4,2" yields Left 4 and
            // Top 2. double.Parse reads the numbers with the current culture.
            Thickness thickness = new Thickness();
            string[] marginList = margin.Split(new char[] { ',' });
            if (marginList.Length == 4)
            {
                thickness.Left = double.Parse(marginList[0]);
                thickness.Top = double.Parse(marginList[1]);
                thickness.Right = double.Parse(marginList[2]);
                thickness.Bottom = double.Parse(marginList[3]);
            }
            else if (marginList.Length == 2)
            {
                thickness.Left = double.Parse(marginList[0]);
                thickness.Top = double.Parse(marginList[1]);
            }
            return thickness;
        }


        /// <summary>
        /// 设置ribbon button的默认属性
        /// </summary>
        /// <param name="button"></param>
        /// <param name="data"></param>
        private void SetButtonDefaultData(ButtonBase button, LocalControl data)
        {
            // An empty name skips both the Name property and registration. A nonempty name must be
            // unique in the Ribbon's name scope, since RegisterName throws on a repeat.
            if (!data.name.Equals(""))
            {
                button.Name = data.name;
                _frame.Ribbon.RegisterName(data.name, button);
            }
            // A height or width of 0 means unset and keeps automatic sizing.
            if (!data.height.Equals(0))
            {
                button.Height = data.height;
            }
            if (!data.width.Equals(0))
            {
                button.Width = data.width;
            }
            if (!data.margin.Equals(""))
            {
                button.Margin = getMarginData(data.margin);
            }
            // IsEnabled is copied from configuration whether it is true or false.
            button.IsEnabled = data.IsEnabled;
            if (data.IsVisible)
            {
                button.Visibility = Visibility.Visible;

            }
            else
            {
                button.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 设置RibbonGroup的默认属性
        /// </summary>
        /// <param name="group"></param>
        /// <param name="data"></param>
        private void SetMenuItemGroupDefaultData(RibbonGroup group, LocalControl data)
        {
            // Visibility is applied only to named groups; a group without a name keeps the default
            // Visible even if configured hidden.
            if (!data.name.Equals(""))
            {
                group.Name = data.name;
                _frame.Ribbon.RegisterName(data.name, group);
                if (data.IsVisible)
                {
                    group.Visibility = Visibility.Visible;
                }
                else
                {
                    group.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 设置RibbonMemuItem的默认属性
        /// </summary>
        /// <param name="menuItem"></param>
        /// <param name="data"></param>
        private void SetMenuItemDefaultData(RibbonMenuItem menuItem, LocalControl data)
        {
            if (!data.name.Equals(""))
            {
                menuItem.Name = data.name;
                _frame.Ribbon.RegisterName(data.name, menuItem);
                // A menu item named "AnimationSave" starts disabled regardless of configuration;
                // menu items get no other enabled or visibility settings here.
                if (menuItem.Name == "AnimationSave")
                    menuItem.IsEnabled = false;
            }
        }

        /// <summary>
        /// 设置RibbonMenuButton的默认属性
        /// </summary>
        /// <param name="button"></param>
        /// <param name="data"></param>
        private void SetMenuButtonDefaultData(RibbonMenuButton button, LocalControl data)
        {
            // Same steps as SetButtonDefaultData, for RibbonMenuButton: name, size, margin,
            // enabled state and visibility.
            if (!data.name.Equals(""))
            {
                button.Name = data.name;
                _frame.Ribbon.RegisterName(data.name, button);
            }
            if (!data.height.Equals(0))
            {
                button.Height = data.height;
            }
            if (!data.width.Equals(0))
            {
                button.Width = data.width;
            }
            if (!data.margin.Equals(""))
            {
                button.Margin = getMarginData(data.margin);
            }
            button.IsEnabled = data.IsEnabled;
            if (data.IsVisible)
            {
                button.Visibility = Visibility.Visible;
            }
            else
            {
                button.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 设置RibbonCombox的默认属性
        /// </summary>
        /// <param name="combox"></param>
        /// <param name="data"></param>
        private void SetComboxDefaultData(RibbonComboBox combox, LocalControl data)
        {
            // The configured width goes to SelectionBoxWidth rather than Width.
            if (!data.width.Equals(0))
            {
                combox.SelectionBoxWidth = data.width;
            }
            if (!data.margin.Equals(""))
            {
                combox.Margin = getMarginData(data.margin);
            }
            if (!data.name.Equals(""))
            {
                combox.Name = data.name;
                _frame.Ribbon.RegisterName(data.name, combox);
            }
            if (data.IsVisible)
            {
                combox.Visibility = Visibility.Visible;

            }
            else
            {
                combox.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 设置RibbonSplitButton的默认属性
        /// </summary>
        /// <param name="splitButton"></param>
        /// <param name="data"></param>
        private void SetSplitButtonDeaultData(RibbonSplitButton splitButton, LocalControl data)
        {
            // Like SetButtonDefaultData but without margin handling.
            if (!data.name.Equals(""))
            {
                splitButton.Name = data.name;
                _frame.Ribbon.RegisterName(data.name, splitButton);
            }
            if (!data.width.Equals(0))
            {
                splitButton.Width = data.width;
            }

            if (!data.height.Equals(0))
            {
                splitButton.Height = data.height;
            }

            splitButton.IsEnabled = data.IsEnabled;
            if (data.IsVisible)
            {
                splitButton.Visibility = Visibility.Visible;

            }
            else
            {
                splitButton.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 给RibbonMenuItem默认添加自己的数据为commandParameter
        /// </summary>
        /// <param name="menuitem"></param>
        /// <param name="data"></param>
        private void SetMenuItemCommandParameter(RibbonMenuItem menuItem, LocalControl data)
        {
            // The control's data becomes its command parameter only when configuration says "self"
            // and a command exists; otherwise CommandParameter stays unset. The DataContext must
            // be MenuItemData or derived from it for the cast to work.
            if (null != menuItem && ((MenuItemData)menuItem.DataContext).Command != null && data.CommandParameter.Equals("self"))
            {
                menuItem.CommandParameter = menuItem.DataContext;
            }
        }

        /// <summary>
        /// 给RibbonButton默认添加自己的数据为ComamndParameter
        /// </summary>
        /// <param name="buttonBase"></param>
        /// <param name="data"></param>
        private void SetRibbonButtonCommandParameter(ButtonBase menuItem, LocalControl data)
        {
            // Same rule for any ButtonBase whose DataContext is ControlData; the parameter is
            // called menuItem but receives buttons.
            if (null != menuItem && ((ControlData)menuItem.DataContext).Command != null && data.CommandParameter.Equals("self"))
            {
                menuItem.CommandParameter = menuItem.DataContext;
            }
        }

        /// <summary>
        /// 给applicationMenuItem设置默认参数
        /// </summary>
        /// <param name="menuitem"></param>
        /// <param name="data"></param>
        private void SetApplicationMenuItemCommandParameter(RibbonApplicationMenuItem menuItem, LocalApplication data)
        {
            // No Command check here: the application menu item gets its data as parameter whenever
            // configuration says "self".
            if (null != menuItem && data.CommandParameter.Equals("self"))
            {
                menuItem.CommandParameter = menuItem.DataContext;
            }
        }

        /// <summary>
        /// 给ribbonGallery添加commandParameter
        /// </summary>
        /// <param name="menuItem"></param>
        /// <param name="data"></param>
        private void SetRibbonGalleryCommandParameter(RibbonGallery menuItem, LocalControl data)
        {
            // Galleries also skip the Command check; the parameter is the gallery's GalleryData.
            if (null != menuItem && data.CommandParameter.Equals("self"))
            {
                menuItem.CommandParameter = menuItem.DataContext;
            }
        }

        /// <summary>
        /// 获得small图标的Uri
        /// </summary>
        /// <param name="smallImage"></param>
        /// <returns></returns>
        private Uri GetSmallImage(string smallImage)
        {
            // A null or empty name gives a null URI instead of a path ending at the image folder.
            if (string.IsNullOrEmpty(smallImage))
                return null;

            return new System.Uri(ImagePath + smallImage, System.UriKind.Relative);
        }

        /// <summary>
        /// 获得large图标的Uri
        /// </summary>
        /// <param name="largeImage"></param>
        /// <returns></returns>
        private Uri GetLargeImage(string largeImage)
        {
            // Same construction as GetSmallImage; small and large images share one folder.
            if (string.IsNullOrEmpty(largeImage))
                return null;
            return new System.Uri(ImagePath + largeImage, System.UriKind.Relative);

        }

        /// <summary>
        /// 初始化QuickAccessToolBar的控件
        /// </summary>
        /// <param name="controlList"></param>
        public void InitQuickToolBarControlMenu(List<LocalControl> controlList)
        {
            // Recursive: a QuickAccessToolBar entry reuses the Ribbon's existing toolbar or
            // creates, names and registers a new one. It then stores it in ribbonQuickToolBar and
            // processes its children, which are added to it.
            foreach (LocalControl control in controlList)
            {
                if (control.type.Equals("QuickAccessToolBar"))
                {
                    RibbonQuickAccessToolBar ribbonQuickBar = _frame.Ribbon.QuickAccessToolBar;
                    if (null == ribbonQuickBar)
                    {
                        // A new toolbar is named from configuration; an existing one keeps its own
                        // name and is not registered again.
                        ribbonQuickBar = new RibbonQuickAccessToolBar();
                        _frame.Ribbon.QuickAccessToolBar = ribbonQuickBar;
                        ribbonQuickBar.Name = control.name;

                        _frame.Ribbon.RegisterName(ribbonQuickBar.Name, ribbonQuickBar);
                    }

                    ribbonQuickToolBar = ribbonQuickBar;
                    InitQuickToolBarControlMenu(control.subControlList);
                }
                else if (control.type.Equals("RibbonButton"))
                {
                    // The control is created, named and given its shortcut even when no toolbar is
                    // set yet; it is then just not attached.
                    RibbonButton button = CreateRibbonButton(control);
                    if (null != ribbonQuickToolBar)
                    {
                        ribbonQuickToolBar.Items.Add(button);
                    }

                }
                else if (control.type.Equals("RibbonToggleButton"))
                {
                    RibbonToggleButton toggleButton = CreateRibbonToggleButton(control);
                    if (null != ribbonQuickToolBar)
                    {
                        ribbonQuickToolBar.Items.Add(toggleButton);
                    }
                }
                else if (control.type.Equals("RibbonMenuButton"))
                {
                    RibbonMenuButton menubutton = CreateMenuButton(control);
                    if (null != ribbonQuickToolBar)
                    {
                        ribbonQuickToolBar.Items.Add(menubutton);
                    }
                }
                else if (control.type.Equals("RibbonComboBox"))
                {
                    RibbonComboBox comboBox = CreateComboBox(control);
                    if (null != ribbonQuickToolBar)
                    {
                        ribbonQuickToolBar.Items.Add(comboBox);

                    }
                }
                else if (control.type.Equals("RibbonSplitButton"))
                {
                    RibbonSplitButton splitButton = CreateSplitButton(control);
                    if (null != ribbonQuickToolBar)
                    {
                        ribbonQuickToolBar.Items.Add(splitButton);
                    }
                }
                else if (control.type.Equals("RibbonTextBox"))
                {
                    RibbonTextBox textBox = CreateTextBox(control);
                    if (null != ribbonQuickToolBar)
                    {
                        ribbonQuickToolBar.Items.Add(textBox);
                    }
                }
            }
        }

        /// <summary>
        /// 初始化ribbon选项卡的控件
        /// </summary>
        /// <param name="controlList"></param>
        public void InitControlMenu(List<LocalControl> controlList)
        {
            // Walks the control tree depth first. Tabs and groups set ribbonTab and ribbonGroup
            // before their children are processed, so each child lands in the nearest container
            // created before it.
            foreach (LocalControl control in controlList)
            {
                if (control.type.Equals("RibbonTab"))
                {
                    ribbonTab = new RibbonTab();
                    ribbonTab.Name = control.name;
                    _frame.Ribbon.RegisterName(ribbonTab.Name, ribbonTab);
                    ribbonTab.Header = ControlResource.FindString(control.label);

                    InitControlMenu(control.subControlList);

                    if (control.IsVisible)
                    {
                        ribbonTab.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ribbonTab.Visibility = Visibility.Hidden;
                    }
                    // The tab joins the Ribbon only after its whole subtree is built, so its
                    // groups are in place when it is added.
                    _frame.Ribbon.Items.Add(ribbonTab);
                }
                else if (control.type.Equals("RibbonGroup"))
                {
                    ribbonGroup = CreateRibbonGroup(control);
                    // Replaces the ControlData set by CreateRibbonGroup with GroupData holding
                    // only the translated label; the command and image URIs set there no longer
                    // sit on the group's DataContext.
                    ribbonGroup.DataContext = new ElviLio.ControlDataLibrary.GroupData(ControlResource.FindString(control.label));
                    SetMenuItemGroupDefaultData(ribbonGroup, control);
                    InitControlMenu(control.subControlList);
                    // A group that appears before any tab is built but not attached.
                    if (null != ribbonTab)
                    {
                        ribbonTab.Items.Add(ribbonGroup);
                    }

                }
                else if (control.type.Equals("RibbonButton"))
                {
                    RibbonButton button = CreateRibbonButton(control);
                    if (null != ribbonGroup)
                    {
                        ribbonGroup.Items.Add(button);
                    }

                }
                else if (control.type.Equals("RibbonToggleButton"))
                {
                    RibbonToggleButton toggleButton = CreateRibbonToggleButton(control);
                    if (null != ribbonGroup)
                    {
                        ribbonGroup.Items.Add(toggleButton);
                    }
                }
                else if (control.type.Equals("RibbonMenuButton"))
                {
                    RibbonMenuButton menubutton = CreateMenuButton(control);
                    if (null != ribbonGroup)
                    {
                        ribbonGroup.Items.Add(menubutton);
                    }
                }
                else if (control.type.Equals("RibbonComboBox"))
                {
                    RibbonComboBox comboBox = CreateComboBox(control);
                    if (null != ribbonGroup)
                    {
                        ribbonGroup.Items.Add(comboBox);

                    }
                }
                else if (control.type.Equals("RibbonSplitButton"))
                {
                    RibbonSplitButton splitButton = CreateSplitButton(control);
                    if (null != ribbonGroup)
                    {
                        ribbonGroup.Items.Add(splitButton);
                    }
                }
                else if (control.type.Equals("RibbonTextBox"))
                {
                    RibbonTextBox textBox = CreateTextBox(control);
                    if (null != ribbonGroup)
                    {
                        ribbonGroup.Items.Add(textBox);
                    }
                }

                else if (control.type.Equals("Slider"))
                {
                    // A plain Slider starts disabled and nothing here enables it; a width of 0
                    // keeps automatic width.
                    Slider sider = new Slider();
                    sider.IsEnabled = false;
                    if (!control.width.Equals(0))
                    {
                        sider.Width = control.width;
                    }

                    sider.DataContext = new ControlData()
                    {
                        CommandName = control.Command
                    };
                    sider.Name = control.name;
                    _frame.Ribbon.RegisterName(control.name, sider);
                    // handledEventsToo is true, so the handler also runs for mouse moves that an
                    // inner element such as the thumb has already marked handled.
                    sider.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(SliderMouseMove), true);

                    if ((control.IsVisible))
                    {
                        sider.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        sider.Visibility = Visibility.Hidden;
                    }
                    if (null != ribbonGroup)
                    {
                        ribbonGroup.Items.Add(sider);
                    }
                }
            }
        }

        private void SliderMouseLeftButton(object sender, MouseButtonEventArgs e)
        {
            // Sends the slider's current value with its ControlData; a sender that is not a Slider
            // does nothing.
            Slider slider = sender as Slider;
            if (null != slider)
            {
                ControlData data = slider.DataContext as ControlData;
                _sviewCommander.ExecuteSliderCmd(data, slider.Value);
            }
        }
        private void SliderMouseMove(object sender, MouseEventArgs e)
        {
            // Only moves with the left button pressed count, so hovering sends nothing, while a
            // drag sends one command per mouse move event.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Slider slider = sender as Slider;
                if (null != slider)
                {
                    ControlData data = slider.DataContext as ControlData;
                    _sviewCommander.ExecuteSliderCmd(data, slider.Value);
                }
            }
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Sends the new value with the slider's ControlData on every value change.
            Slider slider = sender as Slider;

            ControlData data = slider.DataContext as ControlData;
            _sviewCommander.ExecuteSliderCmd(data, slider.Value);
        }



        /// <summary>
        /// 初始化ribbon左上角的菜单栏menu
        /// </summary>
        /// <param name="applicationList"></param>
        public void InitApplicationMenu(List<LocalApplication> applicationList)
        {
            // Recursive like InitControlMenu: an ApplicationMenu entry creates the menu and builds
            // its children before applying the auxiliary pane template and attaching it to the
            // Ribbon.
            foreach (LocalApplication control in applicationList)
            {
                if (control.type.Equals("ApplicationMenu"))
                {
                    applicationMenu = new RibbonApplicationMenu();
                    applicationMenu.DataContext = new MenuButtonData()
                    {
                        SmallImage = this.GetSmallImage(control.SmallImage),
                        ToolTipTitle = ControlResource.FindString(control.tooltip)
                    };
                    InitApplicationMenu(control.ChildMenuItem);
                    applicationMenu.AuxiliaryPaneContentTemplate = _frame.FindResource("applicationPane") as DataTemplate;
                    _frame.Ribbon.ApplicationMenu = applicationMenu;
                }
                else if (control.type.Equals("ApplicationSplitMenuItem"))
                {
                    // StaysOpenOnClick keeps the menu open when the split item itself is clicked.
                    SplitMenuItem = new RibbonApplicationSplitMenuItem();
                    SplitMenuItem.StaysOpenOnClick = true;
                    SplitMenuItem.DataContext = new ApplicationSplitMenuItemData()
                    {
                        Label = ControlResource.FindString(control.label),
                        SmallImage = this.GetSmallImage(control.SmallImage),
                        ToolTipTitle = ControlResource.FindString(control.tooltip)
                    };
                    SplitMenuItem.Name = control.name;
                    ImageSource imageSource = GetImageSoure(control.SmallImage);
                    if (null != imageSource)
                    {
                        SplitMenuItem.ImageSource = imageSource;
                    }

                    _frame.Ribbon.RegisterName(SplitMenuItem.Name, SplitMenuItem);
                    // While the children are built, SplitMenuItem points at this item, so menu
                    // items and separators go into it. It is reset to null afterwards so later
                    // siblings go back to the application menu.
                    InitApplicationMenu(control.ChildMenuItem);
                    if (null != applicationMenu)
                    {
                        applicationMenu.Items.Add(SplitMenuItem);
                    }
                    SplitMenuItem = null;
                }
                else if (control.type.Equals("ApplicationMenuItem"))
                {
                    // The tooltip is looked up directly with no fallback to the label, unlike the
                    // ribbon control builders.
                    RibbonApplicationMenuItem menuItem = new RibbonApplicationMenuItem();
                    menuItem.DataContext = new MenuItemData()
                    {
                        Label = ControlResource.FindString(control.label),
                        SmallImage = this.GetSmallImage(control.SmallImage),
                        ToolTipTitle = ControlResource.FindString(control.tooltip),
                        Command = _sviewCommander.GetControlCommander(control.Command),
                        CommandName = control.Command
                    };
                    menuItem.Name = control.name;
                    // Unlike ribbon menu items, application menu items take IsEnabled from
                    // configuration.
                    menuItem.IsEnabled = control.IsEnabled;
                    ImageSource imageSource = GetImageSoure(control.SmallImage);
                    if (null != imageSource)
                    {
                        menuItem.ImageSource = imageSource;
                    }
                    _frame.Ribbon.RegisterName(menuItem.Name, menuItem);
                    SetApplicationMenuItemCommandParameter(menuItem, control);
                    // With no open split item, the item goes straight into applicationMenu, so an
                    // ApplicationMenu entry must have been processed before this one.
                    if (null == SplitMenuItem)
                    {
                        applicationMenu.Items.Add(menuItem);
                    }
                    else
                    {
                        SplitMenuItem.Items.Add(menuItem);
                    }
                    // The shortcut is added after the item is placed, with the same dictionary
                    // override rule as SetKeyBinding.
                    SetApplicationMenuKeyBinding((ControlData)menuItem.DataContext, control);
                }
                else if (control.type.Equals("separator"))

                {
                    // Separators follow the same placement rule but are dropped if no application
                    // menu exists yet.
                    if (null == SplitMenuItem)
                    {
                        if (null != applicationMenu)
                        {
                            applicationMenu.Items.Add(new RibbonSeparator());
                        }
                    }
                    else
                    {
                        SplitMenuItem.Items.Add(new RibbonSeparator());
                    }
                }
            }
        }

        /// <summary>
        /// 初始化窗口菜单，添加显示|隐藏对应添加checkbox
        /// </summary>
        public void InitWinodwsMenu()
        {
            // The target group is found by name; when it is missing the check boxes are still
            // created, named and registered, but shown nowhere.
            RibbonGroup showHideGroupTemp = _frame.Ribbon.FindName("ShowHideGroup") as RibbonGroup;

            string assemblyTreeLable = ControlResource.FindString("MenuViewAssembly");

            // Seven pane check boxes follow, all disabled at first. "menuAssemblytree",
            // "menuMenuPMI", "menuMenuMeasure" and "menuMenAnotation" start checked;
            // "menuModelView", "menuModelSwearing" and "menuGrouptree" start unchecked.
            RibbonCheckBox checkboxAssembly = CreateCheckBox(assemblyTreeLable);
            checkboxAssembly.IsEnabled = false;
            checkboxAssembly.Name = "menuAssemblytree";
            _frame.Ribbon.RegisterName(checkboxAssembly.Name, checkboxAssembly);
            if (null != showHideGroupTemp)
            {
                showHideGroupTemp.Items.Add(checkboxAssembly);
            }

            string viewTreeLable = ControlResource.FindString("MenuViewView");
            RibbonCheckBox checkboxView = CreateCheckBox(viewTreeLable, false);
            checkboxView.IsEnabled = false;
            checkboxView.Name = "menuModelView";
            _frame.Ribbon.RegisterName(checkboxView.Name, checkboxView);
            if (null != showHideGroupTemp)
            {
                showHideGroupTemp.Items.Add(checkboxView);
            }

            string swtreeLabel = ControlResource.FindString("MenuViewSWearing");
            RibbonCheckBox checkSwbox = CreateCheckBox(swtreeLabel, false);
            checkSwbox.Name = "menuModelSwearing";
            checkSwbox.IsEnabled = false;
            _frame.Ribbon.RegisterName(checkSwbox.Name, checkSwbox);
            if (null != showHideGroupTemp)
            {
                showHideGroupTemp.Items.Add(checkSwbox);
            }
            // This one is also hidden after being added, yet it still keeps its layout space in
            // the group.
            checkSwbox.Visibility = Visibility.Hidden;

            string grouptreeLabel = ControlResource.FindString("MenuGroup");

            RibbonCheckBox checkGroupbox = CreateCheckBox(grouptreeLabel, false);
            checkGroupbox.Name = "menuGrouptree";
            checkGroupbox.IsEnabled = false;
            _frame.Ribbon.RegisterName(checkGroupbox.Name, checkGroupbox);
            if (null != showHideGroupTemp)
            {
                showHideGroupTemp.Items.Add(checkGroupbox);
            }

            //PMI
            string PMItreeLabel = ControlResource.FindString("MenuPMI");

            RibbonCheckBox checkPMIbox = CreateCheckBox(PMItreeLabel);
            checkPMIbox.Name = "menuMenuPMI";
            checkPMIbox.IsEnabled = false;
            _frame.Ribbon.RegisterName(checkPMIbox.Name, checkPMIbox);
            if (null != showHideGroupTemp)
            {
                showHideGroupTemp.Items.Add(checkPMIbox);
            }

            //MEASURE
            string measuretreeLabel = ControlResource.FindString("MenuMeasure");
            RibbonCheckBox checkMeasurebox = CreateCheckBox(measuretreeLabel);
            checkMeasurebox.Name = "menuMenuMeasure";
            checkMeasurebox.IsEnabled = false;
            _frame.Ribbon.RegisterName(checkMeasurebox.Name, checkMeasurebox);
            if (null != showHideGroupTemp)
            {
                showHideGroupTemp.Items.Add(checkMeasurebox);
            }

            //ANOTATION
            string anotationtreeLabel = ControlResource.FindString("MenAnotation");

            RibbonCheckBox checkAnotationbox = CreateCheckBox(anotationtreeLabel);
            checkAnotationbox.Name = "menuMenAnotation";
            checkAnotationbox.IsEnabled = false;
            _frame.Ribbon.RegisterName(checkAnotationbox.Name, checkAnotationbox);
            if (null != showHideGroupTemp)
            {
                showHideGroupTemp.Items.Add(checkAnotationbox);
            }
        }

        /// <summary>
        /// 快捷键绑定
        /// </summary>
        /// <param name="controlData"></param>
        /// <returns></returns>
        private void SetKeyBinding(ControlData controlData, LocalControl control)
        {

            // The dictionary entry for the command name overrides the shortcut from the menu
            // configuration, and with neither no binding is made. A command configured as "Ctrl+S"
            // but mapped to "Ctrl+Shift+S" in the dictionary is bound to the latter.
            string str = control.KeyBinding;


            string commandName = control.Command;

            string valueTemp = null;

            _dicCommandKeyBoard.TryGetValue(commandName, out valueTemp);
            if (valueTemp != null)
            {
                str = valueTemp;
            }
            else
            {
                if (str == "" && valueTemp == null) return;
            }


            KeyBinding keyBinding = null;
            Key key = Key.None;
            ModifierKeys modefierKeys = ModifierKeys.None;

            // Parsed the same way as in ToKeyBinding: up to two modifiers and one letter key,
            // joined by '+'.
            string[] keys = str.Split(new char[] { '+' });
            int count = keys.GetLength(0);
            if (count == 1)
            {
                key = StringToKey(keys[0]);

            }
            else if (count == 2)
            {
                modefierKeys = StringToModifierKeys(keys[0]);

                key = StringToKey(keys[1]);

            }
            else if (count == 3)
            {
                modefierKeys = StringToModifierKeys(keys[0]);


                ModifierKeys temp = StringToModifierKeys(keys[1]);
                modefierKeys = modefierKeys | temp;
                key = StringToKey(keys[2]);

            }

            KeyGesture kg = new KeyGesture(key, modefierKeys, str);

            // The binding targets the control's command with its ControlData as parameter, so a
            // shortcut passes the command the same object a "self" click does.
            keyBinding = new KeyBinding(controlData.Command, kg);
            keyBinding.CommandParameter = controlData;


            bool isFind = false;
            // First come, first served: if any binding already uses this key and modifier pair,
            // the new one is discarded. Among controls sharing a shortcut, the one built first
            // keeps it.
            for (int i = 0; i < _frame.InputBindings.Count; i++)
            {
                KeyBinding t = (KeyBinding)_frame.InputBindings[i];
                if (t.Key == keyBinding.Key && t.Modifiers == keyBinding.Modifiers)
                {
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                _frame.InputBindings.Add(keyBinding);
            }



        }

        /// <summary>
        /// 设置applicationmenu快捷键绑定
        /// </summary>
        /// <param name="controlData"></param>
        /// <param name="application"></param>
        private void SetApplicationMenuKeyBinding(ControlData controlData, LocalApplication application)
        {


            // Same steps as SetKeyBinding, except that the shortcut and command name come from a
            // LocalApplication entry.
            string str = application.KeyBinding;

            string commandName = application.Command;
            string valueTemp = null;

            _dicCommandKeyBoard.TryGetValue(commandName, out valueTemp);
            if (valueTemp != null)
            {
                str = valueTemp;
            }
            else
            {
                if (str == "" && valueTemp == null) return;
            }


            KeyBinding keyBinding = null;
            Key key = Key.None;
            ModifierKeys modefierKeys = ModifierKeys.None;

            string[] keys = str.Split(new char[] { '+' });
            int count = keys.GetLength(0);
            if (count == 1)
            {
                key = StringToKey(keys[0]);

            }
            else if (count == 2)
            {
                modefierKeys = StringToModifierKeys(keys[0]);

                key = StringToKey(keys[1]);

            }
            else if (count == 3)
            {
                modefierKeys = StringToModifierKeys(keys[0]);


                ModifierKeys temp = StringToModifierKeys(keys[1]);
                modefierKeys = modefierKeys | temp;
                key = StringToKey(keys[2]);

            }
            KeyGesture kg = new KeyGesture(key, modefierKeys, str);
            keyBinding = new KeyBinding(controlData.Command, kg);
            keyBinding.CommandParameter = controlData;


            bool isFind = false;
            for (int i = 0; i < _frame.InputBindings.Count; i++)
            {
                KeyBinding t = (KeyBinding)_frame.InputBindings[i];
                if (t.Key == keyBinding.Key && t.Modifiers == keyBinding.Modifiers)
                {
                    isFind = true;
                    break;
                }
            }
            if (!isFind)
            {
                _frame.InputBindings.Add(keyBinding);
            }
        }

        /// <summary>
        /// 将字符串转为Key
        /// </summary>
        /// <param name="strKey"></param>
        /// <returns></returns>
        private Key StringToKey(string strKey)
        {
            // Matching ignores case after ToUpper. Only the 26 letters A to Z map to keys;
            // anything else, digits and function key names included, returns Key.None.
            strKey = strKey.ToUpper();
            Key key = Key.None;
            if (strKey == "A")
            {
                key = Key.A;
            }
            else if (strKey == "C")
            {
                key = Key.C;
            }
            else if (strKey == "D")
            {
                key = Key.D;
            }
            else if (strKey == "V")
            {
                key = Key.V;
            }
            else if (strKey == "X")
            {
                key = Key.X;
            }
            else if (strKey == "Y")
            {
                key = Key.Y;
            }
            else if (strKey == "Z")
            {
                key = Key.Z;
            }
            else if (strKey == "S")
            {
                key = Key.S;
            }
            else if (strKey == "N")
            {
                key = Key.N;
            }
            else if (strKey == "L")
            {
                key = Key.L;
            }
            else if (strKey == "B")
            {
                key = Key.B;
            }
            else if (strKey == "E")
            {
                key = Key.E;
            }
            else if (strKey == "F")
            {
                key = Key.F;
            }
            else if (strKey == "G")
            {
                key = Key.G;
            }
            else if (strKey == "H")
            {
                key = Key.H;
            }
            else if (strKey == "I")
            {
                key = Key.I;
            }
            else if (strKey == "J")
            {
                key = Key.J;
            }
            else if (strKey == "K")
            {
                key = Key.K;
            }
            else if (strKey == "M")
            {
                key = Key.M;
            }
            else if (strKey == "O")
            {
                key = Key.O;
            }
            else if (strKey == "P")
            {
                key = Key.P;
            }
            else if (strKey == "Q")
            {
                key = Key.Q;
            }
            else if (strKey == "R")
            {
                key = Key.R;
            }
            else if (strKey == "T")
            {
                key = Key.T;
            }
            else if (strKey == "U")
            {
                key = Key.U;
            }
            else if (strKey == "W")
            {
                key = Key.W;
            }

            return key;
        }

        /// <summary>
        /// 将字符串转为ModifierKeys
        /// </summary>
        /// <param name="strModifierKeys"></param>
        /// <returns></returns>
        private ModifierKeys StringToModifierKeys(string strModifierKeys)
        {
            // Recognizes CTRL, ALT and SHIFT in any case. Anything else, such as "Control", gives
            // ModifierKeys.None and leaves the gesture without that modifier.
            strModifierKeys = strModifierKeys.ToUpper();
            ModifierKeys modfierKeys = ModifierKeys.None;
            if (strModifierKeys == "CTRL")
            {
                modfierKeys = ModifierKeys.Control;
            }
            else if (strModifierKeys == "ALT")
            {
                modfierKeys = ModifierKeys.Alt;
            }
            else if (strModifierKeys == "SHIFT")
            {
                modfierKeys = ModifierKeys.Shift;
            }

            return modfierKeys;
        }

        private void LoadKeyBoardDicInfo()
        {
            // Starts from an empty dictionary, so null parameters or an empty KeyBoard string
            // leave no shortcut overrides.
            _dicCommandKeyBoard.Clear();
            SViewDesignerParameters desingPar = _frame.viewControl.GetDesignerParameters();

            if (desingPar == null) return;
            desingPar.LoadParameters();
            string strKeyBoard = desingPar.KeyBoard;
            if (strKeyBoard.Equals("")) return;
            // Same format as in KeyBoardBinding: ';' separates entries and ':' separates the
            // command name from the shortcut text; a repeated command name makes Add throw.
            string[] keyBoardPairs = strKeyBoard.Split(new char[] { ';' });
            for (int i = 0; i < keyBoardPairs.Length; i++)
            {
                string keypair = keyBoardPairs[i];
                string[] pairs = keypair.Split(new char[] { ':' });
                _dicCommandKeyBoard.Add(pairs[0], pairs[1]);
            }
        }

        /// <summary>
        /// 根据源名称获取图片源
        /// </summary>
        /// <param name="sourceName">源名称</param>
        /// <returns>图片源</returns>
        public ImageSource GetImageSoure(string sourceName)
        {
            ImageSource source = null;
            // TryFindResource searches the frame, its ancestors and the application resources, and
            // returns null instead of throwing when the key is absent. The builders treat that
            // null as no image.
            source = _frame.TryFindResource(sourceName) as ImageSource;
            return source;
        }


        /// <summary>
        /// 根据父控件查询子控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="depObj"></param>
        /// <returns></returns>
        public IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj)
            where T : DependencyObject
        {
            // A null root yields nothing. Otherwise each child is yielded before its own
            // descendants, depth first, and the walk is lazy, running only as the caller
            // enumerates.
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    // The recursion descends into every child whether or not it matches T, so
                    // matches nested under non-matching elements are found too.
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }


    }
}
