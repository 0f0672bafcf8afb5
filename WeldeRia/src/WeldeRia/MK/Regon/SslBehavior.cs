/*
 * Installs certificate validation callbacks on ServicePointManager, which apply to every HTTPS
 * connection in the process. AskIfInvalidSsl accepts a valid certificate silently and otherwise
 * asks the user in a dialog, remembering the last answer for each outcome.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Net.Security;
using System.Windows.Forms;

namespace WeldeRia.MK.Regon
{
	public static class SslBehavior {
		/// <summary>
		/// Holds the full text of the last accepted or cancelled prompt. The text includes the
		/// server, the reason and the certificate details, so only an identical failure reuses the
		/// answer, and a new failure overwrites it.
		/// </summary>
		private static string accepted;
		private static string cancelled;

		public static void AcceptInvalidSsl()
		{
			ServicePointManager.ServerCertificateValidationCallback += delegate { return true; };
		}

		public static void AskIfInvalidSsl()
		{
			// Each call adds another handler alongside any already registered.
			ServicePointManager.ServerCertificateValidationCallback += delegate(object o, X509Certificate c, X509Chain i, SslPolicyErrors t)
			{
				if (t == SslPolicyErrors.None)
				{
					return true;
				}

				var cert = "<Nieznany certyfikat>";
				if (c != null)
				{
					cert = "Dane certyfikatu\nPodmiot: " + c.Subject + "\nWystawca: " + c.Issuer + "\nWażny od: " + c.GetEffectiveDateString() + "\nWażny do: " + c.GetExpirationDateString();
				}

				var server = "<Nieznany serwer>";
				// The host is known only when the sender is a WebRequest.
				if (o is WebRequest)
				{
					server = (o as WebRequest).RequestUri.Host;
				}

				var message = @"Połączenie z serwerem (" + server + ") nie jest bezpieczne (powód: " + t.ToString() + ").\n\n" + cert + "\n\nTransmisja danych nie może być zabezpieczona przy użyciu certyfikatów SSL. Poprzez kontynuowanie rozumiesz, akceptujesz i zgadzasz się na niebezpieczeństwo wysłania danych korzystając z niezabezpieczonego kanału, co może nieść za sobą możliwość zmiany, podmiany, nie dostarczenia wiadomości w postaci w której została wysłana lub przechwycenie i dostarczenie wiadomości do innego adresata.\n\nKontynuujesz działanie na własną odpowiedzialność.";
				if (message == accepted)
				{
					return true;
				}
				if (message == cancelled)
				{
					return false;
				}
				var result = MessageBox.Show(message, @"Wystąpił problem z zabezpieczeniami transmisji danych", MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.ServiceNotification);
				if (result == DialogResult.OK)
				{
					accepted = message;
					return true;
				}
				cancelled = message;
				return false;
			};
		}
	}
}
