/*
 * Builds a throwaway CA and three RSA certificates with openssl once per test run and loads each
 * one with its private key. The static constructor works in order: scratch directory, store
 * location, CA config with an empty index and a serial file, the self-signed CA, then Make for
 * each certificate. A failing tool throws, which fails the type initializer and with it every test
 * that reads these fields.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace XAdES.Tests
{
    /// <summary>
    /// Certificates made with openssl by a test CA on the fixed keys in Keys/ (each checked to come
    /// back from Mono's store with its private key) and put, with their keys, into a Mono
    /// CurrentUser\My store of the tests' own (XDG_CONFIG_HOME).
    /// </summary>
    internal static class TestCertificates
    {
        /// <summary>
        /// Unique per run, and the working directory of every tool Run starts.
        /// </summary>
        public static readonly string Directory = Path.Combine(Path.GetTempPath(), "xades-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly X509Certificate2 Sha1;
        public static readonly X509Certificate2 Sha256;
        public static readonly X509Certificate2 Expired;

        static TestCertificates()
        {
            System.IO.Directory.CreateDirectory(Directory);
            // This must be set before the first certmgr call in Make.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Directory, "config"));
            // The any policy needs only commonName and takes organizationName if present.
            // unique_subject = no lets the CA sign a subject more than once.
            File.WriteAllText(Path.Combine(Directory, "ca.cnf"), "[ca]\ndefault_ca = test\n[test]\ndatabase = index.txt\nnew_certs_dir = .\nserial = serial\npolicy = any\nunique_subject = no\n[any]\ncommonName = supplied\norganizationName = optional\n");
            File.WriteAllText(Path.Combine(Directory, "index.txt"), "");
            // openssl ca reads the next serial, in hex, from this file and advances it.
            File.WriteAllText(Path.Combine(Directory, "serial"), "1000\n");
            Run("openssl", "req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -days 30 -subj \"/CN=Testowe CA\"");

            Sha1 = Make("sha1", "sha1", "/CN=Jan Testowy/O=Firma Testowa", "");
            Sha256 = Make("sha256", "sha256", "/CN=Anna Testowa", "");
            // This certificate gets a fixed validity window in place of the default 30 days.
            Expired = Make("expired", "sha256", "/CN=Stary Certyfikat/O=Dawna Firma", "-startdate 20200101000000Z -enddate 20210101000000Z");
        }

        /// <summary>
        /// Copies the key under a random name so files never clash, makes a CSR from it and has the
        /// CA sign it with the given digest. It then packs certificate and key into a pfx under a
        /// fixed password and adds both to the store.
        /// </summary>
        private static X509Certificate2 Make(string key, string digest, string subject, string dates)
        {
            string name = Guid.NewGuid().ToString("N");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Keys", key + ".pem"), Path.Combine(Directory, name + ".key"));
            Run("openssl", "req -new -key " + name + ".key -out " + name + ".csr -subj \"" + subject + "\"");
            // A non-empty dates argument replaces -days 30.
            Run("openssl", "ca -batch -config ca.cnf -cert ca.crt -keyfile ca.key -notext -md " + digest + " -in " + name + ".csr -out " + name + ".crt " + (dates.Length > 0 ? dates : "-days 30"));
            Run("openssl", "pkcs12 -export -inkey " + name + ".key -in " + name + ".crt -out " + name + ".pfx -passout pass:test -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1");
            Run("certmgr", "-add -c My " + name + ".crt");
            Run("certmgr", "-importKey -c -p test My " + name + ".pfx");
            // The returned certificate is loaded from the pfx, not from the store, with its key
            // exportable.
            return new X509Certificate2(Path.Combine(Directory, name + ".pfx"), "test", X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Reads stdout to the end, then stderr, then waits. A non-zero exit throws with the
        /// command line and the combined output.
        /// </summary>
        private static void Run(string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments) { WorkingDirectory = Directory, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(program + " " + arguments + ": " + output);
                }
            }
        }
    }
}
