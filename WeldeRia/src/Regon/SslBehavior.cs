/*
 * Installs a process-wide server-certificate check. The check accepts error-free certificates and
 * otherwise asks the user with a dialog describing the server, the certificate and the error. The
 * decision is remembered by comparing the full dialog text. The same server, certificate and error
 * therefore give the same answer without asking again, while any difference prompts anew.
 */
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Regon {
    public static class SslBehavior {

        /// <summary>
        /// Text of the last accepted prompt. Only one accepted and one cancelled text are
        /// remembered at a time.
        /// </summary>
        public static string accepted;

        public static string cancelled;

        /// <summary>
        /// Delegates to AskIfInvalidSsl, so it installs the same prompting check.
        /// </summary>
        public static void AcceptInvalidSsl() {
            AskIfInvalidSsl();
        }

        /// <summary>
        /// The handler is added with +=, so each call registers one more handler on the shared
        /// callback.
        /// </summary>
        public static void AskIfInvalidSsl() {
            ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(
                (o, c, i, t) => {
                    // Certificates with no policy errors pass without any prompt.
                    if (t == SslPolicyErrors.None) {
                        return true;
                    }

                    string certificateValue = "<Nieznany certyfikat>";
                    if (c != null) {
                        certificateValue = "Dane certyfikatu\n" +
                                           "Podmiot: " + c.Subject + "\n" +
                                           "Wystawca: " + c.Issuer + "\n" +
                                           "Ważny od: " + c.GetEffectiveDateString() + "\n" +
                                           "Ważny do: " + c.GetExpirationDateString();
                    }

                    string serverValue = "<Nieznany serwer>";
                    // The host name is known only when the sender is a WebRequest. Otherwise a
                    // placeholder is shown.
                    if (o is WebRequest) {
                        serverValue = (o as WebRequest).RequestUri.Host;
                    }

                    string message = "Połączenie z serwerem (" + serverValue + ") nie jest bezpieczne " +
                                     "(powód: " + t.ToString() + ").\n\n" +
                                     certificateValue + "\n\n" +
                                     "Transmisja danych nie może być zabezpieczona przy użyciu certyfikatów SSL. Poprzez " +
                                     "kontynuowanie rozumiesz, akceptujesz i zgadzasz się na niebezpieczeństwo wysłania " +
                                     "danych korzystając z nie zabezpieczonego kanału, co może nieść za sobą możliwość " +
                                     "zmiany, podmiany, nie dostarczenia wiadomości w postaci w której została wysłana lub " +
                                     "przechwycenie i dostarczenie wiadomości do innego adresata.\n\n" +
                                     "Błąd może występować ze względu na wygasły certyfikat systemu z którym program się " +
                                     "komunikuje lub próbę ataku.\n\n" +
                                     "Kontynuujesz działanie na własną odpowiedzialność.";

                    // Because the certificate details and the error kind are part of the text, a
                    // changed certificate never matches an earlier decision.
                    if (message == accepted) {
                        return true;
                    }
                    if (message == cancelled) {
                        return false;
                    }
                    // Cancel is the default button, so dismissing the dialog rejects the
                    // connection. The call then fails, and Program writes the failure to the
                    // output file.
                    if (MessageBox.Show(message,
                        "Wystąpił problem z zabezpieczeniami transmisji danych",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button2, MessageBoxOptions.ServiceNotification) == DialogResult.OK) {
                        accepted = message;
                        return true;
                    }
                    else {
                        cancelled = message;
                        return false;
                    }
                });
        }
    }
 }
