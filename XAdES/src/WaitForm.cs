/*
 * A fixed modal dialog with a message and a progress bar that ignores every close request until
 * ForceClose is called.
 */
using System.Windows.Forms;

namespace XAdES
{
    /// <summary>
    /// A modal message shown while work runs elsewhere; the user cannot close it, ForceClose
    /// does. A progress maximum of 0 shows a running bar.
    /// </summary>
    public class WaitForm : Form
    {
        /// <summary>
        /// The FormClosing handler cancels every close while this is false.
        /// </summary>
        private bool forced;

        private Label Message;
        private ProgressBar Progress;

        public WaitForm(string message, int progressMaximum)
        {
            InitializeComponent();

            Message.Text = message;
            // A maximum of 0 or less keeps the Marquee style set in InitializeComponent.
            if (progressMaximum > 0)
            {
                Progress.Style = ProgressBarStyle.Continuous;
                Progress.Maximum = progressMaximum;
            }
            FormClosing += (sender, e) => e.Cancel = !forced;
        }
        public void ForceClose()
        {
            // Set before Close so that the FormClosing handler allows this close.
            forced = true;
            Close();
        }

        private void InitializeComponent()
        {
            Message = new Label();
            Progress = new ProgressBar();
            SuspendLayout();

            Message.Location = new System.Drawing.Point(12, 12);
            Message.Name = "Message";
            Message.Size = new System.Drawing.Size(376, 40);
            Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            Progress.Location = new System.Drawing.Point(12, 60);
            Progress.Name = "Progress";
            Progress.Size = new System.Drawing.Size(376, 23);
            Progress.Style = ProgressBarStyle.Marquee;

            ClientSize = new System.Drawing.Size(400, 100);
            ControlBox = false;
            Controls.Add(Message);
            Controls.Add(Progress);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "WaitForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Proszę czekać";
            ResumeLayout(false);
        }
    }
}
