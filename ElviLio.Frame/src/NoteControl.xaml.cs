/*
 * Drives the annotation toolbar of a 3D viewer. Its buttons start, switch and close text,
 * sequence-number, voice and gesture note commands through the view control's measure and note
 * command managers, and they edit or delete the selected note shapes. The constructor subscribes
 * handlers to view-control events, so the viewer can ask this control for note text through modal
 * insert dialogs, voice data, tip messages and the meeting nickname. While the meeting user
 * manager reports recording, adds, edits, deletes and toolbar opens are also recorded as
 * TeamWorkCLI macros, and annotation changes are announced through OcxHelper. The two insert
 * windows are created once and reused, and their text reaches callers through the shared noteText
 * field, so callers that read noteText clear it first. Closing paths reset the toggle buttons and
 * hide the tip and brush layer, and some of them also delete temporary measure and voice files.
 */
using ElviLio.Base;
using ElviLio.Base.Extern;
using ElviLio.Base.MeasureCommand;
using ElviLio.Base.Native;
using ElviLio.Base.Utils;
using ElviLio.Frame.UI;
using ElviLio.PluginBase;
using Microsoft.Win32;
using M3DCLI;
using netoaster;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Size = System.Windows.Size;
using ElviLio.Base.NoteCommand;
namespace ElviLio.Frame
{
    /// <summary>
    /// 用于批注界面
    /// </summary>
    public partial class NoteControl : UserControl
    {
        /// <summary>
        /// Host frame that owns the view control, tip label, grid and gesture layer used by the
        /// handlers below; almost every member dereferences it, and the constructor returns before
        /// InitializeComponent when it is null.
        /// </summary>
        SViewFrame mainwin;
        /// <summary>
        /// Created lazily on the first gesture-note open and reused afterwards, so its state
        /// carries over between openings; it is also the target of the CloseGestureNote macro.
        /// </summary>
        private GestureNoteControl gestureNoteControl = null;
        public NoteControl(SViewFrame sViewFrame)
        {
            mainwin = sViewFrame;
            // A null frame leaves the control without initialized XAML children and without any
            // event subscriptions.
            if (mainwin == null)
            {
                return;
            }
            InitializeComponent();
            // These subscriptions let the view control call back into this control for tip
            // changes, modal text and voice input, the XML of newly added notes for macro
            // recording, and the meeting nickname.
            mainwin.viewControl.MeasureChangedTipMessageType += new SViewControl.MeasureChangedEventHandler(Measure_MeasureChangedTip);
            mainwin.viewControl.MeasureTextNoteString += Measure_MeasureTextNoteString;
            mainwin.viewControl.MeasureVoiceNoteString += Measure_MeasureVoiceNoteString;
            mainwin.viewControl.GetTextNoteValueString += GetTextNoteXmlValueString;
            mainwin.viewControl.GetSequenceNoteValueString += GetSequenceNoteXmlValueString;
            mainwin.viewControl.GetMeetingNickNameDelegate += GetMeetingNickName;
        }

        /// <summary>
        /// 清除保存音频文件
        /// </summary>
        public void ClearSaveFile()
        {
            // Both paths are built from the app_default_work_path parameter. Only their contents
            // are deleted; the folders themselves remain.
            string tempMeasureDir = SParameters.GetParameter("app_default_work_path") + "/data/temp/measure/";
            string tempVoiceNoteDir = SParameters.GetParameter("app_default_work_path") + "/data/temp/voiceData/";
            ClearTempSource(tempMeasureDir);
            ClearTempSource(tempVoiceNoteDir);
            
        }
        /// <summary>
        /// 清空模型的temp下的所有文件
        /// </summary>
        /// <param name="dir">文件路径</param>
        private void ClearTempSource(String dir)
        {
            // A missing folder is created first so that the enumeration below does not throw on a
            // nonexistent path.
            if (!Directory.Exists(dir))
            {
                DirectoryInfo p = new DirectoryInfo(dir);
                p.Create();
            }
            //获取当前目录下所有子目录，文件
            string[] dirList = Directory.GetFileSystemEntries(dir);
            // Each entry is either a file, which is deleted directly, or a subdirectory, which is
            // removed with Directory.Delete after its contents are handled.
            foreach (string action in dirList)
            {
                if (File.Exists(action))
                {
                    FileInfo fi = new FileInfo(action);
                    // The attribute string lists every set flag, so "ReadOnly, Archive" also
                    // matches. The flag is cleared because File.Delete throws
                    // UnauthorizedAccessException on a read-only file.
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = FileAttributes.Normal;
                    File.Delete(action);
                }
                else
                {
                    DirectoryInfo di = new DirectoryInfo(action);
                    // Recursion runs only when the subdirectory holds files directly.
                    // Directory.Delete without the recursive flag throws on a folder that is not
                    // empty.
                    if (di.GetFiles().Length != 0)
                    {
                        ClearTempSource(di.FullName);
                    }
                    System.IO.Directory.Delete(action);
                }
            }
        }

