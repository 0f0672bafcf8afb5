/*
 * Routes a WCF binding through a fixed HTTP proxy when a proxy is forced or when the process runs
 * on Windows XP or Vista. On those systems it first asks the user to accept an unprotected
 * channel. The answer is kept in a static flag, so the dialog appears at most once per process.
 * Refusing ends the process with exit code 5.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;

namespace Regon {
    public static class BindingExtensions {

        /// <summary>
        /// Set only after the user presses OK, so later calls in the same process return without
        /// showing the dialog again.
        /// </summary>
        private static bool olderWindowsConfirmed;

        /// <summary>
        /// With force true the OS check and the dialog are both skipped and the proxy is always
        /// applied. Program.Execute passes true on its retry after a failed login.
        /// </summary>
        public static void InjectProxy(this WSHttpBinding binding, bool force) {
            if (force || Environment.OSVersion.IsWindowsXp() || Environment.OSVersion.IsWindowsVista()) {
                if (!force) {
                    // .net framework under win xp and vista is too old for certificate validation
                    CheckSystemNetFramework();
                }
                // WCF uses ProxyAddress only when UseDefaultWebProxy is false. CreateBinding also
                // reads this pair of settings to decide whether to wrap the binding.
                binding.UseDefaultWebProxy = false;
                binding.ProxyAddress = new Uri("http://proxy.example:8888/");
            }
        }

        public static void CheckSystemNetFramework() {
            if (olderWindowsConfirmed) {
                return;
            }

            // Fallback name shown when neither the XP check nor the Vista check matches.
            string osName = "starszego";
            if (Environment.OSVersion.IsWindowsXp()) {
                osName = "Windows XP";
            }
            if (Environment.OSVersion.IsWindowsVista()) {
                osName = "Windows Vista";
            }

            // Cancel is the default button. Any answer other than OK exits the process at once, so
            // no output file is written.
            if (MessageBox.Show(
                    "Ponieważ korzystasz z systemu " + osName + " transmisja danych nie może być " +
                    "zabezpieczona przy użyciu certyfikatów SSL. Poprzez kontynuowanie rozumiesz, " +
                    "akceptujesz i zgadzasz się na niebezpieczeństwo wysłania danych korzystając z nie " +
                    "zabezpieczonego kanału, co może nieść za sobą możliwość zmiany, podmiany, nie " +
                    "dostarczenia wiadomości w postaci w której została wysłana lub przechwycenie i " +
                    "dostarczenie wiadomości do innego adresata. W celu zapewnienia odpowiedniego poziomu " +
                    "zabezpieczeń należy skorzystać z nowszej wersji systemu Windows.",
                    "Wystąpił problem z zabezpieczeniami systemu Windows",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button2, MessageBoxOptions.ServiceNotification) != DialogResult.OK) {
                Environment.Exit(5);
            }
            olderWindowsConfirmed = true;
        }
    }
}
