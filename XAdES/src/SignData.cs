/*
 * A modal form with six labelled fields in rows and buttons for OK and Cancel. The fields are
 * public so the caller can read them after OK.
 */
using System.Windows.Forms;

namespace XAdES
{
    /// <summary>
    /// The personal data that authorise the document in place of a certificate; Sign fills and
    /// reads the fields.
    /// </summary>
    public class SignData : Form
    {
        public TextBox NIP;
        public TextBox PESEL;
        public TextBox name;
        public TextBox surname;
        public DateTimePicker birthDate;
        public TextBox amount;

        private Button OK;
        private Button Cancel;

        public SignData()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each row sits 36 pixels below the previous one, e.g. row 5 puts the field at y 192.
        /// TabIndex follows the row, so Tab moves top to bottom.
        /// </summary>
        private void AddField(string label, Control field, int row)
        {
            Controls.Add(new Label { Location = new System.Drawing.Point(12, 15 + row * 36), Size = new System.Drawing.Size(180, 24), Text = label });
            field.Location = new System.Drawing.Point(200, 12 + row * 36);
            field.Size = new System.Drawing.Size(228, 26);
            field.TabIndex = row;
            Controls.Add(field);
        }

        /// <summary>
        /// AcceptButton and CancelButton make Enter close with OK and Escape close with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            NIP = new TextBox { Name = "NIP" };
            PESEL = new TextBox { Name = "PESEL" };
            name = new TextBox { Name = "name" };
            surname = new TextBox { Name = "surname" };
            birthDate = new DateTimePicker { Name = "birthDate" };
            amount = new TextBox { Name = "amount" };
            OK = new Button();
            Cancel = new Button();
            SuspendLayout();

            AddField("NIP", NIP, 0);
            AddField("PESEL", PESEL, 1);
            AddField("Imię", name, 2);
            AddField("Nazwisko", surname, 3);
            AddField("Data urodzenia", birthDate, 4);
            AddField("Kwota przychodu", amount, 5);

            birthDate.CustomFormat = "yyyy-MM-dd";
            birthDate.Format = DateTimePickerFormat.Custom;

            OK.DialogResult = DialogResult.OK;
            OK.Location = new System.Drawing.Point(124, 230);
            OK.Name = "OK";
            OK.Size = new System.Drawing.Size(149, 40);
            OK.TabIndex = 6;
            OK.Text = "Podpisz";

            Cancel.DialogResult = DialogResult.Cancel;
            Cancel.Location = new System.Drawing.Point(279, 230);
            Cancel.Name = "Cancel";
            Cancel.Size = new System.Drawing.Size(149, 40);
            Cancel.TabIndex = 7;
            Cancel.Text = "Anuluj";

            AcceptButton = OK;
            CancelButton = Cancel;
            ClientSize = new System.Drawing.Size(440, 282);
            Controls.Add(OK);
            Controls.Add(Cancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SignData";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Dane autoryzujące";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