        //实时获得XML字符串
        private void GetTextNoteXmlValueString(string xmlValue)
        {
            // Takes the last entry of Annotations as the note just added, so the add must have
            // appended it before this event fires; Linq Last throws on an empty sequence.
            SAnnotationManager anManager = mainwin.viewControl.AnnotationManager;
            SAnnotation tempAnnotation = anManager.Annotations.Last();
            //通知Socket消息出去
            OcxHelper.OperationChangedEndEvent(tempAnnotation.GetCreateID().ToString(), "Note", "Add", true);

            // The Add notification above is sent even when xmlValue is empty; only the macro
            // recording needs the XML.
            if (string.IsNullOrEmpty(xmlValue)) return;
            // The macro is recorded only while the meeting user manager is recording, and its
            // description comes from the textNoteMacroAdd resource.
            if (mainwin.GetMeetingUserManager().IsRecord())//4.0新增 记录文字注释
            {
                TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                TeamWorkCLI.CLICTextNoteMacro insertMacro = TeamWorkCLI.CLICTextNoteMacro.CreateAddTextNote(xmlValue);
                string addMacroDescription = ControlResource.FindString("textNoteMacroAdd");
                insertMacro.SetDescription(addMacroDescription);
                macroManager.Record(insertMacro);
            }

        }
        //实时获得XML字符串
        private void GetSequenceNoteXmlValueString(string xmlValue)
        {


            // Unlike the text-note handler, this one sends no OcxHelper notification; empty XML
            // only skips the macro.
            if (string.IsNullOrEmpty(xmlValue)) return;
            if (mainwin.GetMeetingUserManager().IsRecord())//4.0新增 记录文字注释
            {
                TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                TeamWorkCLI.CLISequenceNoteMacro insertMacro = TeamWorkCLI.CLISequenceNoteMacro.CreateAddSequenceNote(xmlValue);
                string addMacroDescription = ControlResource.FindString("sequenceNoteMacroAdd");
                insertMacro.SetDescription(addMacroDescription);
                macroManager.Record(insertMacro);
            }

        }
        //接受提示消息（记录，或播放语音批注）
        private string Measure_MeasureVoiceNoteString(string voiceType, string guId)
        {
            // Dispatches on voiceType. "record" returns the Base64 text held by the dialog when it
            // closes with true. "play" only shows the player. A cancelled recording or any other
            // value returns null.
            if (voiceType == "record")
            {
                RecordVoiceNoteTipWindow recordVoiceNoteTipWindow = new RecordVoiceNoteTipWindow();

                // guId is passed to the dialog before ShowDialog so that the dialog has it while
                // it runs.
                recordVoiceNoteTipWindow.guId = guId;
                if (recordVoiceNoteTipWindow.ShowDialog() == true)
                {
                    string base64String = recordVoiceNoteTipWindow.base64String;
                    return base64String;
                }
                else
                {
                    return null;
                }


            }
            else if (voiceType == "play")
            {
                // The player gets the frame and the shape GUID; the dialog result is ignored.
                PlayVoiceNoteTipWindow playVoiceNoteTipWindow = new PlayVoiceNoteTipWindow(mainwin) { shapeId = guId };
                playVoiceNoteTipWindow.ShowDialog();
                return null;
            }
            else
            {
                return null;

            }

        }
        //记录文本注释(在当前位置)
        public string noteText=null;
        /// <summary>
        /// Both insert windows are built once by the Get…Winow methods and then kept, so each has
        /// only one subscription of InsertWindow_GetTextEvent.
        /// </summary>
        private InsertMessageBox insertWindow = null;
        private InsertNumberBox insertNumberWindow = null;
        /// <summary>
        /// Shows tip 3 while the modal text box is open and tip 1 afterwards, then returns what
        /// InsertWindow_GetTextEvent stored. noteText is cleared first, so a dialog closed without
        /// raising GetTextEvent yields null instead of an earlier note's text.
        /// </summary>
        private string Measure_MeasureTextNoteString()
        {
            Measure_MeasureChangedTip(3);
            InsertMessageBox insert = GetInsertWinow();
            noteText = null;
            insert.ShowDialog();
            Measure_MeasureChangedTip(1);
            return noteText;
        }
        /// <summary>
        /// Shared sink for both insert windows: the last text either window raised is what the next
        /// reader of noteText sees.
        /// </summary>
        private void InsertWindow_GetTextEvent(string text)
        {
            noteText = text;
        }

