/*
 * Drives the XAdES signing dialogs by passing Ui.Run a list of handlers, in the order the forms
 * and message boxes are expected to appear; each handler acts on its dialog and closes it. Every
 * test gets its own folder under the test certificates' directory and a Sign object loaded with a
 * small declaration. The declaration keeps its whitespace exactly, so saved output can be compared
 * literally. The tests cover the certificate picker, the warning for an expired certificate,
 * personal data read from and written to an altSign file, and signing with an external tool whose
 * output is loaded back.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace XAdES.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Namespace of the signature data elements, such as NIP, PESEL, names and amount, that
        /// Podpis searches.
        /// </summary>
        private const string Podp = "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/";
        /// <summary>
        /// A new folder for each test instance keeps files such as zapisany.xml.xades from leaking
        /// between tests.
        /// </summary>
        private readonly string dir = Path.Combine(TestCertificates.Directory, Guid.NewGuid().ToString("N"));
        private readonly Sign sign = new Sign();

        public DialogTests()
        {
            Directory.CreateDirectory(dir);
            // PreserveWhitespace keeps the newline and indentation, which the external test
            // compares character for character with the saved file.
            var content = new XmlDocument { PreserveWhitespace = true };
            content.LoadXml("<?xml version=\"1.0\"?><Deklaracja xmlns=\"http://crd.gov.pl/wzor/test/\">\n  <Naglowek>PIT</Naglowek>\n</Deklaracja>");
            sign.SetContent(content);
        }

        private XmlDocument SignWith(SignMethod method = SignMethod.Question, string altSign = "", string altSignOut = "", bool allowExternal = false, bool pureExternal = false)
        {
            // The true and null arguments are the same in every test; only the sign method, the
            // altSign paths and the two external flags vary.
            return sign.SignDocument(Path.Combine(dir, "do-podpisu.xml"), "Dokument", "Podpis", "WlasciwosciPodpisu", "WartoscPodpisu", method, altSign, altSignOut, true, null, allowExternal, pureExternal);
        }

        private static string[] Rows(Form form, int column)
        {
            // A row without the requested column gives an empty string, so a certificate with no
            // organization ends with a bare bar in the joined rows.
            return Ui.Find<ListView>(form, "CertificateList").Items.Cast<ListViewItem>().Select(i => i.SubItems.Count > column ? i.SubItems[column].Text : "").ToArray();
        }

        private static Action<Form> Pick(string name)
        {
            return Ui.Expect<SelectCertificate>(form =>
            {
                // Single throws unless exactly one row has the name, so a missing or duplicated
                // certificate fails the test.
                Ui.Find<ListView>(form, "CertificateList").Items.Cast<ListViewItem>().Single(i => i.Text == name).Selected = true;
                Ui.Find<Button>(form, "SelectCert").PerformClick();
            });
        }

        private static XmlDocument Load(string path)
        {
            var document = new XmlDocument();
            document.Load(path);
            return document;
        }

        private static string Podpis(XmlDocument signed, string name)
        {
            var element = signed.GetElementsByTagName(name, Podp);
            // Returns null when the element is absent, which lets tests assert that NIP or PESEL
            // was left out.
            return element.Count > 0 ? element[0].InnerText : null;
        }

        private static string Selected(Form form)
        {
            // Throws when nothing is selected, because index 0 of an empty selection is out of
            // range.
            return Ui.Find<ListView>(form, "CertificateList").SelectedItems[0].Text;
        }

        private static Action<Form> Pick(string name, bool all = false)
        {
            return Ui.Expect<SelectCertificate>(form =>
            {
                // The show-all box is set first, since the expired certificate is listed only when
                // it is checked, as the picker test shows.
                Ui.Find<CheckBox>(form, "AllCertificatesCheckBox").Checked = all;
                Ui.Find<ListView>(form, "CertificateList").Items.Cast<ListViewItem>().Single(i => i.Text == name).Selected = true;
                Ui.Find<Button>(form, "SelectCert").PerformClick();
            });
        }

        private string AltSign(string prefer, string nip, string pesel)
        {
            var path = Path.Combine(dir, "altsign.xml");
            // prefer, NIP and PESEL vary between tests; the amount uses a space and a decimal
            // comma, which the signed output turns into 1234.50.
            File.WriteAllText(path, "<altSign prefer=\"" + prefer + "\" name=\"Jan\" surname=\"Testowy\" NIP=\"" + nip + "\" PESEL=\"" + pesel + "\" birthDate=\"1980-02-03\" amount=\"1 234,5\"/>");
            return path;
        }

        [Fact]
        public void PickerListsValidCertificatesWithSubjectAndOrganizationUnlessAllAreAsked()
        {
            string[] valid = null, all = null;
            string selected = null;
            // With no preselected id, the list shows valid certificates only until the box is
            // checked.
            Ui.Run(() => new SelectCertificate(false, null).ShowDialog(), Ui.Expect<SelectCertificate>(form =>
            {
                valid = Rows(form, 0).Zip(Rows(form, 1), (name, organization) => name + "|" + organization).OrderBy(r => r).ToArray();
                // Selects the second row and checks that switching to all certificates keeps the
                // same selection.
                Ui.Find<ListView>(form, "CertificateList").Items[1].Selected = true;
                selected = Selected(form);
                Ui.Find<CheckBox>(form, "AllCertificatesCheckBox").Checked = true;
                all = Rows(form, 0).OrderBy(r => r).ToArray();
                Assert.Equal(selected, Selected(form));
                Ui.Find<Button>(form, "Cancel").PerformClick();
            }));

            // Rows are sorted because list order is not asserted; the expired certificate appears
            // only in the full list.
            Assert.Equal(new[] { "Anna Testowa|", "Jan Testowy|Firma Testowa" }, valid);
            Assert.Equal(new[] { "Anna Testowa", "Jan Testowy", "Stary Certyfikat" }, all);
        }

        [Fact]
        public void PickedCertificateSignsAndIsPreselectedNextTime()
        {
            var signed = Ui.Run(() => SignWith(), Pick("Anna Testowa"));

            // The embedded X509Certificate must be the raw bytes of the certificate that was
            // picked.
            Assert.Equal(TestCertificates.Sha256.RawData, Convert.FromBase64String(signed.GetElementsByTagName("X509Certificate", "http://www.w3.org/2000/09/xmldsig#")[0].InnerText));
            string preselected = null;
            // Passing the last certificate id back makes the picker preselect that row.
            Ui.Run(() => new SelectCertificate(false, sign.lastCertificateIdString).ShowDialog(), Ui.Expect<SelectCertificate>(form =>
            {
                preselected = Selected(form);
                Ui.Find<Button>(form, "Cancel").PerformClick();
            }));
            Assert.Equal("Anna Testowa", preselected);
        }

        [Fact]
        public void ExpiredCertificateIsSignedWithOnlyAfterTheWarningIsAccepted()
        {
            string reopened = null;
            var signed = Ui.Run(() => SignWith(),
                Pick("Stary Certyfikat", all: true),
                Ui.Answer("Pytanie", DialogResult.No),
                Ui.Expect<SelectCertificate>(form =>
                {
                    reopened = Selected(form) + "|" + form.AllCertificates;
                    Ui.Find<Button>(form, "SelectCert").PerformClick();
                }),
                Ui.Answer("Pytanie", DialogResult.Yes));

            Assert.Equal("Stary Certyfikat|True", reopened);
            Assert.Equal(TestCertificates.Expired.RawData, Convert.FromBase64String(signed.GetElementsByTagName("X509Certificate", "http://www.w3.org/2000/09/xmldsig#")[0].InnerText));
        }

        [Fact]
        public void CancelledPickerReturnsNull()
        {
            // Cancel on the first dialog makes SignDocument return null.
            Assert.Null(Ui.Run(() => SignWith(), Ui.Press("Cancel")));
        }

        [Fact]
        public void PickerWithNoRowSelectedTakesNoCertificate()
        {
            DialogResult afterSelect = DialogResult.OK;
            Assert.Null(Ui.Run(() => SignWith(), Ui.Expect<SelectCertificate>(form =>
            {
                var list = Ui.Find<ListView>(form, "CertificateList");
                // The selection is cleared both before and after the box is checked, because
                // switching lists keeps the selection.
                list.SelectedItems.Clear();
                Ui.Find<CheckBox>(form, "AllCertificatesCheckBox").Checked = true;
                list.SelectedItems.Clear();
                // Show and Select with no row selected must do nothing: the dialog result stays
                // None and the form stays open for Cancel.
                Ui.Find<Button>(form, "ShowCert").PerformClick();
                Ui.Find<Button>(form, "SelectCert").PerformClick();
                afterSelect = form.DialogResult;
                Ui.Find<Button>(form, "Cancel").PerformClick();
            })));
            Assert.Equal(DialogResult.None, afterSelect);
        }

        [Fact]
        public void PersonalDataFromTheAltSignFileAreAddedAndWrittenOut()
        {
            var altSignOut = Path.Combine(dir, "altsign-out.xml");
            string prefilled = null;
            var signed = Ui.Run(() => SignWith(altSign: AltSign("NIP", "1010101010", "80020312345"), altSignOut: altSignOut),
                Ui.Expect<HowToSignQA>(form => Ui.Find<Button>(form, "PersonalData").PerformClick()),
                Ui.Expect<SignData>(form =>
                {
                    prefilled = string.Join("|", form.NIP.Text, form.PESEL.Text, form.name.Text, form.surname.Text, form.amount.Text, form.birthDate.Value.ToString("yyyy-MM-dd"));
                    form.name.Text = "Janina";
                    Ui.Find<Button>(form, "OK").PerformClick();
                }));

            // Both numbers are prefilled, but because NIP is preferred, only NIP reaches the
            // signature.
            Assert.Equal("1010101010|80020312345|Jan|Testowy|1 234,5|1980-02-03", prefilled);
            Assert.Equal("Deklaracja", signed.DocumentElement.LocalName);
            // The DaneAutoryzujace element is appended as the last child of the root.
            Assert.Equal("DaneAutoryzujace", signed.DocumentElement.LastChild.LocalName);
            Assert.Equal("1010101010", Podpis(signed, "NIP"));
            Assert.Null(Podpis(signed, "PESEL"));
            Assert.Equal("Janina", Podpis(signed, "ImiePierwsze"));
            Assert.Equal("1980-02-03", Podpis(signed, "DataUrodzenia"));
            // The amount "1 234,5" is written as 1234.50, with the space dropped, a decimal point
            // and two places.
            Assert.Equal("1234.50", Podpis(signed, "Kwota"));

            string readBack = null;
            // The altSignOut file written above is read back as input and carries the edited first
            // name.
            Assert.Null(Ui.Run(() => SignWith(altSign: altSignOut),
                Ui.Press("PersonalData"),
                Ui.Expect<SignData>(form =>
                {
                    readBack = form.name.Text + "|" + form.NIP.Text + "|" + form.birthDate.Value.ToString("yyyy-MM-dd");
                    Ui.Find<Button>(form, "Cancel").PerformClick();
                })));
            Assert.Equal("Janina|1010101010|1980-02-03", readBack);
        }

        /// <summary>
        /// A preferred number wins when it is given, and an empty one falls back to the other.
        /// PESEL preferred with both present gives PESEL; NIP preferred but empty gives PESEL;
        /// PESEL preferred but empty gives NIP.
        /// </summary>
        [Theory]
        [InlineData("PESEL", "1010101010", "80020312345", "PESEL")]
        [InlineData("NIP", "", "80020312345", "PESEL")]
        [InlineData("PESEL", "1010101010", "", "NIP")]
        public void NipOrPeselIsChosenByPreferenceAndWhatIsGiven(string prefer, string nip, string pesel, string chosen)
        {
            var signed = Ui.Run(() => SignWith(altSign: AltSign(prefer, nip, pesel)), Ui.Press("PersonalData"), Ui.Press("OK"));

            Assert.NotNull(Podpis(signed, chosen));
            Assert.Null(Podpis(signed, chosen == "NIP" ? "PESEL" : "NIP"));
        }

        [Fact]
        public void MissingAltSignFileOpensAnEmptyForm()
        {
            string fields = null;
            Assert.Null(Ui.Run(() => SignWith(altSign: Path.Combine(dir, "brak.xml")),
                Ui.Press("PersonalData"),
                Ui.Expect<SignData>(form =>
                {
                    fields = form.NIP.Text + form.PESEL.Text + form.name.Text + form.amount.Text;
                    Ui.Find<Button>(form, "Cancel").PerformClick();
                })));
            // A missing altSign file is not an error, and every field starts empty.
            Assert.Equal("", fields);
        }

        [Fact]
        public void ExternallySignedFileIsLoadedWhenItAppearsBesideTheSavedOne()
        {
            var saved = Path.Combine(dir, "zapisany.xml");
            // ForceExternal skips the question: after the notice, the document is saved where
            // chosen and the info form waits for a .xades file beside it.
            var signed = Ui.Run(() => SignWith(SignMethod.ForceExternal),
                Ui.Answer("Powiadomienie", DialogResult.OK),
                Ui.ChooseFile(saved),
                Ui.Expect<SignWithExternalInfo>(form => File.WriteAllText(Path.Combine(dir, "zapisany.xml.xades"), "<Podpisany>\n  <Podpis />\n</Podpisany>")));

            // The saved copy is the content without the XML declaration, with its whitespace
            // intact.
            Assert.Equal("<Deklaracja xmlns=\"http://crd.gov.pl/wzor/test/\">\n  <Naglowek>PIT</Naglowek>\n</Deklaracja>", File.ReadAllText(saved));
            Assert.Equal("<Podpisany>\n  <Podpis />\n</Podpisany>", signed.OuterXml);
            // signedWithExternal is set once the external path is taken, even if it is cancelled
            // later, as the next test shows.
            Assert.True(sign.signedWithExternal);
        }

        [Fact]
        public void ExternalChosenInTheQuestionCanBeCancelled()
        {
            Assert.Null(Ui.Run(() => SignWith(allowExternal: true),
                Ui.Expect<HowToSignQE>(form => Ui.Find<Button>(form, "External").PerformClick()),
                Ui.Answer("Powiadomienie", DialogResult.OK),
                Ui.ChooseFile(Path.Combine(dir, "zapisany.xml")),
                Ui.Press("Cancel")));
            Assert.True(sign.signedWithExternal);
        }

        [Fact]
        public void ExternallySignedFileCanBeOpenedByHand()
        {
            var signedByHand = Path.Combine(dir, "inny.xml");
            File.WriteAllText(signedByHand, "<Podpisany/>");

            // With both an altSign path and external signing allowed, the question form is
            // HowToSignQAE; LoadByHand then asks for the signed file directly.
            var signed = Ui.Run(() => SignWith(altSign: "altsign.xml", allowExternal: true),
                Ui.Expect<HowToSignQAE>(form => Ui.Find<Button>(form, "External").PerformClick()),
                Ui.Answer("Powiadomienie", DialogResult.OK),
                Ui.ChooseFile(Path.Combine(dir, "zapisany.xml")),
                Ui.Press("LoadByHand"),
                Ui.ChooseFile(signedByHand));

            Assert.Equal("Podpisany", signed.DocumentElement.Name);
        }

        [Fact]
        public void PureExternalOpensTheSignedFileOnly()
        {
            var signedByHand = Path.Combine(dir, "inny.xml");
            File.WriteAllText(signedByHand, "<Podpisany/>");

            // pureExternal skips the info form, so after saving, an open dialog asks for the
            // signed file at once.
            var signed = Ui.Run(() => SignWith(SignMethod.ForceExternal, pureExternal: true),
                Ui.Answer("Powiadomienie", DialogResult.OK),
                Ui.ChooseFile(Path.Combine(dir, "zapisany.xml")),
                Ui.ChooseFile(signedByHand));

            Assert.Equal("Podpisany", signed.DocumentElement.Name);
        }

        [Fact]
        public void PureExternalEndsWhenTheOpenDialogIsCancelled()
        {
            // Cancelling that open dialog ends signing with null.
            Assert.Null(Ui.Run(() => SignWith(SignMethod.ForceExternal, pureExternal: true),
                Ui.Answer("Powiadomienie", DialogResult.OK),
                Ui.ChooseFile(Path.Combine(dir, "zapisany.xml")),
                Ui.Answer("Wczytaj podpisany plik", DialogResult.Cancel)));
        }
    }
}
