/*
 * Produces the RSA signature over a document's signed info and stores it as a SignatureValue
 * element. The constructor starts the work on a BackgroundWorker, then blocks in a modal wait form
 * until the completion handler closes it. A caller therefore finds the outcome in IsValid as soon
 * as construction returns.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Serialization;
using ExtUtils;
using System.Windows.Forms;

namespace XAdES
{
    public class SignatureValue : BaseDocument
    {
        private Document documentToSign;
        private bool isValid;
        private WaitForm waitForm;

        /// <summary>
        /// RunWorkerAsync comes before ShowDialog; when a UI thread with a synchronization context
        /// starts the worker, the completion handler runs back on that thread and ends the modal
        /// loop.
        /// </summary>
        public SignatureValue(Document _document, WaitForm _waitForm)
        {
            documentToSign = _document;

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += bw_DoSign;
            bw.RunWorkerCompleted += bw_SignCompleted;

            waitForm = _waitForm;

            try
            {
                bw.RunWorkerAsync();
                using (Form owner = new Form { WindowState = FormWindowState.Maximized, TopMost = true, TopLevel = true })
                {
                    waitForm.ShowDialog(owner);
                }
            }
            catch (Exception ex)
            {
                Log.Add("Niepowodzenie, wyjątek: " + ex.Message);
            }
        }
        private void bw_DoSign(object sender, DoWorkEventArgs e)
        {
            isValid = false;
            Log.Add(" - utworz hash");
            // Hash runs before the try, so an exception from it goes to the worker's completed
            // event; Error there is not read, and isValid stays false from the line above.
            byte[] hash = documentToSign.signedInfo.Hash(HashWhat.Signature);

            Log.Add(" - utworz formatter");
            RSAPKCS1SignatureFormatter signer = new RSAPKCS1SignatureFormatter();
            try
            {
                Log.Add(" - okresl klucz - utworz dostep do klucza prywatnego");
                // The formatter uses the certificate's private key, with the hash algorithm taken
                // from Hashing, so it matches the one used to build the hash above.
                signer.SetKey(documentToSign.certificate.PrivateKey);

                Log.Add(" - klucz\n" + documentToSign.certificate.ToString(true));

                Log.Add(" - okresl algorytm hashowania");
                signer.SetHashAlgorithm(Hashing.GetShortName());

                Log.Add(" - stworz podpis");
                byte[] signedHash = signer.CreateSignature(hash);

                Log.Add(" - dodaj podpis do dokumentu");
                XmlElement element = AddRootXMLDSIGElement("SignatureValue");

                element.InnerText = Convert.ToBase64String(signedHash);
                // The Id attribute is added only when a non-empty id was given.
                if (documentToSign.signatureValueId.Length > 0)
                {
                    element.SetAttribute("Id", documentToSign.signatureValueId);
                }

                Log.Add(" - zapamietaj, ze sie udalo");
                isValid = true;
            }
            catch (CryptographicUnexpectedOperationException ex)
            {
                Log.Add("Niepowodzenie, wyjątek: " + ex.Message);
                MessageBox.Show("Wystąpił problem podczas podpisywania przy pomocy wybranego klucza.\n\n"+ex.Message+"\n\nDokument nie został podpisany.","Niepowodzenie",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
                isValid = false;
            }
            catch (Exception ex)
            {
                Log.Add("Niepowodzenie, wyjątek: " + ex.Message);
                MessageBox.Show("Wystąpił problem podczas podpisywania przy pomocy wybranego klucza.\n\n" + ex.Message + "\n\nDokument nie został podpisany.", "Niepowodzenie", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                isValid = false;
            }
        }
        private void bw_SignCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closing the wait form is what lets the constructor return.
            waitForm.ForceClose();
        }
        public bool IsValid()
        {
            return isValid;
        }
    }
}