        #region 插入文本窗体创建事件
        /// <summary>
        /// When the frame exposes an OCX host form, the dialog is owned by that form's Win32 handle
        /// through WindowInteropHelper; otherwise it is owned by the WPF window that contains the
        /// frame. Ownership is set only when the window is created.
        /// </summary>
        public InsertMessageBox GetInsertWinow()
        {
            if (insertWindow == null)
            {
                insertWindow = new InsertMessageBox();
                insertWindow.GetTextEvent += InsertWindow_GetTextEvent;
                if (mainwin.GetOCXFrom() != null)
                {
                    WindowInteropHelper helper = new WindowInteropHelper(insertWindow);
                    helper.Owner = mainwin.GetOCXFrom().Handle;
                }
                else
                {
                    insertWindow.Owner = Window.GetWindow(mainwin);
                }
            }
            return insertWindow;
        }
        public InsertNumberBox GetInsertNumberWinow()
        {
            if (insertNumberWindow == null)
            {
                // Same pattern as GetInsertWinow, for the numeric box; it writes into the same
                // noteText field as the text box.
                insertNumberWindow = new InsertNumberBox();
                insertNumberWindow.GetTextEvent += InsertWindow_GetTextEvent;
                if (mainwin.GetOCXFrom() != null)
                {
                    WindowInteropHelper helper = new WindowInteropHelper(insertNumberWindow);
                    helper.Owner = mainwin.GetOCXFrom().Handle;
                }
                else
                {
                    insertNumberWindow.Owner = Window.GetWindow(mainwin);
                }
            }
            return insertNumberWindow;
        }
        #endregion

