/*
 * A fixed dialog whose three buttons close it with Yes, No or Cancel. The protected constructor
 * hides buttons according to its flags, and each subclass fixes those flags. When pureExternal is
 * false, the External button gets a different label.
 */
using System.Windows.Forms;

namespace XAdES
{
    /// <summary>
    /// Asks how to sign. Yes: with a certificate; No: with an outside tool; Cancel: with personal
    /// data. Each question offers only its own answers and cannot be closed otherwise.
    /// </summary>
    public class HowToSign : Form
    {
        private Label Question;
        private FlowLayoutPanel Answers;
        private Button Certificate;
        private Button External;
        private Button PersonalData;

        protected HowToSign(bool allowExternal, bool allowPersonalData, bool pureExternal)
        {
            InitializeComponent();

            // A FlowLayoutPanel skips hidden controls, so the visible buttons close up with no
            // gap.
            External.Visible = allowExternal;
            PersonalData.Visible = allowPersonalData;
            if (!pureExternal)
            {
                External.Text = "Podpis poza programem, krok po kroku";
            }
        }

        /// <summary>
        /// The button Names are what Ui.Press looks up.
        /// </summary>
        private void InitializeComponent()
        {
            Question = new Label();
            Answers = new FlowLayoutPanel();
            Certificate = new Button();
            External = new Button();
            PersonalData = new Button();
            SuspendLayout();

            Question.Location = new System.Drawing.Point(12, 12);
            Question.Name = "Question";
            Question.Size = new System.Drawing.Size(416, 30);
            Question.Text = "Wybierz sposób podpisania dokumentu.";

            Answers.FlowDirection = FlowDirection.TopDown;
            Answers.Location = new System.Drawing.Point(12, 48);
            Answers.Name = "Answers";
            Answers.Size = new System.Drawing.Size(416, 170);
            Answers.Controls.Add(Certificate);
            Answers.Controls.Add(External);
            Answers.Controls.Add(PersonalData);

            Certificate.DialogResult = DialogResult.Yes;
            Certificate.Name = "Certificate";
            Certificate.Size = new System.Drawing.Size(410, 50);
            Certificate.Text = "Podpis certyfikatem kwalifikowanym";

            External.DialogResult = DialogResult.No;
            External.Name = "External";
            External.Size = new System.Drawing.Size(410, 50);
            External.Text = "Podpis zewnętrznym narzędziem";

            PersonalData.DialogResult = DialogResult.Cancel;
            PersonalData.Name = "PersonalData";
            PersonalData.Size = new System.Drawing.Size(410, 50);
            PersonalData.Text = "Podpis danymi autoryzującymi (NIP lub PESEL)";

            ClientSize = new System.Drawing.Size(440, 250);
            ControlBox = false;
            Controls.Add(Question);
            Controls.Add(Answers);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "HowToSign";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Podpis dokumentu";
            ResumeLayout(false);
        }
    }

    /// <summary>Certificate or outside tool.</summary>
    public class HowToSignQE : HowToSign
    {
        public HowToSignQE(bool pureExternal) : base(true, false, pureExternal)
        {
        }
    }

    /// <summary>Certificate, personal data or outside tool.</summary>
    public class HowToSignQAE : HowToSign
    {
        public HowToSignQAE(bool pureExternal) : base(true, true, pureExternal)
        {
        }
    }

    /// <summary>Certificate or personal data.</summary>
    public class HowToSignQA : HowToSign
    {
        public HowToSignQA() : base(false, true, false)
        {
        }
    }
}
