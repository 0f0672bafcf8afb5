/*
 * Redirects a WSHttpBinding through a fixed proxy on Windows XP and Vista, or whenever forced. On
 * those older systems it first makes the user confirm, in a dialog, that the transfer cannot be
 * secured with SSL certificates. That confirmation is asked at most once per process.
 */
using System;
using System.ServiceModel;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace WeldeRia.MK.Regon
{
	public static class BindingExtensions
	{
		/// <summary>
		/// Set after the user accepts, so later calls skip the dialog.
		/// </summary>
		private static bool olderWindowsConfirmed = false;

		public static void InjectProxy(this WSHttpBinding binding, bool force)
		{
			if (force || Environment.OSVersion.IsWindowsXp() || Environment.OSVersion.IsWindowsVista())
			{
				// A forced proxy skips the confirmation.
				if (!force) CheckSystemNetFramework();

				binding.UseDefaultWebProxy = false;
				binding.ProxyAddress = new Uri("http://proxy.example:8889/");
			}
		}

		public static void CheckSystemNetFramework()
		{
			if (olderWindowsConfirmed) return;

			string windowsVersion = "starszego";
			if (Environment.OSVersion.IsWindowsXp())
			{
				windowsVersion = "Windows XP";
			}
			else if (Environment.OSVersion.IsWindowsVista())
			{
				windowsVersion = "Windows Vista";
			}

			// Cancel is the default button, and ServiceNotification shows the box even without an
			// application window.
			var result = MessageBox.Show(@"Ponieważ korzystasz z systemu " + windowsVersion + " transmisja danych nie może być zabezpieczona przy użyciu certyfikatów SSL. Poprzez kontynuowanie rozumiesz, akceptujesz i zgadzasz się na niebezpieczeństwo wysłania danych korzystając z niezabezpieczonego kanału, co może nieść za sobą możliwość zmiany, podmiany, nie dostarczenia wiadomości w postaci w której została wysłana lub przechwycenie i dostarczenie wiadomości do innego adresata. W celu zapewnienia odpowiedniego poziomu zabezpieczeń należy skorzystać z nowszej wersji systemu Windows.", @"Wystąpił problem z zabezpieczeniami systemu Windows", MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2, MessageBoxOptions.ServiceNotification);
			if (result != DialogResult.OK)
			{
				// Declining ends the process with exit code 5.
				Environment.Exit(5);
			}
			olderWindowsConfirmed = true;
		}
	}
}
