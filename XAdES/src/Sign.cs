/*
 * Signs one document in one of three ways, chosen in SignDocument from the sign method, the
 * caller's flags and the user's answer in a question dialog. External signing saves a canonical
 * copy for another tool and loads the signed file back. The authorization-data path appends NIP or
 * PESEL, names, birth date and amount to a copy of the root element, with no cryptographic
 * signature. Certificate signing wraps the content in this namespace's Object and Document types
 * and signs it with a chosen certificate. Content must be set through SetContent beforehand.
 */
using ExtUtils;
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;

namespace XAdES
{
    public class Sign
    {
        XmlDocument xmlDocContent;
        string stringContent;
        /// <summary>
        /// Base64 subject of the last chosen certificate. It is kept between SignDocument calls so
        /// the certificate dialog preselects it, and it is public so a caller can store and restore
        /// it.
        /// </summary>
        public string lastCertificateIdString;
        /// <summary>
        /// Reset at the start of each SignDocument call and set to true whenever an external path
        /// is taken, even if that path then returns null.
        /// </summary>
        public bool signedWithExternal;
        /// <summary>
        /// Set by SignWithExternal; LoadDocumentSignedWithExternal needs it in non-pure mode.
        /// </summary>
        string savedToSignWithExternalFileName;
        /// <summary>
        /// When true, certificate signing switches hashing to match the certificate; otherwise the
        /// default set at the start of SignDocument stays.
        /// </summary>
        public bool allowSigningWithSHA256;
        /// <summary>
        /// Shows the dialog until the user cancels or accepts every warning for the chosen
        /// certificate. Each No on a warning reopens the dialog, and Cancel returns null.
        /// </summary>
        private X509Certificate2 SelectCertificate()
        {
            bool AllCertificates = false;
            SelectCertificate sc;
            while (true)
            {
                sc = new SelectCertificate(AllCertificates, lastCertificateIdString);
                sc.ShowDialog(new Form { WindowState = FormWindowState.Maximized, TopMost = true, TopLevel = true });

                if (sc.DialogResult == DialogResult.Cancel)
                {
                    Log.Add("Nie wybrano certyfikatu");
                    return null;
                }

                // These are copied before the warnings, so a rejected warning reopens the dialog
                // with the same checkbox state and the same row preselected.
                AllCertificates = sc.AllCertificates;
                lastCertificateIdString = sc.SelectedCertificateIdString;

                if (!sc.SelectedCertificateVerified)
                {
                    if (MessageBox.Show("Wybrano certyfikat z nieprawidłową ścieżką.\n\nPodpisany nim dokument może zostać odrzucony.\n\nCzy jesteś pewien, że chcesz skorzystać z tego podpisu?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        continue;
                    }
                }
                // The date warning is still asked after the path warning was accepted, so both
                // must be accepted.
                if ((!sc.SelectedCertificateDateValid) && (MessageBox.Show("Wybrano certyfikat z niewłaściwym okresem ważności.\n\nPodpisany nim dokument może zostać odrzucony.\n\nCzy jesteś pewien, że chcesz skorzystać z tego podpisu?", "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No))
                {
                    continue;
                }

                break;
            }
            return sc.SelectedCertificate;
        }
        public void SetContent(XmlDocument content)
        {
            xmlDocContent = content;
        }
        /// <summary>
        /// The root element's markup, without any declaration, becomes UTF-8 bytes and then Base64
        /// text stored as string content. xmlDocContent is left untouched, so an XmlDocument set
        /// earlier still wins in SignDocument.
        /// </summary>
        public void SetContentAsBase64(XmlDocument content)
        {
            SetContent(Convert.ToBase64String(Encoding.UTF8.GetBytes(content.DocumentElement.OuterXml)));
        }
        public void SetContent(string content)
        {
            stringContent = content;
        }
        /// <summary>
        /// An XmlDocument takes only one root element, so this is meant for an empty document; a
        /// second root makes AppendChild throw.
        /// </summary>
        public XmlElement AddRootElementTo(XmlDocument _doc, string _prefix, string _name, string _namespace)
        {
            XmlElement el = _doc.CreateElement(_prefix, _name, _namespace);
            _doc.AppendChild(el);
            return el;
        }
        public XmlElement AddElementTo(XmlDocument _doc, XmlElement _at, string _prefix, string _name, string _namespace)
        {
            XmlElement el = _doc.CreateElement(_prefix, _name, _namespace);
            _at.AppendChild(el);
            return el;
        }
        public XmlDocument SignDocument(string defaultFileName, string documentId, string signatureId, string signedPropertiesId, string signatureValueId, SignMethod signMethod, string fileNameAltSign, string fileNameAltSignOut, bool _enveloping = true, X509Certificate2 _certificate = null, bool allowExternal = false, bool pureExternal = false)
        {
            // Reset on every call, so an algorithm matched to an earlier call's certificate does
            // not carry over.
            Hashing.SetHashAlgorithm(HashMethod.Default);

            signedWithExternal = false;
            // When cert is true, the authorization-data branch below runs, not certificate
            // signing. It becomes true only when the question dialog ends with Cancel.
            bool cert = false;
            Form questions = null;
            if (signMethod == SignMethod.Question)
            {
                // A supplied certificate skips all questions. With external signing allowed, QE is
                // shown when there is no alt-sign file and QAE when there is one. Without external
                // signing, QA is shown only when there is an alt-sign file. Otherwise no dialog
                // appears and certificate signing runs.
                if (_certificate == null)
                {
                    if (allowExternal)
                    {
                        if (fileNameAltSign.Length == 0)
                        {
                            questions = new HowToSignQE(pureExternal);
                        }
                        else
                        {
                            questions = new HowToSignQAE(pureExternal);
                        }
                    }
                    else
                    {
                        if (fileNameAltSign.Length > 0)
                        {
                            questions = new HowToSignQA();
                        }
                    }
                }
                if (questions != null)
                {
                    questions.ShowDialog(new Form { WindowState = FormWindowState.Maximized, TopMost = true, TopLevel = true });
                    // No leads to external signing and Cancel to authorization data. Any other
                    // result leaves cert false and goes on to certificate signing.
                    if (questions.DialogResult == DialogResult.No)
                    {
                        signedWithExternal = true;
                        return SignWithExternal(defaultFileName, pureExternal);
                    }
                    if (questions.DialogResult == DialogResult.Cancel)
                    {
                        cert = true;
                    }
                }
            }
            // ForceExternal is tested after the question block. That block runs only for Question,
            // so the two never both apply.
            if (signMethod == SignMethod.ForceExternal)
            {
                signedWithExternal = true;
                return SignWithExternal(defaultFileName, pureExternal);
            }
            if (cert)
            {
                SignData sd = new SignData();

                string nip = "";
                string pesel = "";
                string name = "";
                string surname = "";
                string amount = "";
                DateTime birthDate = DateTime.Today;

                bool prefer = true; //NIP

                using (XmlTextReader xtc = new XmlTextReader(fileNameAltSign))
                {
                    // A null resolver keeps the reader from fetching external resources such as a
                    // DTD.
                    xtc.XmlResolver = null;
                    XmlDocument xmlDocAltSign = new XmlDocument();
                    try
                    {
                        xmlDocAltSign.Load(xtc);

                        // The root must be altSign, and every attribute is optional and keeps its
                        // default when absent. A missing root makes node null. That failure, or a
                        // birthDate not in yyyy-MM-dd form, is caught and logged, and the values
                        // read before it are kept.
                        XmlNode node = xmlDocAltSign.SelectSingleNode("altSign");
                        if (node.Attributes["prefer"] != null)
                        {
                            // Absent or exactly "NIP" keeps prefer true; any other value makes it
                            // false.
                            prefer = node.Attributes["prefer"].InnerText.Equals("NIP");
                        }
                        if (node.Attributes["name"] != null)
                        {
                            name = node.Attributes["name"].InnerText;
                        }
                        if (node.Attributes["surname"] != null)
                        {
                            surname = node.Attributes["surname"].InnerText;
                        }
                        if (node.Attributes["NIP"] != null)
                        {
                            nip = node.Attributes["NIP"].InnerText;
                        }
                        if (node.Attributes["PESEL"] != null)
                        {
                            pesel = node.Attributes["PESEL"].InnerText;
                        }
                        if (node.Attributes["birthDate"] != null)
                        {
                            birthDate = DateTime.ParseExact(node.Attributes["birthDate"].InnerText, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        }
                        if (node.Attributes["amount"] != null)
                        {
                            amount = node.Attributes["amount"].InnerText;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Add("Niepowodzenie w czasie wczytywania danych alt sign, wyjątek: " + ex.Message);
                    }
                }

                sd.NIP.Text = nip;
                sd.PESEL.Text = pesel;
                sd.name.Text = name;
                sd.surname.Text = surname;
                sd.amount.Text = amount;
                sd.birthDate.Value = birthDate;

                // The dialog opens prefilled with the values read above; any result but OK skips
                // to the null return at the end.
                if (sd.ShowDialog(new Form { WindowState = FormWindowState.Maximized, TopMost = true, TopLevel = true }) == DialogResult.OK)
                {
                    nip = sd.NIP.Text;
                    pesel = sd.PESEL.Text;
                    name = sd.name.Text;
                    surname = sd.surname.Text;
                    amount = sd.amount.Text;
                    birthDate = sd.birthDate.Value;

                    // The edited values are written in the same altSign attribute form that is
                    // read above, so this file can serve as fileNameAltSign on a later call;
                    // prefer is not written.
                    if (fileNameAltSignOut.Length > 0)
                    {
                        XmlDocument xmlDocSignOut = new XmlDocument();
                        XmlElement elementAltSignOut = AddRootElementTo(xmlDocSignOut, "", "altSign", "");

                        elementAltSignOut.SetAttribute("NIP", nip);
                        elementAltSignOut.SetAttribute("PESEL", pesel);
                        elementAltSignOut.SetAttribute("name", name);
                        elementAltSignOut.SetAttribute("surname", surname);
                        elementAltSignOut.SetAttribute("amount", amount);
                        elementAltSignOut.SetAttribute("birthDate", birthDate.Year.ToString("0000") + "-" + birthDate.Month.ToString("00") + "-" + birthDate.Day.ToString("00"));

                        xmlDocSignOut.Save(fileNameAltSignOut);
                    }

                    XmlDocument xmlDoc = new XmlDocument();

                    XmlElement elementFirstElement;
                    // A single leading node that is not an element, such as an XML declaration, is
                    // skipped; the test compares the exact type.
                    if (xmlDocContent.FirstChild.GetType() == typeof(XmlElement))
                    {
                        elementFirstElement = (XmlElement)xmlDoc.ImportNode(xmlDocContent.FirstChild, true);
                    }
                    else
                    {
                        elementFirstElement = (XmlElement)xmlDoc.ImportNode(xmlDocContent.FirstChild.NextSibling, true);
                    }

                    xmlDoc.AppendChild(elementFirstElement);

                    // The data block is appended as the last child of the imported root element.
                    XmlElement elementSign = AddElementTo(xmlDoc, elementFirstElement, "podp", "DaneAutoryzujace", "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/");

                    // NIP is written when it is present and PESEL is empty, or when NIP is
                    // preferred and present. For example: NIP "123", PESEL "456", prefer false
                    // gives PESEL. NIP "123", PESEL empty gives NIP. Both empty gives an empty
                    // PESEL element.
                    if ((nip.Length > 0) && (pesel.Length == 0) || prefer && (nip.Length > 0))
                    {
                        XmlElement elementNip = AddElementTo(xmlDoc, elementSign, "podp", "NIP", "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/");
                        elementNip.InnerText = nip;
                    }
                    else
                    {
                        XmlElement elementPesel = AddElementTo(xmlDoc, elementSign, "podp", "PESEL", "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/");
                        elementPesel.InnerText = pesel;
                    }

                    XmlElement elementFirstName = AddElementTo(xmlDoc, elementSign, "podp", "ImiePierwsze", "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/");
                    elementFirstName.InnerText = name;

                    XmlElement elementLastName = AddElementTo(xmlDoc, elementSign, "podp", "Nazwisko", "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/");
                    elementLastName.InnerText = surname;

                    XmlElement elementBirthDate = AddElementTo(xmlDoc, elementSign, "podp", "DataUrodzenia", "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/");
                    elementBirthDate.InnerText = birthDate.Year.ToString("0000") + "-" + birthDate.Month.ToString("00") + "-" + birthDate.Day.ToString("00");

                    XmlElement elementAmount = AddElementTo(xmlDoc, elementSign, "podp", "Kwota", "http://e-deklaracje.mf.gov.pl/Repozytorium/Definicje/Podpis/");
                    // Trace: "1 234,5" becomes "1 234.5", then "1234.5", which parses invariantly
                    // to 1234.5. F2 formats in the current culture, which may give "1234,50", and
                    // the last replace makes it "1234.50". Text that does not parse after the
                    // cleanup, empty text included, throws a FormatException that is not caught
                    // here.
                    amount = amount.Replace(",", ".");
                    amount = amount.Replace(" ", "");
                    amount = (Double.Parse(amount, CultureInfo.InvariantCulture)).ToString("F2");
                    amount = amount.Replace(",", ".");
                    elementAmount.InnerText = amount;

                    Log.Add("Podpisany: " + xmlDoc.OuterXml);

                    return xmlDoc;
                }
            }
            else
            {
                Log.Add("Podpisz dokument");
                Log.Add("Wybor certyfikatu");
                // A certificate passed by the caller skips the dialog and its warnings.
                X509Certificate2 SelectedCertificate = _certificate != null ? _certificate : SelectCertificate();
                Log.Add("Dokonano wyboru certyfikatu");
                // A certificate without a private key cannot sign, so it is handled like no
                // certificate.
                if ((SelectedCertificate != null) && (SelectedCertificate.HasPrivateKey))
                {
                    Log.Add("Certyfikat istnieje");
                    Log.Add(" - " + SelectedCertificate.Subject);

                    if (allowSigningWithSHA256)
                    {
                        Hashing.SetHashAlgorithmToMatchCertificate(SelectedCertificate);
                    }

                    Log.Add("Stworz XAdES");
                    Object objectWithDocument = new Object(_enveloping);
                    // XML content wins over string content when both are set.
                    if (xmlDocContent != null)
                    {
                        objectWithDocument.AddContent(xmlDocContent.DocumentElement);
                    }
                    else
                    {
                        objectWithDocument.AddContent(stringContent);
                    }
                    // When enveloping, documentId becomes both the object's Id and the id used for
                    // its digest; otherwise it is only set as the reference id.
                    if (_enveloping)
                    {
                        objectWithDocument.SetId(documentId);
                        objectWithDocument.SetIdToDigest(documentId);
                    }
                    else
                    {
                        objectWithDocument.SetRefId(documentId);
                    }
                    Log.Add("Stworzono XAdES");

                    Document documentToSign = new Document(signatureId, signedPropertiesId, signatureValueId, _enveloping);
                    Log.Add("Dodano dokument do XAdESa");
                    documentToSign.AddObject(objectWithDocument);

                    Log.Add("Rozpocznij podpisywanie dokumentu");
                    // CreateXMLDocument must run after a successful Sign for document to hold the
                    // result.
                    if (documentToSign.Sign(SelectedCertificate, new WaitForm("Trwa podpisywanie dokumentu", 0)))
                    {
                        Log.Add("Dokument podpisany");
                        documentToSign.CreateXMLDocument();
                        return documentToSign.document;
                    }
                    else
                    {
                        Log.Add("Nie udalo sie podpisac dokumentu");
                    }
                }
                else
                {
                    Log.Add("Certyfikat nie istnieje");
                }
            }
            // Reached when the data dialog is cancelled, no usable certificate is chosen, or
            // signing fails; every such case returns null.
            Log.Add("Jak?");
            return null;
        }
        /// <summary>
        /// Explains the next steps, asks where to save, writes the canonical content and then goes
        /// straight to loading the signed file. A cancelled save or an empty file name returns
        /// null.
        /// </summary>
        XmlDocument SignWithExternal(string defaultFileName, bool pureExternal)
        {
            if (pureExternal)
            {
                MessageBox.Show(new Form { WindowState = FormWindowState.Maximized, TopMost = true }, "Za chwilę zostaniesz poproszony o wskazanie miejsca do zapisania pliku.\n\nPlik ten należy podpisać przy pomocy zewnętrznego narzędzia, a następnie wczytać w następnym oknie.", "Powiadomienie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(new Form { WindowState = FormWindowState.Maximized, TopMost = true }, "Za chwilę zostaniesz poproszony o wskazanie miejsca do zapisania pliku.\n\nW celu weryfikacji tożsamości musi on zostać podpisany.\n\nPo zapisaniu pliku pojawi się okno przeprowadzające przez proces podpisu, a na jego końcu należy wczytać podpisany plik metadanych ponownie do programu Mała Księgowość.\n\nPodpisany plik zostanie wysłany z programu Mała Księgowość.", "Powiadomienie", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "Dokument XML|*.xml";
            saveFile.Title = "Zapisz plik metadanych do podpisu";
            saveFile.FileName = defaultFileName;
            if (saveFile.ShowDialog(new Form { WindowState = FormWindowState.Maximized, TopMost = true, TopLevel = true }) == DialogResult.OK)
            {
                if (saveFile.FileName != "")
                {
                    // Only xmlDocContent is canonicalized here; string content set through
                    // SetContent(string) plays no part. XmlDsigC14NTransform leaves out comments.
                    XmlDsigC14NTransform canonical = new XmlDsigC14NTransform();
                    canonical.LoadInput(xmlDocContent);
                    XmlDocument xmlDoc = new XmlDocument();
                    MemoryStream stream = (MemoryStream)canonical.GetOutput();
                    // With whitespace preserved, Save writes the canonical whitespace unchanged
                    // instead of reformatting it.
                    xmlDoc.PreserveWhitespace = true;
                    xmlDoc.Load(stream);

                    xmlDoc.Save(saveFile.FileName);
                    // The loading step uses this path to watch for the signed file.
                    savedToSignWithExternalFileName = saveFile.FileName;

                    return LoadDocumentSignedWithExternal(pureExternal);
                }
            }
            return null;
        }
        /// <summary>
        /// Repeats until a file loads as XML or the helper dialog (in pure mode the open-file
        /// dialog) is cancelled. A file that fails to load brings the prompt back.
        /// </summary>
        public XmlDocument LoadDocumentSignedWithExternal(bool pureExternal)
        {
            // In non-pure mode the helper gets the full path of the saved file and a watcher
            // before the first prompt, so savedToSignWithExternalFileName must already be set;
            // Path.GetFullPath throws on null.
            SignWithExternalInfo swei = null;
            if (!pureExternal)
            {
                swei = new SignWithExternalInfo();
                swei.SavedFileName = Path.GetFullPath(savedToSignWithExternalFileName);
                swei.InitFileWatcher();
            }
            while (true)
            {
                // These defaults send pure mode straight to the open-file dialog on every round.
                bool selectedLoadSigned = true;
                string loadSignedFileName = "";
                if (!pureExternal)
                {
                    selectedLoadSigned = (swei.StartDialog() == DialogResult.OK);
                    loadSignedFileName = swei.FileNameToLoad;
                }
                // When no file comes from the helper (or in pure mode), an open-file dialog is
                // shown; closing it without a choice brings the helper back, or in pure mode ends
                // the loop.
                if ((selectedLoadSigned) && (loadSignedFileName == ""))
                {
                    OpenFileDialog openFile = new OpenFileDialog();
                    openFile.Filter = "Dokument XML|*.xml|Wszystkie pliki|*.*";
                    openFile.Title = "Wczytaj podpisany plik";
                    selectedLoadSigned = openFile.ShowDialog(new Form { WindowState = FormWindowState.Maximized, TopMost = true, TopLevel = true }) == DialogResult.OK || !pureExternal;

                    // A dialog closed without a choice leaves FileName empty, so nothing is loaded
                    // in that round.
                    if (openFile.FileName != "")
                    {
                        loadSignedFileName = openFile.FileName;
                    }
                }
                if ((selectedLoadSigned) && (loadSignedFileName != ""))
                {
                    // Whitespace is kept, or the loaded signature would no longer verify once saved.
                    XmlDocument xmlDoc = new XmlDocument { PreserveWhitespace = true };
                    // A null resolver keeps the reader from fetching external resources; Close
                    // runs whether loading succeeded or failed.
                    XmlTextReader xtc = new XmlTextReader(loadSignedFileName);
                    xtc.XmlResolver = null;
                    try
                    {
                        xmlDoc.Load(xtc);
                    }
                    catch (Exception ex)
                    {
                        Log.Add("Niepowodzenie, wyjątek: " + ex.Message);
                        xmlDoc = null;
                    }
                    xtc.Close();
                    if (xmlDoc == null)
                    {
                        continue;
                    }
                    return xmlDoc;
                }
                // Reached without loading only when the helper was cancelled, or when the
                // pure-mode open dialog was closed without a choice.
                if (!selectedLoadSigned)
                {
                    break;
                }
            }
            return null;
        }
    }
}