        #region 批注在移动过程中提示
        /// <summary>
        /// 显示批注提示
        /// </summary>
        /// <param name="tipType"></param>
        public void Measure_MeasureChangedTip(int tipType)
        {
            // Tips are shown only while this control is a child of the frame's grid, so events
            // that arrive after CloseNoteCommand clears the grid are ignored.
            if (!mainwin.gridControl.Children.Contains(this))
            {
                return;
            }
            // The label is made visible before the switch, so an unknown tipType shows the label
            // with its previous content.
            mainwin.measureTip.Visibility = Visibility.Visible;
            switch (tipType)
            {
                // Each case only picks a resource string. Tip 1 is also what the text and sequence
                // buttons and Measure_MeasureTextNoteString set, and case 2 reuses a
                // measure-control polyline string.
                case 1:
                    string tipContent = ControlResource.FindString("NoteControlNotePosition");
                    mainwin.measureTip.Content = tipContent;
                    break;
                case 2:
                    string pointTip = ControlResource.FindString("MeasureControl_Ployline_Point");
                    mainwin.measureTip.Content = pointTip;
                    break;
                case 3:
                    string sign1 = ControlResource.FindString("EnterTextComments");
                    mainwin.measureTip.Content = sign1;
                    break;
                case 4:
                    string sign2 = ControlResource.FindString("SelectVoiceLocation");
                    mainwin.measureTip.Content = sign2;
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region 按钮
        /// <summary>
        /// Unchecks the other three tool toggles and hides the brush layer before opening the text
        /// command, so only one tool looks active.
        /// </summary>
        public void buttomText_Click(object sender, RoutedEventArgs e)
        {
            buttonVoicenote.IsChecked = false;
            buttonSequencenumber.IsChecked = false;
            buttomPaintBrush.IsChecked = false;
            ClosePaintBrush();
            OpenTextNoteCommand();
        }
        /// <summary>
        /// 打开文本注释命令
        /// </summary>
        public void OpenTextNoteCommand()
        {
            // A running measure command is first put into edit mode. A running note command of
            // another annotation type is closed and replaced by an Add for ANNOTATION_TYPE_BASE. A
            // running BASE command is switched to edit through ExecuteEditCommand instead, and the
            // tip is hidden.
            Measure_MeasureChangedTip(1);
            MeasureCommandManager measureManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand measureCommand = measureManager.GetCurrentCommand();
            if (measureCommand != null)
            {
                measureManager.ExecuteEditCommand();
            }
            NoteCommandManager noteManager = mainwin.viewControl.GetNoteCommandManager();
            SNoteCommand noteCommand = noteManager.GetCurrentCommand();
            if (noteCommand != null)
            {
                if (noteCommand.CurAnnotation.GetAnnotationType() != SAnnotation.ANNOTATION_TYPE_BASE)
                {
                    noteManager.CloseCurrentCommand();
                    noteManager.ExcuateCmmand(NoteCommandType.Add, SAnnotation.ANNOTATION_TYPE_BASE);
                }
                else
                {
                    noteManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                noteManager.ExcuateCmmand(NoteCommandType.Add, SAnnotation.ANNOTATION_TYPE_BASE);
            }
        }
        /// <summary>
        /// 结束文本批注
        /// </summary>
        public void CloseTextNoteCommand()
        {
            // Closes the current note command, sets the viewer's select type to 200 and then
            // closes all note commands; measure commands keep running.
            HideMeasureTip();
            NoteCommandManager noteManager = mainwin.viewControl.GetNoteCommandManager();
            noteManager.CloseCurrentCommand();
            noteManager.GetSviewControl().GetNViewer().SetSelectType(200);
            noteManager.CloseAllCommand();
        }
        public void buttonVoicenote_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors OpenTextNoteCommand with the managers swapped. A running note command goes
            // to edit mode, and the measure manager either starts adding MEASURE_VOICE_NOTE or
            // puts an already running voice command into edit.
            NoteCommandManager nManager = mainwin.viewControl.GetNoteCommandManager();
            SNoteCommand nCommand = nManager.GetCurrentCommand();
            if (nCommand != null)
            {
                nManager.ExecuteEditCommand();
            }
            // Tip 4 is set before the command logic and is hidden again only when an existing
            // voice command is switched to edit.
            Measure_MeasureChangedTip(4);
            buttomText.IsChecked = false;
            buttonSequencenumber.IsChecked = false;
            buttomPaintBrush.IsChecked = false;
            MeasureCommandManager measureManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand measureCommand = measureManager.GetCurrentCommand();
            ClosePaintBrush();
            if (measureCommand != null)
            {
                if (measureCommand.Measure.GetMeasureType() != SMeasure.MEASURE_VOICE_NOTE)
                {
                    measureManager.CloseCurrentCommand();
                    measureManager.ExcuateCmmand(MeasureCommandType.VoiceNote, SMeasure.MEASURE_VOICE_NOTE);
                }
                else
                {
                    measureManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                measureManager.ExcuateCmmand(MeasureCommandType.VoiceNote, SMeasure.MEASURE_VOICE_NOTE);
            }
        }
        /// <summary>
        /// 顺序注释
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void buttonSequencenumber_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same switching rule as the text tool, but for ANNOTATION_TYPE_ORDER; the
            // brush layer is hidden only if it is currently visible.
            MeasureCommandManager measureManager = mainwin.viewControl.GetMeasureCommandManager();
            SMeasureCommand measureCommand = measureManager.GetCurrentCommand();
            if (measureCommand != null)
            {
                measureManager.ExecuteEditCommand();
            }
            if (mainwin.gestureNote.Visibility == Visibility.Visible)
                ClosePaintBrush();
            Measure_MeasureChangedTip(1);
            buttonVoicenote.IsChecked = false;
            buttomText.IsChecked = false;
            buttomPaintBrush.IsChecked = false;
            NoteCommandManager noteManager = mainwin.viewControl.GetNoteCommandManager();
            SNoteCommand noteCommand = noteManager.GetCurrentCommand();
            if (noteCommand != null)
            {
                if (noteCommand.CurAnnotation.GetAnnotationType() != SAnnotation.ANNOTATION_TYPE_ORDER)
                {
                    noteManager.CloseCurrentCommand();
                    noteManager.ExcuateCmmand(NoteCommandType.Add, SAnnotation.ANNOTATION_TYPE_ORDER);
                }
                else
                {
                    noteManager.ExecuteEditCommand();
                    HideMeasureTip();
                }
            }
            else
            {
                noteManager.ExcuateCmmand(NoteCommandType.Add, SAnnotation.ANNOTATION_TYPE_ORDER);
            }
        }
        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            // Editing needs exactly one selected shape. With none, the NoteControlNoteEdit tip is
            // shown; with several, the selection is cleared and nothing is edited.
            List<SShape> selectShapes = mainwin.viewControl.Selector.GetShapes();
            if (selectShapes.Count == 0)
            {
                string noteEditString = ControlResource.FindString("NoteControlNoteEdit");
                mainwin.measureTip.Content = noteEditString;
                return;
            }
            else if (selectShapes.Count > 1)
            {
                mainwin.viewControl.Selector.Clear();
                return;
            }
            // The type branches are tested in this order, so a shape that matches more than one
            // type is handled by the first match.
            SShape shape = selectShapes.First();
            //编辑文本批注
            if (shape is STextNote)
            {
                STextNote tNote = (STextNote)shape;
                string checkText = tNote.GetText();
                // Reuses the shared insert window, sets its owner to the frame's WPF window and
                // fills in the current text; the result is read from the text box, not from
                // noteText.
                InsertMessageBox msgBox = GetInsertWinow();
                msgBox.Owner = Window.GetWindow(mainwin);
                msgBox.noteTextBox.Text = checkText;
                if (msgBox.ShowDialog() == true)
                {
                    string text = msgBox.noteTextBox.Text;
                    if (selectShapes.Count == 0)
                    {
                        return;
                    }
                    string newText = text;
                    tNote.SetText(text);
                    // The stored text has no prefix. For a note created by another user, the
                    // displayed text gets an author prefix: author A and text hi give A:hi. The
                    // macro records newText, the text without the prefix.
                    if (!tNote.GetIsOwnCreate())
                    {
                        text =string.Format("{0}:{1}", ((SMeasure)tNote).GetAuthor(), text);
                    }
                    tNote.EditText(text);
                    string guid = ((SMeasure)tNote).GetGUID();
                    if (mainwin.GetMeetingUserManager().IsRecord())//4.0新增 记录文字注释
                    {
                        TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                        TeamWorkCLI.CLICTextNoteMacro editMacro = TeamWorkCLI.CLICTextNoteMacro.CreateEditTextNote(guid, newText);
                        string editMacroDescription = ControlResource.FindString("textNoteMacroEdit");
                        editMacro.SetDescription(editMacroDescription);
                        macroManager.Record(editMacro);
                    }

                }
            }
            //编辑顺序批注
            else if (shape is SSequenceNumberNote)
            {
                SSequenceNumberNote sNote = (SSequenceNumberNote)shape;
                string checkText = sNote.GetText();
                // Same flow for sequence notes with the numeric box, except that EditText runs
                // before SetText and no author prefix is added.
                InsertNumberBox numberBox = GetInsertNumberWinow();
                numberBox.Owner = Window.GetWindow(mainwin);
                numberBox.noteTextBox.Text = checkText;
                if (numberBox.ShowDialog() == true)
                {
                    string text = numberBox.noteTextBox.Text;
                    sNote.EditText(text);
                    sNote.SetText(text);
                    string guid = ((SMeasure)sNote).GetGUID();
                    if (mainwin.GetMeetingUserManager().IsRecord())//4.0新增 记录文字注释
                    {
                        TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                        TeamWorkCLI.CLISequenceNoteMacro editMacro = TeamWorkCLI.CLISequenceNoteMacro.CreateEditSequenceNote(guid, text);
                        string editMacroDescription = ControlResource.FindString("sequenceNoteMacroEdit");
                        editMacro.SetDescription(editMacroDescription);
                        macroManager.Record(editMacro);
                    }
                }
            }
            else if (shape is SAnnotation)
            {
                SAnnotation sNote = (SAnnotation)shape;
                string checkText = sNote.GetText();
                // noteText is cleared so that a cancelled dialog leaves it null and skips the
                // update and the macro below.
                noteText = null;
                if (sNote.GetAnnotationType().Equals(SAnnotation.ANNOTATION_TYPE_BASE))
                {
                    GetInsertWinow().noteTextBox.Text = checkText;
                    GetInsertWinow().ShowDialog();
                }
                else if (sNote.GetAnnotationType().Equals(SAnnotation.ANNOTATION_TYPE_ORDER))
                {
                    // ORDER text is trimmed for display and stored with one space on each side: a
                    // stored " 3 " shows 3, and an entered 4 is saved as " 4 ".
                    GetInsertNumberWinow().noteTextBox.Text = checkText.Trim();
                    GetInsertNumberWinow().ShowDialog();
                    if (noteText != null)
                    {
                        noteText = " " + noteText + " ";
                    }
                }
                if (noteText != null)
                {
                    sNote.SetText(noteText);
                    // The view is refreshed only when ModifyInfo returns true; the Edit
                    // notification is sent either way.
                    if (sNote.ModifyInfo())
                    {
                        mainwin.viewControl.Refresh();
                    }
                    //通知Socket消息出去
                    OcxHelper.OperationChangedEndEvent(sNote.GetCreateID().ToString(), "Note", "Edit", true);
                }
                string guid = sNote.GetGUID();
                if (noteText != null && mainwin.GetMeetingUserManager().IsRecord())//4.0新增 记录文字注释
                {
                    TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                    // Recorded as a text note edit macro, also for ORDER annotations.
                    TeamWorkCLI.CLICTextNoteMacro editMacro = TeamWorkCLI.CLICTextNoteMacro.CreateEditTextNote(guid, noteText);
                    string editMacroDescription = ControlResource.FindString("textNoteMacroEdit");
                    editMacro.SetDescription(editMacroDescription);
                    macroManager.Record(editMacro);
                }
            }
            // Every path that gets here clears the selection, including cancelled dialogs and
            // shapes of an unmatched type.
            mainwin.viewControl.Selector.Clear();
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            // The macro manager is fetched before any check, but macros are recorded only when
            // IsRecord is true.
            Selector selector = mainwin.viewControl.Selector;
            TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
            List<SShape> selectShapes = selector.GetShapes();
            List<SShape> selectList = new List<SShape>();
            if (selectShapes != null && selectShapes.Count > 0)
            {
                MeasureManager measureManager = mainwin.viewControl.GetMeasureManager();
                SAnnotationManager annoManager = mainwin.viewControl.AnnotationManager;
                // Only SMeasure and SAnnotation shapes are gathered; other selected shapes stay
                // selected and are not deleted.
                foreach (SShape shape in selectShapes)
                {
                    if (shape is SMeasure || shape is SAnnotation)
                    {
                        selectList.Add(shape);
                    }
                }
                foreach (SShape shape in selectList)
                {
                    string guId = "";
                    selector.RemoveShape(shape);
                    // Measures are removed through the measure manager. Only SThreeDGestureNote
                    // measures also send a Gesture Remove notification and record a delete macro;
                    // other measure types are removed with neither.
                    if (shape is SMeasure)
                    {
                        SMeasure measure = (SMeasure)shape;
                        measureManager.Remove(measure);
                        guId = measure.GetGUID();

                        if (measure is SThreeDGestureNote)
                        {
                            //通知Socket消息出去
                            OcxHelper.OperationChangedEndEvent(guId, "Gesture", "Remove", true);
                            // A missing GUID skips only this shape's macro; the remaining
                            // selected shapes are still deleted.
                            if (string.IsNullOrEmpty(guId)) continue;
                            if (mainwin.GetMeetingUserManager().IsRecord())
                            {
                                TeamWorkCLI.CLICGestureNoteMacro deleteMacro = TeamWorkCLI.CLICGestureNoteMacro.CreateDeleteGestureNote(guId);
                                deleteMacro.SetDescription("删除手势批注");
                                macroManager.Record(deleteMacro);
                            }
                        }
                    }
                    else
                    {
                        // The filter above guarantees that this entry is an SAnnotation. The
                        // Remove notification is sent before DeleteAnnotation; the delete uses the
                        // create ID and the macro uses the GUID.
                        SAnnotation sNote = shape as SAnnotation;
                        //通知Socket消息出去
                        OcxHelper.OperationChangedEndEvent(sNote.GetCreateID().ToString(), "Note", "Remove", true);
                        annoManager.DeleteAnnotation(sNote.GetCreateID());
                        guId = sNote.GetGUID();
                        // An empty GUID skips only the macro for this annotation; the deletion has
                        // already been done.
                        if (string.IsNullOrEmpty(guId)) continue;
                        if (mainwin.GetMeetingUserManager().IsRecord())//4.0新增 记录文字注释
                        {
                            TeamWorkCLI.CLICTextNoteMacro deleteMacro = TeamWorkCLI.CLICTextNoteMacro.CreateDeleteTextNote(guId);
                            string deleteMacroDescription = ControlResource.FindString("textNoteMacroDel");
                            deleteMacro.SetDescription(deleteMacroDescription);
                            macroManager.Record(deleteMacro);
                        }
                    }

                }
            }
        }
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            // SAnnotationWriter writes the annotations using the view's ReadFilePath. The success
            // toast appears even when there is no annotation manager to write.
            if (mainwin.viewControl.AnnotationManager != null)
            {
                SAnnotationWriter writer = new SAnnotationWriter(mainwin.viewControl.AnnotationManager, mainwin.viewControl.ReadFilePath);
                writer.WriteAnnotationFile();
            }
            string SaveSuccessString = ControlResource.FindString("SaveSuccessfully");
            UIHelper.ShowInfo(this, (string)Application.Current.FindResource("MsgInfo")
                , SaveSuccessString, ToasterPosition.TopCenter, ToasterAnimation.FadeIn, 10);

        }

