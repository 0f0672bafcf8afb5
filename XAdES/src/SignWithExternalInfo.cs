/*
 * The caller sets SavedFileName, calls InitFileWatcher, then calls StartDialog, which shows the
 * form modally over a maximized topmost owner. SynchronizingObject delivers the watcher's events
 * on the form's thread, so FileAppeared can set DialogResult directly.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace XAdES
{
    /// <summary>
    /// Guides the user while an outside tool signs the saved file. A file named like it that
    /// appears beside it and loads as XML closes the dialog with OK and FileNameToLoad; the
    /// button to load by hand gives OK with an empty FileNameToLoad; Cancel stops.
    /// </summary>
    public class SignWithExternalInfo : Form
    {
        public string SavedFileName;
        public string FileNameToLoad = "";
        private FileSystemWatcher watcher;

        private Label Info;
        private Button LoadByHand;
        private Button Cancel;

        public SignWithExternalInfo()
        {
            InitializeComponent();
        }
        public void InitFileWatcher()
        {
            Info.Text = "Plik do podpisu zapisano jako:\n" + SavedFileName + "\n\nPodpisz go zewnętrznym narzędziem i zapisz podpisany plik w tym samym katalogu; zostanie on wczytany, gdy się pojawi.\n\nMożesz też wskazać podpisany plik ręcznie.";
            // The filter is the saved name without its extension plus *. For example, a saved
            // doc.xml matches doc-signed.xml or doc.xml.xades.
            watcher = new FileSystemWatcher(Path.GetDirectoryName(SavedFileName), Path.GetFileNameWithoutExtension(SavedFileName) + "*");
            watcher.SynchronizingObject = this;
            watcher.Created += FileAppeared;
            // A file written in place or renamed into a matching name is caught as well as a newly
            // created one.
            watcher.Changed += FileAppeared;
            watcher.Renamed += FileAppeared;
            watcher.EnableRaisingEvents = true;
        }
        public DialogResult StartDialog()
        {
            // Cleared so a file found in an earlier run is not reported again.
            FileNameToLoad = "";
            return ShowDialog(new Form { WindowState = FormWindowState.Maximized, TopMost = true, TopLevel = true });
        }
        /// <summary>
        /// A file still being written does not load yet; its next change is seen again.
        /// </summary>
        private void FileAppeared(object sender, FileSystemEventArgs e)
        {
            // Events that arrive while the form is not shown, or that concern the saved file
            // itself, are ignored.
            if (!Visible || e.FullPath == SavedFileName)
            {
                return;
            }
            try
            {
                // Opening the file also fails while its writer still holds it locked, and that
                // case is skipped the same way.
                new XmlDocument().Load(e.FullPath);
            }
            catch (Exception)
            {
                return;
            }
            FileNameToLoad = e.FullPath;
            // Ends ShowDialog with OK.
            DialogResult = DialogResult.OK;
        }
        protected override void Dispose(bool disposing)
        {
            // Disposed with the form so it stops raising events.
            if (disposing && watcher != null)
            {
                watcher.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Info = new Label();
            LoadByHand = new Button();
            Cancel = new Button();
            SuspendLayout();

            Info.Location = new System.Drawing.Point(12, 12);
            Info.Name = "Info";
            Info.Size = new System.Drawing.Size(516, 180);

            LoadByHand.DialogResult = DialogResult.OK;
            LoadByHand.Location = new System.Drawing.Point(224, 200);
            LoadByHand.Name = "LoadByHand";
            LoadByHand.Size = new System.Drawing.Size(149, 62);
            LoadByHand.Text = "Wskaż plik";

            Cancel.DialogResult = DialogResult.Cancel;
            Cancel.Location = new System.Drawing.Point(379, 200);
            Cancel.Name = "Cancel";
            Cancel.Size = new System.Drawing.Size(149, 62);
            Cancel.Text = "Anuluj";

            CancelButton = Cancel;
            ClientSize = new System.Drawing.Size(540, 290);
            ControlBox = false;
            Controls.Add(Info);
            Controls.Add(LoadByHand);
            Controls.Add(Cancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "SignWithExternalInfo";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Podpis zewnętrznym narzędziem";
            ResumeLayout(false);
        }
    }
}
