/*
 * Looks up a Polish entity by NIP in the REGON web service and writes the result, serialized as a
 * Response, to the file given with -output. It registers the certificate prompt, reuses or renews
 * a session id, searches, and then fetches the full report for a search hit. Every failure is
 * written to the same file as a Response carrying only Error. The static
 * SidInjectionMessageInspector.Sid must hold the current session id before each service call,
 * because the endpoint behavior reads it from there.
 */
using Regon.pl.stat.regon.uslugaBIRzewnPubl;
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels; // IMPORTANT: DO NOT REMOVE THIS
using System.ServiceModel.Description;
using System.Text;
using System.Windows.Forms;

namespace Regon {

    public static class Program {
        [STAThread]
        public static void Main(string[] argv) {
            // Parsing errors show a usage message and return before any file is written, because
            // no output path is known yet.
            Arguments arguments;
            try {
                arguments = ParseArguments(argv);
            }
            catch (Exception) {
                MessageBox.Show("Nieprawidłowe użycie", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Registered before the first request so that certificate problems produce the prompt
            // instead of failing the connection.
            SslBehavior.AskIfInvalidSsl();
            Execute(arguments, false);
        }

        static void Execute(Arguments arguments, bool forceProxy) {
            try {
                // The session id is copied into the output so that a later run can pass it back
                // with -sid and skip logging in.
                Response response = new Response();
                response.Sid = arguments.Sid;
                // Set before the first call, because even the StatusSesji query is sent with the
                // sid header.
                SidInjectionMessageInspector.Sid = arguments.Sid;

                var remoteAddress = new EndpointAddress("https://wyszukiwarkaregon.stat.gov.pl/wsBIR/UslugaBIRzewnPubl.svc");
                using (var client = new UslugaBIRzewnPublClient(CreateBinding(forceProxy), remoteAddress)) {
                    client.ChannelFactory.Endpoint.Behaviors.Add(new SidInjectionEndpointBehavior());

                    // A given sid is reused only if the service reports StatusSesji "1". An empty
                    // sid skips that query through short-circuiting and goes straight to login.
                    if (string.IsNullOrEmpty(arguments.Sid) || client.GetValue("StatusSesji") != "1") {
                        arguments.Sid = client.Zaloguj("<API_KEY>");
                        // Updated so that every later request from this client carries the new
                        // session.
                        SidInjectionMessageInspector.Sid = arguments.Sid;
                        if (string.IsNullOrEmpty(arguments.Sid)) {
                            string message = client.GetValue("KomunikatUslugi");
                            // An empty login result is retried once, with the proxy forced. The
                            // nested call passes true, so it throws instead of recursing again.
                            if (!forceProxy) {
                                Execute(arguments, true);
                                return;
                            }
                            throw new Exception("Logowanie nieudane. " + message);
                        }
                    }

                    // A null result means the service refused the call and its KomunikatTresc
                    // becomes the error. An empty Data array gets a fixed message instead.
                    PublDaneSzukaj daneSzukaj = client.DaneSzukaj(arguments.Nip);
                    if (daneSzukaj == null) {
                        throw new Exception(client.GetValue("KomunikatTresc"));
                    }
                    if (daneSzukaj.Data.Length == 0) {
                        throw new Exception("Nie odnaleziono danych lub nie można było ich odczytać");
                    }

                    string lastError = null;
                    // Search-level fields are filled first, so a report with no rows still leaves
                    // usable data. lastError is cleared on each record and a success breaks the
                    // loop, so an error survives only when the last record tried failed.
                    foreach (var searchRecord in daneSzukaj.Data) {
                        lastError = null;
                        response.Regon = searchRecord.Regon;
                        response.PostalCode = searchRecord.KodPocztowy;
                        // Without a street, the locality serves as the address line and the
                        // commune as the city.
                        if (string.IsNullOrEmpty(searchRecord.Ulica)) {
                            response.Address = searchRecord.Miejscowosc;
                            response.City = searchRecord.Gmina;
                        }
                        else {
                            response.Address = searchRecord.Ulica;
                            response.City = searchRecord.Miejscowosc;
                        }
                        response.FullName = searchRecord.Nazwa;
                        response.Nip = arguments.Nip;
                        response.Country = "Polska";

                        // Types "F" and "LF" are natural persons. Their three report kinds are
                        // tried in order and the first non-null one is used.
                        if (searchRecord.Typ == "F" || searchRecord.Typ == "LF") {
                            var raport = client.DanePobierzPelnyRaportPublDaneRaportDzialalnoscFizycznejCeidg(searchRecord.Regon) ??
                                         client.DanePobierzPelnyRaportPublDaneRaportDzialalnoscFizycznejRolnicza(searchRecord.Regon) ??
                                         client.DanePobierzPelnyRaportPublDaneRaportDzialalnoscFizycznejPozostala(searchRecord.Regon);
                            if (raport == null) {
                                lastError = client.GetValue("KomunikatTresc");
                                if (!string.IsNullOrEmpty(lastError)) {
                                    // A failed record moves on to the next search hit instead of
                                    // aborting.
                                    continue;
                                }
                                lastError = "Nie odnaleziono szczegółów podmiotu";
                                continue;
                            }
                            var record = raport.Data.FirstOrDefault();
                            if (record == null) {
                                // An empty report keeps the fields taken from the search record
                                // and ends the loop.
                                break;
                            }

                            response.City = record.AdSiedzMiejscowosc_Nazwa;
                            response.FullName = record.Nazwa;
                            response.PostalCode = record.AdSiedzKodPocztowy;
                            response.Regon = record.Regon;

                            if (string.IsNullOrEmpty(record.AdSiedzUlica_Nazwa)) {
                                response.Address = record.AdSiedzMiejscowosc_Nazwa;
                                response.City = record.AdSiedzMiejscowoscPoczty_Nazwa;
                            }
                            else {
                                response.Address = record.AdSiedzUlica_Nazwa;
                            }

                            if (string.IsNullOrEmpty(record.AdSiedzNumerNieruchomosci)) {
                                break;
                            }
                            // The address is built as street, space, building number, then slash
                            // and unit. For example, "Polna", "5", "3" gives "Polna 5/3". Trim
                            // drops the leading space when the street part is null: null + " 5"
                            // gives " 5", which becomes "5".
                            response.Address += " " + record.AdSiedzNumerNieruchomosci;
                            response.Address = response.Address.Trim();
                            if (string.IsNullOrEmpty(record.AdSiedzNumerLokalu)) {
                                break;
                            }
                            response.Address += "/" + record.AdSiedzNumerLokalu;
                            response.Address = response.Address.Trim();
                            break;
                        }
                        else {
                            // Any other type is treated as a legal entity, which has a single
                            // report kind. Here the report's Nip replaces the one from the command
                            // line.
                            var raport = client.DanePobierzPelnyRaportPublDaneRaportPrawna(searchRecord.Regon);
                            if (raport == null) {
                                lastError = client.GetValue("KomunikatTresc");
                                // If KomunikatTresc is empty here, no error is thrown after the
                                // loop, and the output keeps this record's search fields.
                                continue;
                            }
                            var record = raport.Data.FirstOrDefault();
                            if (record == null) {
                                break;
                            }

                            response.Nip = record.Nip;
                            response.City = record.AdSiedzMiejscowosc_Nazwa;
                            response.FullName = record.Nazwa;
                            response.PostalCode = record.AdSiedzKodPocztowy;
                            response.Regon = record.Regon;
                            response.Address = record.AdSiedzUlica_Nazwa;

                            if (string.IsNullOrEmpty(record.AdSiedzUlica_Nazwa)) {
                                response.Address = record.AdSiedzMiejscowosc_Nazwa;
                                response.City = record.AdSiedzMiejscowoscPoczty_Nazwa;
                            }
                            else {
                                response.Address = record.AdSiedzUlica_Nazwa;
                            }

                            if (string.IsNullOrEmpty(record.AdSiedzNumerNieruchomosci)) {
                                break;
                            }
                            response.Address += " " + record.AdSiedzNumerNieruchomosci;
                            response.Address = response.Address.Trim();
                            if (string.IsNullOrEmpty(record.AdSiedzNumerLokalu)) {
                                break;
                            }
                            response.Address += "/" + record.AdSiedzNumerLokalu;
                            response.Address = response.Address.Trim();

                            break;
                        }
                    }
                    if (!string.IsNullOrEmpty(lastError)) {
                        throw new Exception(lastError);
                    }

                }

                response.Sid = arguments.Sid;


                // Only a 5-character code is reformatted, for example "12345" becomes "12-345".
                // Codes of any other length are written as received.
                if (!string.IsNullOrEmpty(response.PostalCode) && response.PostalCode.Length == 5) {
                    response.PostalCode = response.PostalCode.Substring(0, 2) + "-" + response.PostalCode.Substring(2);
                }

                // CreateText replaces any existing file, so each run leaves exactly one result in
                // it.
                using (StreamWriter sw = File.CreateText(arguments.Output)) {
                    sw.Write(response.SerializeToString());
                }
            }
            catch (Exception ex) {
                // The error response has no Sid, so after a failure the next run has to log in
                // again. An exception thrown while writing this file is not caught.
                Response response = new Response {
                    Error = ex.Message
                };

                using (StreamWriter sw = File.CreateText(arguments.Output)) {
                    sw.Write(response.SerializeToString());
                }

            }
        }

        /// <summary>
        /// Builds an HTTPS binding with no client credentials, MTOM encoding and replies capped at
        /// 64 KB. It then applies the proxy rule from BindingExtensions.
        /// </summary>
        private static System.ServiceModel.Channels.Binding CreateBinding(bool forceProxy) {
            WSHttpBinding binding = new WSHttpBinding(SecurityMode.Transport) {
                CloseTimeout = new TimeSpan(0, 1, 0),
                OpenTimeout = new TimeSpan(0, 1, 0),
                ReceiveTimeout = new TimeSpan(0, 10, 0),
                SendTimeout = new TimeSpan(0, 1, 0),
                MaxBufferPoolSize = 512 * 1024,
                MaxReceivedMessageSize = 64 * 1024,
                MessageEncoding = WSMessageEncoding.Mtom,
                TextEncoding = Encoding.UTF8,
                UseDefaultWebProxy = true,
                BypassProxyOnLocal = false,
                TransactionFlow = false,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                AllowCookies = false
            };
            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxStringContentLength = 8192;
            binding.ReaderQuotas.MaxArrayLength = 16384;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxNameTableCharCount = 16384;

            binding.ReliableSession.Ordered = true;
            binding.ReliableSession.InactivityTimeout = new TimeSpan(0, 10, 0);
            binding.ReliableSession.Enabled = false;

            binding.Security.Mode = SecurityMode.Transport;
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
            binding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
            binding.Security.Transport.Realm = string.Empty;

            binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
            binding.Security.Message.NegotiateServiceCredential = true;
            binding.Security.Message.EstablishSecurityContext = true;

            binding.InjectProxy(forceProxy);

            // When an explicit proxy was set, the binding is wrapped in a CustomBinding. That
            // exposes the HTTP transport element, whose KeepAliveEnabled setting WSHttpBinding
            // does not offer.
            if (!binding.UseDefaultWebProxy && binding.ProxyAddress != null) {
                CustomBinding wrappedBinding = new CustomBinding(binding);
                HttpTransportBindingElement httpBinding = wrappedBinding.Elements.Find<HttpTransportBindingElement>();
                httpBinding.KeepAliveEnabled = false;
                return wrappedBinding;
            }
            return binding;
        }

        /// <summary>
        /// Each switch takes the next argument as its value, and a repeated switch overrides the
        /// earlier one. Unknown arguments are ignored.
        /// </summary>
        private static Arguments ParseArguments(string[] argv) {
            Arguments arguments = new Arguments();

            // Parse switchs
            for (int index = 0; index < argv.Length; index++) {
                if (argv[index] == "-nip" || argv[index] == "-n") {
                    // Any exception in this method, including one from reading past the end of
                    // argv, makes Main show the usage error.
                    if (argv.Length < index + 1)
                        throw new Exception();
                    arguments.Nip = argv[index + 1];
                    index++;
                }
                else if (argv[index] == "-output" || argv[index] == "-o") {
                    if (argv.Length < index + 1)
                        throw new Exception();
                    arguments.Output = argv[index + 1];
                    index++;
                }
                else if (argv[index] == "-sid" || argv[index] == "-s") {
                    if (argv.Length < index + 1)
                        throw new Exception();
                    arguments.Sid = argv[index + 1];
                    index++;
                }
            }

            // Validate some of them
            if (arguments.Nip == null || arguments.Output == null)
                throw new Exception();

            // Nip and Output are required and Sid is optional.
            return arguments;
        }
    }
}