        /// <summary>
        /// 关闭整个窗口
        /// </summary>
        public void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // With the OCX toolbar open, the panel closes through Close, which runs
            // CloseNoteCommand. Otherwise the ribbon Clear button is re-enabled and every measure
            // and note command is shut down here.
            if (mainwin.toolbarBottom.isOCXOpen)
            {
                Close();
            }
            else
            {
                //设置清除为可用状态
                System.Windows.Controls.Ribbon.RibbonSplitButton ClearButton = PluginToolBar.MainRibbonMenu.FindName("Clear") as System.Windows.Controls.Ribbon.RibbonSplitButton;
                // The as-cast yields null when FindName finds nothing or finds another control
                // type; re-enabling is then skipped.
                if (ClearButton != null)
                {
                    ClearButton.IsEnabled = true;
                }
                //关闭全部命令
                MeasureCommandManager measureManager = mainwin.viewControl.GetMeasureCommandManager();
                measureManager.CloseCurrentCommand();
                measureManager.CloseAllCommand();
                NoteCommandManager noteManager = mainwin.viewControl.GetNoteCommandManager();
                noteManager.CloseCurrentCommand();
                noteManager.CloseAllCommand();
                noteManager.GetSviewControl().GetNViewer().SetSelectType(200);
                buttomText.IsChecked = false;
                buttonSequencenumber.IsChecked = false;
                buttonVoicenote.IsChecked = false;
                buttomPaintBrush.IsChecked = false;
                ClosePaintBrush();
                mainwin.QuitCommand();
                mainwin.measureTip.Visibility = Visibility.Hidden;
                // During recording, the main and bottom toolbars are shown again. Outside
                // recording, the command state and sequence counters are reset and the temporary
                // files are deleted instead.
                if (mainwin.GetMeetingUserManager().IsRecord())//会议开启状态
                {
                    mainwin.toolbarMain.Visibility = Visibility.Visible;
                    mainwin.toolbarBottom.Visibility = Visibility.Visible;
                }
                if(!mainwin.GetMeetingUserManager().IsRecord())
                {
                    ClearMeasureCommand();
                    ClearSaveFile();
                }
            }
            
        }
        #endregion

