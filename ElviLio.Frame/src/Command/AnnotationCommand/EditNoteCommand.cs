/*
 * Edits the text of the one selected note in the enclosing frame's view and records the edit as a
 * macro when the meeting user manager is recording. OnExecute finds the SViewFrame through the
 * logical parent chain and closes early when there is no selection or more than one selected
 * shape. It picks a branch by the first shape's type, testing STextNote, then SSequenceNumberNote,
 * then SAnnotation. The two note types open a modal dialog prefilled with the current text. The
 * annotation branch uses the NoteControl dialogs and reads the result back from Note.noteText.
 * After any of these branches the selection is cleared and the command closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using M3DCLI;
using Newtonsoft.Json.Linq;
using ElviLio.Base;
using TeamWorkCLI;
using ElviLio.Base.Utils;
using ElviLio.Frame.UI;
using ElviLio.SViewUser;
using ElviLio.Base.Extern;
namespace ElviLio.Frame.Command.AnnotationCommand
{
    class EditNoteCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        protected override void OnAsyncExecute(string[] arg0)
        {
        }
        public override void OnExecute()
        {
            _sviewControl = this.GetManager().GetSView();
            SViewFrame currentWindow = null;
            DependencyObject reNode = (_sviewControl as FrameworkElement).Parent as FrameworkElement;
            while (reNode != null)
            {
                if (reNode is SViewFrame)
                {
                    currentWindow = reNode as SViewFrame;
                    break;
                }
                reNode = (reNode as FrameworkElement).Parent as FrameworkElement;
            }

            if (currentWindow != null)
            {
                // Note provides the input dialogs for all three branches and holds the text read
                // back in the SAnnotation branch.
                NoteControl Note = new NoteControl(currentWindow);
                List<SShape> shapes = currentWindow.viewControl.Selector.GetShapes();
                // With nothing selected the command closes without editing.
                if (shapes.Count == 0)
                {
                    this.Close();
                    return;
                }
                else if (shapes.Count > 1)
                {
                    // A multiple selection is cleared and the command ends without editing
                    // anything.
                    currentWindow.viewControl.Selector.Clear();
                    this.Close();
                    return;
                }
                else if (shapes.First() is STextNote)
                {
                    STextNote STNote = (STextNote)shapes.First();
                    String note = STNote.GetText();
                    InsertMessageBox inputBox = Note.GetInsertWinow();
                    // Owning the dialog by the frame's window keeps it modal over that window.
                    inputBox.Owner = Window.GetWindow(currentWindow);
                    inputBox.noteTextBox.Text = note;
                    // ShowDialog returns a nullable bool; .Value is true only when the dialog was
                    // confirmed, so a cancel skips the edit and the macro.
                    if (inputBox.ShowDialog().Value)
                    {
                        String editNote = inputBox.noteTextBox.Text;

                        if (shapes.Count == 0)
                        {
                            return;
                        }
                        //批注回溯
                        string NoteText = editNote;
                        STNote.SetText(editNote);
                        // For a note created by someone else, the displayed text gets an author
                        // prefix: with author "A" and typed text "hi", SetText stores "hi" while
                        // EditText receives "A:hi".
                        if (!STNote.GetIsOwnCreate())
                        {
                            editNote = String.Format("{0}:{1}", STNote.GetAuthor(), editNote);
                        }
                        STNote.EditText(editNote);

                        string measureGuid = ((SMeasure)STNote).GetGUID();
                        if (currentWindow.GetMeetingUserManager().IsRecord())
                        {
                            CLICMacrosManager macroManager = currentWindow.GetMeetingUserManager().GetMacroManager();
                            CLICTextNoteMacro textNoteMacro = CLICTextNoteMacro.CreateEditTextNote(measureGuid, NoteText);
                            string textNoteMacroEdit = ElviLio.Base.Utils.ControlResource.FindString("textNoteMacroEdit");
                            textNoteMacro.SetDescription(textNoteMacroEdit);
                            macroManager.Record(textNoteMacro);
                        }
                    }
                }
                else if (shapes.First() is SSequenceNumberNote)
                {
                    SSequenceNumberNote SSNote = (SSequenceNumberNote)shapes.First();
                    String note = SSNote.GetText();
                    InsertNumberBox inputBox = Note.GetInsertNumberWinow();
                    inputBox.Owner = Window.GetWindow(currentWindow);
                    inputBox.noteTextBox.Text = note;
                    if (inputBox.ShowDialog().Value)
                    {
                        String editNote = inputBox.noteTextBox.Text;
                        // Sequence number notes get no author prefix; EditText and SetText both
                        // receive the typed text.
                        SSNote.EditText(editNote);
                        SSNote.SetText(editNote);
                        string measureGuid = ((SMeasure)SSNote).GetGUID();
                        if (currentWindow.GetMeetingUserManager().IsRecord())
                        {
                            CLICMacrosManager macroManager = currentWindow.GetMeetingUserManager().GetMacroManager();
                            CLISequenceNoteMacro sequenceNoteMacro = CLISequenceNoteMacro.CreateEditSequenceNote(measureGuid, editNote);
                            string sequenceNoteMacroEdit = ElviLio.Base.Utils.ControlResource.FindString("sequenceNoteMacroEdit");
                            sequenceNoteMacro.SetDescription(sequenceNoteMacroEdit);
                            macroManager.Record(sequenceNoteMacro);
                        }
                    }
                }
                else if (shapes.First() is SAnnotation)
                {
                    SAnnotation annontation = (SAnnotation)shapes.First();
                    String note = annontation.GetText();
                    // The annotation type chooses the dialog; for any other type no dialog opens
                    // and only the Note.noteText check below decides whether anything is applied.
                    if (annontation.GetAnnotationType().Equals(SAnnotation.ANNOTATION_TYPE_BASE))
                    {
                        Note.GetInsertWinow().noteTextBox.Text = note;
                        Note.GetInsertWinow().ShowDialog();
                    }
                    else if (annontation.GetAnnotationType().Equals(SAnnotation.ANNOTATION_TYPE_ORDER))
                    {
                        // The number is trimmed for display and padded with one space on each side
                        // afterwards, so an entry of "3" is stored as " 3 ".
                        Note.GetInsertNumberWinow().noteTextBox.Text = note.Trim();
                        Note.GetInsertNumberWinow().ShowDialog();
                        if (Note.noteText != null)
                        {
                            Note.noteText = " " + Note.noteText + " ";
                        }
                    }
                    // 批注回溯
                    if (Note.noteText != null)
                    {
                        annontation.SetText(Note.noteText);
                        // The view is refreshed only when ModifyInfo reports true.
                        if (annontation.ModifyInfo())
                        {
                            currentWindow.viewControl.Refresh();
                        }
                        // The event identifies the annotation by its create ID, but the macro
                        // below uses its GUID.
                        OcxHelper.OperationChangedEndEvent(annontation.GetCreateID().ToString(), "Note", "Edit", true);
                    }

                    // The edit is recorded only when the dialog was confirmed with a text.
                    string measureGuid = annontation.GetGUID();
                    if (Note.noteText != null && currentWindow.GetMeetingUserManager().IsRecord())
                    {
                        CLICMacrosManager macroManager = currentWindow.GetMeetingUserManager().GetMacroManager();
                        CLICTextNoteMacro textNoteMacro = CLICTextNoteMacro.CreateEditTextNote(measureGuid, Note.noteText);
                        string textNoteMacroEdit = ElviLio.Base.Utils.ControlResource.FindString("textNoteMacroEdit");
                        textNoteMacro.SetDescription(textNoteMacroEdit);
                        macroManager.Record(textNoteMacro);
                    }
                }
                // 编辑之后selector仍然保留编辑之前状态，再次移动时会造成图形错乱
                currentWindow.viewControl.Selector.Clear();
            }
            // The command also closes here when no enclosing frame was found.
            this.Close();
        }


    }
}
