/*
 * Looks up one tax number in the BIR register over SOAP and writes the result as XML to the output
 * file. Main checks the arguments and prepares the service point. Execute then reuses or opens a
 * session, searches for the entity, and takes its address and type from the search rows. Next it
 * fetches the full report chosen by type and silo to add dates, region and contact details. The
 * session id travels in the static SidInjectionMessageInspector.Sid, which must be current before
 * each call. Any exception is caught and written as a response that holds only the error.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.IO;
using WeldeRia.MK.Regon.Model;
using System.Text;
using WeldeRia.MK.Regon.Service;
using System.Linq;

namespace WeldeRia.MK.Regon
{
	public static class Program
	{
		[STAThread]
		public static int Main(params string[] args)
		{
			var arguments = new ArgumentsReader<Arguments>().Read(args);

			// Exit code 13, with no file written, when -n or -o is missing.
			if (string.IsNullOrEmpty(arguments.Nip) || string.IsNullOrEmpty(arguments.Output))
			{
				Environment.ExitCode = 13;
				return 13;
			}

			WebRequestUtils.ReadyServicePoint();

			Execute(arguments);
			return 0;
		}

		private static void Execute(Arguments arguments)
		{
			try
			{
				var response = new Response();
				response.Sid = arguments.Sid;
				// The static Sid is set before any call, so the status check below runs with the
				// sid that was passed in.
				SidInjectionMessageInspector.Sid = arguments.Sid;
				// The environment variable overrides the public endpoint; the tests use it to
				// reach the stub.
				var address = new EndpointAddress(Environment.GetEnvironmentVariable("REGON_BIR_ADDRESS") ?? "https://wyszukiwarkaregon.stat.gov.pl/wsBIR/UslugaBIRzewnPubl.svc");
				using (var client = new UslugaBIRzewnPublClient(CreateBinding(arguments.ForceProxy), address))
				{
					client.ChannelFactory.Endpoint.Behaviors.Add(new SidInjectionEndpointBehavior());

					// With no sid, the status is never asked; any status other than 1 counts as a
					// dead session and leads to a fresh login.
					if (string.IsNullOrEmpty(arguments.Sid) || client.GetValue("StatusSesji") != "1")
					{
						arguments.Sid = client.Zaloguj("YOUR_BIR_API_KEY");
						// The new sid must replace the static one before any further call.
						SidInjectionMessageInspector.Sid = arguments.Sid;
						if (string.IsNullOrEmpty(arguments.Sid))
						{
							var message = client.GetValue("KomunikatUslugi");
							// The first failure reruns the whole Execute once with the proxy
							// forced; the flag stays true, so a second failure throws with the
							// service message.
							if (!arguments.ForceProxy)
							{
								arguments.ForceProxy = true;
								Execute(arguments);
								return;
							}
							throw new RegonException(@"Logowanie nieudane. " + message);
						}
					}
					var daneSzukajPodmioty = client.DaneSzukajPodmioty(arguments.Nip);
					// A null result means the search failed, and the service's own message becomes
					// the error, as for an unknown NIP in the tests.
					if (daneSzukajPodmioty == null)
					{
						throw new RegonException(client.GetValue("KomunikatTresc"));
					}
					if (daneSzukajPodmioty.Data.Length == 0)
					{
						throw new RegonException("Nie odnaleziono danych lub nie można było ich odczytać");
					}
					string typ = null;
					string silosId = null;
					// Each row overwrites the response, and the loop stops at the first row with
					// no end date, so an active row wins; if every row is closed, the last one is
					// kept.
					foreach (var daneSzukajPodmioty_record in daneSzukajPodmioty.Data)
					{
						var addressBuilder = new StringBuilder();
						typ = daneSzukajPodmioty_record.Typ;
						silosId = daneSzukajPodmioty_record.SilosID;
						response.Regon = daneSzukajPodmioty_record.Regon;
						response.PostalCode = daneSzukajPodmioty_record.KodPocztowy;
						// Without a street, the town takes the street's place in the address and
						// the municipality becomes the city.
						if (string.IsNullOrEmpty(daneSzukajPodmioty_record.Ulica))
						{
							addressBuilder.Append(daneSzukajPodmioty_record.Miejscowosc);
							response.City = daneSzukajPodmioty_record.Gmina;
						}
						else
						{
							addressBuilder.Append(daneSzukajPodmioty_record.Ulica);
							response.City = daneSzukajPodmioty_record.Miejscowosc;
						}
						response.FullName = daneSzukajPodmioty_record.Nazwa;
						response.Nip = daneSzukajPodmioty_record.Nip;
						response.Country = "Polska";
						// Example: street S, building 12 and premises 3 give "S 12/3"; a premises
						// number without a building number is dropped.
						if (!string.IsNullOrEmpty(daneSzukajPodmioty_record.NrNieruchomosci))
						{
							addressBuilder.Append(" " + daneSzukajPodmioty_record.NrNieruchomosci);
							if (!string.IsNullOrEmpty(daneSzukajPodmioty_record.NrLokalu))
							{
								addressBuilder.Append("/" + daneSzukajPodmioty_record.NrLokalu);
							}
						}
						response.Address = addressBuilder.ToString();
						response.EndDate = daneSzukajPodmioty_record.DataZakonczeniaDzialalnosci;
						if (string.IsNullOrEmpty(daneSzukajPodmioty_record.DataZakonczeniaDzialalnosci))
						{
							break;
						}
					}
					// P and LP map to P, and F and LF map to F; any other type leaves LegalForm
					// empty and no full report is fetched below.
					if (typ == "P" || typ == "LP")
					{
						response.LegalForm = "P"; // spółka
					}
					else if (typ == "F" || typ == "LF")
					{
						response.LegalForm = "F"; // osoba fizyczna
					}
					if (!string.IsNullOrEmpty(response.Regon))
					{
						IDane dane = null;
						if (typ == "P" || typ == "LP")
						{
							dane = PobierzPelnyRaportBIR11OsPrawna(response, client);
						}
						else if (typ == "F")
						{
							// Only type F asks the general report for names, and type LF skips it;
							// when several records come back, the last record's names remain.
							var danePelnyRaport = client.DanePobierzPelnyRaportBIR11OsFizycznaDaneOgolne(response.Regon);
							var danePelnyRaportData = (danePelnyRaport != null ? danePelnyRaport.Data : null) ?? new Bir11OsFizycznaDaneOgolne.Record[0];
							foreach (var danePelnyRaportData_record in danePelnyRaportData)
							{
								response.FirstName = danePelnyRaportData_record.Imie1;
								response.LastName = danePelnyRaportData_record.Nazwisko;
							}
							dane = PobierzPelnyRaportBIR11OsFizycznaDzialalnosc(response, client, silosId);
						}
						else if (typ == "LF")
						{
							dane = PobierzPelnyRaportBIR11OsFizycznaDzialalnosc(response, client, silosId);
						}
						if (dane != null)
						{
							IRecord record = dane.Data.FirstOrDefault();
							if (record != null)
							{
								response.StartDate = record.DataRozpoczeciaDzialalnosci;
								response.Voivodeship = record.AdSiedzWojewodztwo_Nazwa;
								response.County = record.AdSiedzPowiat_Nazwa;
								response.Municipality = record.AdSiedzGmina_Nazwa;
								// If the address begins with the seat's town name, as it does when
								// there was no street, the post-office town is taken as the city
								// instead.
								if (!string.IsNullOrEmpty(response.Address) && !string.IsNullOrEmpty(record.AdSiedzMiejscowosc_Nazwa) && response.Address.StartsWith(record.AdSiedzMiejscowosc_Nazwa))
								{
									response.City = record.AdSiedzMiejscowoscPoczty_Nazwa;
								}
								else
								{
									response.City = record.AdSiedzMiejscowosc_Nazwa;
								}
								response.Email = record.AdresEmail;
								response.Phone = record.NumerTelefonu;
								if (!string.IsNullOrEmpty(response.Voivodeship))
								{
									response.Voivodeship = response.Voivodeship.ToLower();
								}
							}
						}
					}
				}
				// Copies back the sid actually used, which differs from the input after a new
				// login.
				response.Sid = arguments.Sid;
				if (!string.IsNullOrEmpty(response.PostalCode) && response.PostalCode.Length == 5)
				{
					// A five-digit code gets a dash after two digits, so 00950 becomes 00-950;
					// other lengths are left unchanged.
					response.PostalCode = response.PostalCode.Substring(0, 2) + "-" + response.PostalCode.Substring(2);
				}
				using (StreamWriter writer = File.CreateText(arguments.Output))
				{
					writer.Write(Utils.SerializeToString(response));
				}
			}
			catch (Exception ex)
			{
				// A new response holds only the error, so neither partial data nor the sid is
				// written.
				var response = new Response();
				response.Error = ex.Message;
				using (StreamWriter writer = File.CreateText(arguments.Output))
				{
					writer.Write(Utils.SerializeToString(response));
				}
			}
		}

		private static IDane PobierzPelnyRaportBIR11OsFizycznaDzialalnosc(Response response, UslugaBIRzewnPublClient client, string silosId)
		{
			IDane danePelnyRaport;
			// Silos 2 and 3 have their own activity reports; any other silo, null included, uses
			// the Ceidg one.
			switch (silosId)
			{
				case "2":
					danePelnyRaport = client.DanePobierzPelnyRaportBIR11OsFizycznaDzialalnoscRolnicza(response.Regon);
					break;
				case "3":
					danePelnyRaport = client.DanePobierzPelnyRaportBIR11OsFizycznaDzialalnoscPozostala(response.Regon);
					break;
				default:
					danePelnyRaport = client.DanePobierzPelnyRaportBIR11OsFizycznaDzialalnoscCeidg(response.Regon);
					break;
			}
			return danePelnyRaport;
		}

		private static IDane PobierzPelnyRaportBIR11OsPrawna(Response response, UslugaBIRzewnPublClient client)
		{
			return client.DanePobierzPelnyRaportBIR11OsPrawna(response.Regon);
		}

		private static Binding CreateBinding(bool forceProxy)
		{
			var httpsBinding = new WSHttpBinding(SecurityMode.Transport);
			httpsBinding.CloseTimeout = new TimeSpan(0, 1, 0);
			httpsBinding.OpenTimeout = new TimeSpan(0, 1, 0);
			httpsBinding.ReceiveTimeout = new TimeSpan(0, 10, 0);
			httpsBinding.SendTimeout = new TimeSpan(0, 1, 0);
			httpsBinding.BypassProxyOnLocal = false;
			httpsBinding.TransactionFlow = false;
			httpsBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
			httpsBinding.MaxBufferPoolSize = 524288;
			// WCF refuses replies larger than 64 KiB.
			httpsBinding.MaxReceivedMessageSize = 65536;
			httpsBinding.MessageEncoding = WSMessageEncoding.Mtom;
			httpsBinding.TextEncoding = Encoding.UTF8;
			httpsBinding.UseDefaultWebProxy = true;
			httpsBinding.AllowCookies = false;
			httpsBinding.ReaderQuotas.MaxDepth = 32;
			httpsBinding.ReaderQuotas.MaxStringContentLength = 8192;
			httpsBinding.ReaderQuotas.MaxArrayLength = 16384;
			httpsBinding.ReaderQuotas.MaxBytesPerRead = 4096;
			httpsBinding.ReaderQuotas.MaxNameTableCharCount = 16384;
			httpsBinding.ReliableSession.Ordered = true;
			httpsBinding.ReliableSession.InactivityTimeout = new TimeSpan(0, 10, 0);
			httpsBinding.ReliableSession.Enabled = false;
			httpsBinding.Security.Mode = SecurityMode.Transport;
			httpsBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
			httpsBinding.Security.Transport.ProxyCredentialType = HttpProxyCredentialType.None;
			httpsBinding.Security.Transport.Realm = string.Empty;
			httpsBinding.Security.Message.ClientCredentialType = MessageCredentialType.None;
			httpsBinding.Security.Message.NegotiateServiceCredential = true;
			httpsBinding.Security.Message.EstablishSecurityContext = true;
			httpsBinding.InjectProxy(forceProxy);

			// When an explicit proxy is set, the binding is rebuilt as a custom binding so that
			// HTTP keep-alive can be turned off.
			if (!httpsBinding.UseDefaultWebProxy && httpsBinding.ProxyAddress != null)
			{
				var customBinding = new CustomBinding(httpsBinding);
				customBinding.Elements.Find<HttpTransportBindingElement>().KeepAliveEnabled = false;
				return customBinding;
			}
			return httpsBinding;
		}
	}
}