        #region 外部调用关闭函数
        //退出批注界面的切换命令
        //调用这个之前要看是否在批注界面
        public void CloseNoteCommand()
        {
            // Closes measure commands and sets the select type to 200 but leaves note commands
            // open. Outside recording, all measures are cleared from the view; temporary files are
            // deleted in both cases. Clearing gridControl detaches this control, so later
            // Measure_MeasureChangedTip calls return early.
            HideMeasureTip();
            MeasureCommandManager measureManager = mainwin.viewControl.GetMeasureCommandManager();
            measureManager.CloseCurrentCommand();
            measureManager.GetSviewControl().GetNViewer().SetSelectType(200);
            measureManager.CloseAllCommand();
            TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
            if (!mainwin.GetMeetingUserManager().IsRecord())
                mainwin.viewControl.GetMeasureManager().Clear();
            ClearSaveFile();
            mainwin.IsCommand = false;
            mainwin.gridControl.Children.Clear();
            this.Visibility = Visibility.Hidden;
            buttomText.IsChecked = false;
            buttonSequencenumber.IsChecked = false;
            buttonVoicenote.IsChecked = false;
            buttomPaintBrush.IsChecked = false;
            ClosePaintBrush();

        }

        /// <summary>
        /// Resets commands, toggles, the brush layer and the tip, but unlike buttonClose_Click it
        /// removes no measures and no temporary files.
        /// </summary>
        public void CloseForMeeting()
        {
            CloseNoteMeasureCommand();
            buttomText.IsChecked = false;
            buttonSequencenumber.IsChecked = false;
            buttonVoicenote.IsChecked = false;
            buttomPaintBrush.IsChecked = false;
            ClosePaintBrush();
            mainwin.QuitCommand();
            mainwin.measureTip.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 关闭批注和测量命令
        /// </summary>
        public void CloseNoteMeasureCommand()
        {
            // Each manager closes its current command before all of its commands, and the select
            // type is reset only after both have finished.
            MeasureCommandManager measureManager = mainwin.viewControl.GetMeasureCommandManager();
            measureManager.CloseCurrentCommand();
            measureManager.CloseAllCommand();
            NoteCommandManager noteManager = mainwin.viewControl.GetNoteCommandManager();
            noteManager.CloseCurrentCommand();
            noteManager.CloseAllCommand();
            measureManager.GetSviewControl().GetNViewer().SetSelectType(200);

        }
        public void Close()
        {
            CloseNoteCommand();
        }
        #endregion

        #region 解除测量命令出现批注命令的委托
        /// <summary>
        /// 由测量命令调用，方便于测量命令关闭通知
        /// </summary>
        public void CloseDelegate()
        {

        }
        /// <summary>
        /// 增加提示委托
        /// </summary>
        public void AddDelegate()
        {
            // Each call adds one more subscription on top of the constructor's, and a handler
            // subscribed n times runs n times per event.
            mainwin.viewControl.MeasureChangedTipMessageType += new SViewControl.MeasureChangedEventHandler(Measure_MeasureChangedTip);

        }
        /// <summary>
        /// 清除批注命令标记
        /// </summary>
        public void ClearMeasureCommand()
        {
            // Closes all measure and note commands without first closing the current one, then
            // resets the sequence numbering.
            mainwin.viewControl.GetMeasureCommandManager().CloseAllCommand();
            mainwin.viewControl.GetNoteCommandManager().CloseAllCommand();
            SetNumZero();
        }
        /// <summary>
        /// 重置批注命令中的序号记录
        /// </summary>
        public void SetNumZero()
        {
            // Both calls are static on SequenceNumberNoteCommand, so the reset affects the
            // numbering shared by every sequence-note command.
            SequenceNumberNoteCommand.SetLastBeginNum(0);
            SequenceNumberNoteCommand.SetCounterZero();
        }
        public void HideMeasureTip()
        {
            mainwin.measureTip.Visibility = Visibility.Hidden;
        }
        #endregion

        #region 画笔按钮点击
        public void buttomPaintBrush_Click(object sender, RoutedEventArgs e)
        {

            // The current measure command is closed on every click, whether the brush ends up
            // checked or unchecked.
            MeasureCommandManager measureManager = mainwin.viewControl.GetMeasureCommandManager();
            measureManager.CloseCurrentCommand();
           
            HideMeasureTip();
            // When checked, the frame's gesture layer is shown in stroke mode 100 with the frame's
            // brush width and color. When unchecked, the measure manager is put into edit mode and
            // the layer is hidden.
            if (buttomPaintBrush.IsChecked == true)//画笔按钮被按下
            {
                buttonVoicenote.IsChecked = false;
                buttomText.IsChecked = false;
                buttonSequencenumber.IsChecked = false;
                mainwin.gestureNote.Visibility = Visibility.Visible;
                mainwin.gestureNote.mStrokeMode = 100;
                mainwin.gestureNote.width = mainwin.BrushWidth;
                mainwin.gestureNote.ChangeShapeColor(mainwin.BrushColor);
            }
            else//按钮未被按下
            {
                measureManager.ExecuteEditCommand();
                ClosePaintBrush();
            }
        }

        /// <summary>
        /// 关闭画笔：画笔的笔迹消失
        /// </summary>
        public void ClosePaintBrush()
        {
            mainwin.gestureNote.Visibility = Visibility.Hidden;
        }
        #endregion
        #region 手势批注按钮事件
        public void buttonGestureNote_Click(object sender, RoutedEventArgs e)
        {
            // Measure and note commands are closed before the gesture panel opens, and the tip is
            // hidden afterwards.
            CloseNoteMeasureCommand();
            BtnGestureNoteAction();
            HideMeasureTip();
        }
        public void BtnGestureNoteAction()
        {
            buttonVoicenote.IsChecked = false;
            buttomText.IsChecked = false;
            buttonSequencenumber.IsChecked = false;
            buttomPaintBrush.IsChecked = false;
            // The gesture panel is reset on every open: the first gesture entry is selected, the
            // swatch takes the brush color, and the button that matches BrushWidth is checked. For
            // example, BrushWidth 4 checks only buttonMiddle, while a width other than 2, 4 or 6
            // leaves all three unchecked.
            if (gestureNoteControl == null)
            {
                gestureNoteControl = new GestureNoteControl(mainwin);
            }
            gestureNoteControl.comboBoxGestureNote.SelectedIndex = 0;
            gestureNoteControl.rectangleColor.Fill = mainwin.BrushColor;
            gestureNoteControl.buttonFine.IsChecked = false;
            gestureNoteControl.buttonMiddle.IsChecked = false;
            gestureNoteControl.buttonCrude.IsChecked = false;
            if (mainwin.BrushWidth == 2)
            {
                gestureNoteControl.buttonFine.IsChecked = true;
            }
            else if (mainwin.BrushWidth == 4)
            {
                gestureNoteControl.buttonMiddle.IsChecked = true;
            }
            else if (mainwin.BrushWidth == 6)
            {
                gestureNoteControl.buttonCrude.IsChecked = true;
            }
            mainwin.gestureNote.width = mainwin.BrushWidth;
            gestureNoteControl.HorizontalAlignment = HorizontalAlignment.Left;
            // The left-aligned panel is handed to ToolBarBottom.InsertControl together with the
            // frame.
            ToolBarBottom.InsertControl(gestureNoteControl, mainwin);
        }
        
        #endregion
        /// <summary>
        /// 三维标注4.0视图操作添加宏
        /// </summary>
        public void addMacro()
        {
            // Records an Open macro with the textNoteMacroOpenToolbar description, only while
            // recording.
            if (mainwin.GetMeetingUserManager().IsRecord())//4.0新增 记录视图操作
            {
                TeamWorkCLI.CLICMacrosManager macroManager = mainwin.GetMeetingUserManager().GetMacroManager();
                TeamWorkCLI.CLICTextNoteMacro openMacro = TeamWorkCLI.CLICTextNoteMacro.Open();
                string openMacroDescription = ControlResource.FindString("textNoteMacroOpenToolbar");
                openMacro.SetDescription(openMacroDescription);
                macroManager.Record(openMacro);
            }
        }
        /// <summary>
        /// 手势批注回调函数
        /// </summary>
        public void ReceiveMacroCB(int nOperation, IntPtr pMacro, IntPtr userData)
        {
            // CLICMacroFactory wraps the native pMacro, and only macros whose exact type is
            // CLICGestureNoteMacro are acted on; nOperation and userData are not read.
            // OpenGestureNote runs the same panel setup as the button, and CloseGestureNote closes
            // the panel only if it has already been created.
            TeamWorkCLI.CLICMacro macro = TeamWorkCLI.CLICMacroFactory.CreateByCMacro(pMacro);
            if (macro != null)
            {
                if (macro.GetType() == typeof(TeamWorkCLI.CLICGestureNoteMacro))
                {
                    string type = ((TeamWorkCLI.CLICGestureNoteMacro)macro).GetOperation();
                    if (type == "OpenGestureNote")
                    {
                        BtnGestureNoteAction();
                    }
                    else if (type == "CloseGestureNote")
                    {
                        if (gestureNoteControl != null)
                        {
                            gestureNoteControl.BtnCloseAction();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the web access user name while recording and an empty string otherwise; the view
        /// control reaches this through GetMeetingNickNameDelegate.
        /// </summary>
        private string GetMeetingNickName()
        {
            string name = "";
            if (mainwin.GetMeetingUserManager().IsRecord())
            {
                name = mainwin.GetMeetingUserManager().GetCTeamWorkCLIApi().GetWebAccessUserName();
            }
            return name;
        }
    }
}
