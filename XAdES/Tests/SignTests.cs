/*
 * Exercises Sign end to end. Each test builds a Sign over a small fixed declaration and runs
 * SignDocument on the Ui thread with a generated certificate. It then inspects the returned XML
 * and checks it with SignedXml. SignWith fixes the ids the assertions look for and a scratch
 * folder for the file to sign. Verifies works on a reloaded copy, so one test can show both that
 * the signature holds and that changing a signed node breaks it.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XAdES.Tests
{
    public class SignTests
    {
        /// <summary>
        /// The Id on Podmiot lets the enveloped theory point its reference at an element inside the
        /// content, and the namespaced NIP is the node that theory alters.
        /// </summary>
        private const string Content = "<Deklaracja xmlns=\"http://crd.gov.pl/wzor/test/\" xmlns:etd=\"http://crd.gov.pl/etd/test/\"><Naglowek>PIT</Naglowek><Podmiot Id=\"Podmiot1\"><etd:NIP>1010101010</etd:NIP></Podmiot></Deklaracja>";
        private const string Ds = SignedXml.XmlDsigNamespaceUrl;
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own subfolder of the
        /// shared certificate directory and saved files never collide.
        /// </summary>
        private readonly string dir = Path.Combine(TestCertificates.Directory, Guid.NewGuid().ToString("N"));

        public SignTests()
        {
            Directory.CreateDirectory(dir);
        }

        private static XmlDocument ContentDocument()
        {
            var content = new XmlDocument { PreserveWhitespace = true };
            content.LoadXml(Content);
            return content;
        }

        private static Sign WithContent()
        {
            var sign = new Sign();
            sign.SetContent(ContentDocument());
            return sign;
        }

        /// <summary>
        /// Optional arguments follow SignDocument's parameters in order. No test passes dialog
        /// steps, so any dialog SignDocument showed would stay open until Ui.Run times out.
        /// </summary>
        private XmlDocument SignWith(Sign sign, SignMethod method = SignMethod.Question, string altSign = "", string altSignOut = "", bool enveloping = true, X509Certificate2 certificate = null, bool allowExternal = false, bool pureExternal = false, string documentId = "Dokument")
        {
            return sign.SignDocument(Path.Combine(dir, "do-podpisu.xml"), documentId, "Podpis", "WlasciwosciPodpisu", "WartoscPodpisu", method, altSign, altSignOut, enveloping, certificate, allowExternal, pureExternal);
        }

        private static bool Verifies(XmlDocument signed, X509Certificate2 certificate, Action<XmlDocument> change = null)
        {
            // The change is applied to a fresh parse of the result, so the signed document the
            // test holds is never altered.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(signed.OuterXml);
            change?.Invoke(document);
            var signedXml = new SignedXml(document);
            // Only the first ds:Signature is checked; each result here holds one.
            signedXml.LoadXml((XmlElement)document.GetElementsByTagName("Signature", Ds)[0]);
            // With verifySignatureOnly true, CheckSignature checks against this certificate's key
            // alone and builds no chain.
            return signedXml.CheckSignature(certificate, true);
        }

        private static string Attribute(XmlDocument document, string element, string attribute)
        {
            return ((XmlElement)document.GetElementsByTagName(element, Ds)[0]).GetAttribute(attribute);
        }

        /// <summary>
        /// The Object with Id Dokument must wrap the declaration, and QualifyingProperties must
        /// target the Signature's Id.
        /// </summary>
        [Fact]
        public void EnvelopingSignatureWithGivenCertificateHoldsContentAndVerifies()
        {
            var signed = Ui.Run(() => SignWith(WithContent(), certificate: TestCertificates.Sha1));

            Assert.Equal("Signature", signed.DocumentElement.LocalName);
            Assert.Equal("Podpis", signed.DocumentElement.GetAttribute("Id"));
            Assert.Equal("WartoscPodpisu", Attribute(signed, "SignatureValue", "Id"));
            var content = (XmlElement)signed.SelectSingleNode("//*[@Id='Dokument']");
            Assert.Equal("Object", content.LocalName);
            Assert.Equal("Deklaracja", content.FirstChild.LocalName);
            Assert.Equal("#Podpis", ((XmlElement)signed.GetElementsByTagName("QualifyingProperties", Document.XAdESNamespace)[0]).GetAttribute("Target"));
            Assert.Equal(1, signed.GetElementsByTagName("CertDigest", Document.XAdESNamespace).Count);
            Assert.Equal(SignedXml.XmlDsigRSASHA1Url, Attribute(signed, "SignatureMethod", "Algorithm"));
            Assert.True(Verifies(signed, TestCertificates.Sha1));
            // Changing signed content must break the check.
            Assert.False(Verifies(signed, TestCertificates.Sha1, d => d.GetElementsByTagName("Naglowek")[0].InnerText = "CIT"));
            // SigningTime sits in SignedProperties, which SignedInfo references by Id, so changing
            // it must also break the check.
            Assert.False(Verifies(signed, TestCertificates.Sha1, d => d.GetElementsByTagName("SigningTime", Document.XAdESNamespace)[0].InnerText = "2001-01-01T00:00:00Z"));
        }

        /// <summary>
        /// An empty document id gives an empty reference URI, meaning the whole document. A given
        /// id gives a fragment reference, e.g. Podmiot1 gives #Podmiot1.
        /// </summary>
        [Theory]
        [InlineData("", "")]
        [InlineData("Podmiot1", "#Podmiot1")]
        public void EnvelopedSignatureGoesInsideTheContentRoot(string documentId, string uri)
        {
            var signed = Ui.Run(() => SignWith(WithContent(), enveloping: false, certificate: TestCertificates.Sha1, documentId: documentId));

            Assert.Equal("Deklaracja", signed.DocumentElement.LocalName);
            // Enveloped, the Signature is appended as the last child of the content root.
            Assert.Equal("Signature", signed.DocumentElement.LastChild.LocalName);
            Assert.Equal(uri, Attribute(signed, "Reference", "URI"));
            // The enveloped-signature transform keeps the Signature out of its own digest.
            Assert.Equal(SignedXml.XmlDsigEnvelopedSignatureTransformUrl, Attribute(signed, "Transform", "Algorithm"));
            Assert.True(Verifies(signed, TestCertificates.Sha1));
            Assert.False(Verifies(signed, TestCertificates.Sha1, d => d.GetElementsByTagName("NIP", "http://crd.gov.pl/etd/test/")[0].InnerText = "2"));
        }

        /// <summary>
        /// A SHA-256 certificate yields SHA-256 algorithms only when allowSigningWithSHA256 is set.
        /// Otherwise the signature method and every digest fall back to SHA-1.
        /// </summary>
        [Theory]
        [InlineData(true, SignedXml.XmlDsigRSASHA256Url, SignedXml.XmlDsigSHA256Url)]
        [InlineData(false, SignedXml.XmlDsigRSASHA1Url, SignedXml.XmlDsigSHA1Url)]
        public void Sha256CertificateGivesSha256OnlyWhenAllowed(bool allow, string signatureMethod, string digestMethod)
        {
            var sign = WithContent();
            sign.allowSigningWithSHA256 = allow;

            var signed = Ui.Run(() => SignWith(sign, certificate: TestCertificates.Sha256));

            Assert.Equal(signatureMethod, Attribute(signed, "SignatureMethod", "Algorithm"));
            // Every DigestMethod must use the same algorithm, both in the references and in the
            // CertDigest.
            Assert.All(signed.GetElementsByTagName("DigestMethod", Ds).Cast<XmlElement>(), e => Assert.Equal(digestMethod, e.GetAttribute("Algorithm")));
            Assert.True(Verifies(signed, TestCertificates.Sha256));
        }

        /// <summary>
        /// SetContentAsBase64 carries the content as base64 text in the Object. Decoding that text
        /// as UTF-8 must give back Content exactly.
        /// </summary>
        [Fact]
        public void Base64ContentIsCarriedAsText()
        {
            var sign = new Sign();
            sign.SetContentAsBase64(ContentDocument());

            var signed = Ui.Run(() => SignWith(sign, certificate: TestCertificates.Sha1));

            var text = signed.SelectSingleNode("//*[@Id='Dokument']").InnerText;
            Assert.Equal(Content, Encoding.UTF8.GetString(Convert.FromBase64String(text)));
            Assert.True(Verifies(signed, TestCertificates.Sha1));
        }
    }
}
