/*
 * A modal dialog lists certificates from the current user's personal store and lets the user pick
 * one for signing. FillWithCertificates rebuilds the Certificates list and the ListView rows
 * together, so a row index is also an index into Certificates. When no certificate qualifies, a
 * single null entry and a placeholder row keep that pairing. The constructor fills the list and
 * preselects the certificate whose subject the caller remembered, and the checkbox refills the
 * list with or without certificates outside their validity period. The select button and a double
 * click copy the chosen certificate and its flags into public fields, which the caller reads after
 * the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Text;

namespace XAdES
{
    public class SelectCertificate : Form
    {
        /// <summary>
        /// When true, the list also shows certificates outside their validity period; the caller
        /// reads it back after the dialog closes so the next dialog opens in the same mode.
        /// </summary>
        public bool AllCertificates;
        public X509Certificate2 SelectedCertificate;
        /// <summary>
        /// Base64 of the UTF-8 bytes of the chosen certificate's Subject, or empty when none is
        /// chosen; the constructor decodes a string of this same form back into a subject to
        /// preselect a row.
        /// </summary>
        public string SelectedCertificateIdString;
        /// <summary>
        /// Runs parallel to the ListView rows: entry i belongs to row i, and the only null entry is
        /// the placeholder added when no certificate qualifies.
        /// </summary>
        private List<X509Certificate2> Certificates;
        /// <summary>
        /// True exactly when a certificate is stored and false when none is; it is set from nothing
        /// else.
        /// </summary>
        public bool SelectedCertificateVerified;
        /// <summary>
        /// True when the local time at the moment of selection lies between NotBefore and NotAfter,
        /// both ends included.
        /// </summary>
        public bool SelectedCertificateDateValid;

        private IContainer components;
        private Button Cancel;
        private Button SelectCert;
        private CheckBox AllCertificatesCheckBox;
        private Button ShowCert;
        private ListView CertificateList;

        public SelectCertificate(bool _AllCertificates, string LastCertificateIdString)
        {
            AllCertificates = _AllCertificates;

            InitializeComponent();

            AllCertificatesCheckBox.Checked = AllCertificates;
            // The handler is attached only after Checked is set, so this first assignment does not
            // fire ChangedAllCertificates and cause an extra refill.
            AllCertificatesCheckBox.CheckedChanged += ChangedAllCertificates;

            // The list width is split 2:2:1; with the designer width of 716 that gives 286, 286
            // and 143 pixels after integer division.
            CertificateList.Columns.Add("Certyfikat", CertificateList.Size.Width * 2 / 5);
            CertificateList.Columns.Add("Organizacja", CertificateList.Size.Width * 2 / 5);
            CertificateList.Columns.Add("Ważny do", CertificateList.Size.Width * 1 / 5, HorizontalAlignment.Center);

            FillWithCertificates();

            // A null or empty id passes "", which matches only the placeholder's empty subject;
            // otherwise SelectCertificateInList falls back to row 0.
            SelectCertificateInList(LastCertificateIdString != null && LastCertificateIdString != "" ? Encoding.UTF8.GetString(Convert.FromBase64String(LastCertificateIdString)) : "");

            ActiveControl = CertificateList;
            FormBorderStyle = FormBorderStyle.FixedSingle;
        }
        /// <summary>
        /// MultiSelect is off, so there is at most one selected index.
        /// </summary>
        void StoreSelectedCertificate()
        {
            // A click on empty list space clears the selection; that counts as no certificate,
            // like the placeholder row.
            SelectedCertificate = CertificateList.SelectedIndices.Count > 0 ? Certificates[CertificateList.SelectedIndices[0]] : null;
            if (SelectedCertificate != null)
            {
                // For example, the subject "CN=Test, O=Acme" is turned into UTF-8 bytes and then
                // Base64, the same form the constructor decodes.
                SelectedCertificateIdString = Convert.ToBase64String(Encoding.UTF8.GetBytes(SelectedCertificate.Subject));
                SelectedCertificateVerified = true;

                SelectedCertificateDateValid = ((SelectedCertificate.NotBefore <= DateTime.Now) && (DateTime.Now <= SelectedCertificate.NotAfter));
            }
            else
            {
                SelectedCertificateIdString = "";
                SelectedCertificateVerified = false;
                SelectedCertificateDateValid = false;
            }
        }
        /// <summary>
        /// SelectCert carries DialogResult.OK, so the form closes after this handler unless the
        /// result is reset here.
        /// </summary>
        private void SelectCert_Click(object sender, EventArgs e)
        {
            StoreSelectedCertificate();
            // With no row selected the dialog stays open, as after a double click on the placeholder.
            if (SelectedCertificate == null)
            {
                DialogResult = DialogResult.None;
            }
        }
        /// <summary>
        /// A double click closes with Yes instead of OK; a caller that only tests for Cancel treats
        /// both as a choice.
        /// </summary>
        private void CertificateList_DoubleClick(object sender, EventArgs e)
        {
            StoreSelectedCertificate();
            if (SelectedCertificate != null)
            {
                DialogResult = DialogResult.Yes;
                Close();
            }
        }
        /// <summary>
        /// The selection is captured before the refill, because FillWithCertificates clears the
        /// rows and replaces Certificates. The certificate is then found again by subject, or row 0
        /// is selected if the new filter dropped it.
        /// </summary>
        private void ChangedAllCertificates(object sender, EventArgs e)
        {
            AllCertificates = AllCertificatesCheckBox.Checked;

            X509Certificate2 selectedCert = CertificateList.SelectedIndices.Count > 0 ? Certificates[CertificateList.SelectedIndices[0]] : null;

            FillWithCertificates();

            SelectCertificateInList(selectedCert != null ? selectedCert.Subject : "");

            ActiveControl = CertificateList;
        }
        /// <summary>
        /// Walks Certificates and the rows in step, selecting each row whose subject equals
        /// CertSubject and clearing the others. A null entry compares as "". Row 0 always exists,
        /// because FillWithCertificates never leaves Certificates empty.
        /// </summary>
        void SelectCertificateInList(string CertSubject)
        {
            int Id = 0;
            bool Selected = false;
            foreach (X509Certificate2 cert in Certificates)
            {
                string CertId = cert != null ? cert.Subject : "";
                if (CertSubject == CertId)
                {
                    CertificateList.Items[Id].Focused = true;
                    CertificateList.Items[Id].Selected = true;
                    Selected = true;
                }
                else
                {
                    CertificateList.Items[Id].Focused = false;
                    CertificateList.Items[Id].Selected = false;
                }
                Id++;
            }
            if (!Selected)
            {
                CertificateList.Items[0].Focused = true;
                CertificateList.Items[0].Selected = true;
            }
        }
        public void FillWithCertificates()
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            // OpenExistingOnly makes Open fail when the store does not exist, rather than creating
            // it.
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
            Certificates = new List<X509Certificate2>();

            DateTime now = DateTime.Now;

            CertificateList.BeginUpdate();
            CertificateList.Items.Clear();

            X509Certificate2 cert;
            while (enumerator.MoveNext())
            {
                cert = enumerator.Current;

                DateTime notBefore = cert.NotBefore;
                DateTime notAfter = cert.NotAfter;

                // A single value of now is used for every certificate, so all of them are judged
                // at the same instant.
                if ((!AllCertificates) && ((now < notBefore) || (now > notAfter)))
                {
                    continue;
                }

                Certificates.Add(cert);
                string friendlyname = cert.FriendlyName;
                // An empty friendly name falls back to the subject's simple name.
                if (friendlyname == "")
                {
                    friendlyname = cert.GetNameInfo(X509NameType.SimpleName, false);
                }

                string subjectname = cert.SubjectName.Name;
                // For example, "CN=Test, O=Acme, C=PL" finds "O=", steps two characters past it,
                // and cuts at the next comma, giving "Acme". When O is the last part, the rest of
                // the string is taken. Without "O=" the column is empty.
                int onum = subjectname.IndexOf("O=");
                if (onum >= 0)
                {
                    onum += 2;
                    int endonum = subjectname.IndexOf(",", onum);
                    if (endonum >= 0)
                    {
                        subjectname = subjectname.Substring(onum, endonum - onum);
                    }
                    else
                    {
                        subjectname = subjectname.Substring(onum);
                    }
                }
                else
                {
                    subjectname = "";
                }

                CertificateList.Items.Add(new ListViewItem(new[] { friendlyname, subjectname, notAfter.ToShortDateString() }));
            }
            // The null entry keeps rows and list entries paired, and the disabled buttons prevent
            // choosing or showing the placeholder.
            if (Certificates.Count == 0)
            {
                Certificates.Add(null);
                CertificateList.Items.Add(new ListViewItem(new[] { "Brak ważnych certyfikatów" }));
                SelectCert.Enabled = false;
                ShowCert.Enabled = false;
            }
            else
            {
                SelectCert.Enabled = true;
                ShowCert.Enabled = true;
            }

            CertificateList.EndUpdate();
        }

        private void ShowCert_Click(object sender, EventArgs e)
        {
            // The null check skips the placeholder row.
            if (CertificateList.SelectedIndices.Count > 0 && Certificates[CertificateList.SelectedIndices[0]] != null)
            {
                X509Certificate2UI.DisplayCertificate(Certificates[CertificateList.SelectedIndices[0]], CertificateList.Handle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton makes Enter act as SelectCert, and CancelButton makes Escape act as Cancel.
        /// With ControlBox off, the dialog ends through these or a double click. HideSelection off
        /// keeps the chosen row highlighted while a button has focus.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectCertificate));
            Cancel = new Button();
            SelectCert = new Button();
            AllCertificatesCheckBox = new CheckBox();
            ShowCert = new Button();
            CertificateList = new ListView();
            SuspendLayout();

            Cancel.DialogResult = DialogResult.Cancel;
            Cancel.Location = new System.Drawing.Point(578, 330);
            Cancel.Name = "Cancel";
            Cancel.Size = new System.Drawing.Size(149, 62);
            Cancel.TabIndex = 1;
            Cancel.Text = "Anuluj";
            Cancel.UseVisualStyleBackColor = true;

            SelectCert.DialogResult = DialogResult.OK;
            SelectCert.Location = new System.Drawing.Point(423, 330);
            SelectCert.Name = "SelectCert";
            SelectCert.Size = new System.Drawing.Size(149, 62);
            SelectCert.TabIndex = 2;
            SelectCert.Text = "Wybierz";
            SelectCert.UseVisualStyleBackColor = true;
            SelectCert.Click += SelectCert_Click;

            AllCertificatesCheckBox.AutoSize = true;
            AllCertificatesCheckBox.Location = new System.Drawing.Point(12, 330);
            AllCertificatesCheckBox.Name = "AllCertificatesCheckBox";
            AllCertificatesCheckBox.Size = new System.Drawing.Size(181, 24);
            AllCertificatesCheckBox.TabIndex = 3;
            AllCertificatesCheckBox.Text = "Wszystkie certyfikaty";
            AllCertificatesCheckBox.UseVisualStyleBackColor = true;

            ShowCert.Location = new System.Drawing.Point(268, 330);
            ShowCert.Name = "ShowCert";
            ShowCert.Size = new System.Drawing.Size(149, 62);
            ShowCert.TabIndex = 4;
            ShowCert.Text = "Wyświetl";
            ShowCert.UseVisualStyleBackColor = true;
            ShowCert.Click += ShowCert_Click;

            CertificateList.FullRowSelect = true;
            CertificateList.HideSelection = false;
            CertificateList.Location = new System.Drawing.Point(12, 12);
            CertificateList.MultiSelect = false;
            CertificateList.Name = "CertificateList";
            CertificateList.Size = new System.Drawing.Size(716, 298);
            CertificateList.TabIndex = 5;
            CertificateList.UseCompatibleStateImageBehavior = false;
            CertificateList.View = View.Details;
            CertificateList.DoubleClick += CertificateList_DoubleClick;

            AcceptButton = SelectCert;
            AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = Cancel;
            ClientSize = new System.Drawing.Size(740, 410);
            ControlBox = false;
            Controls.Add(CertificateList);
            Controls.Add(ShowCert);
            Controls.Add(AllCertificatesCheckBox);
            Controls.Add(SelectCert);
            Controls.Add(Cancel);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "SelectCertificate";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Wybór Certyfikatu";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
