/*
 * Runs Program.Main end to end against the BIR stub and checks the XML response file it writes.
 * One stub instance is shared by the whole class through the fixture, and its address reaches the
 * program only through the REGON_BIR_ADDRESS environment variable. Each test instance writes to
 * its own temporary file and deletes it on disposal.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WeldeRia.MK.Regon.Tests
{
	public class ProgramTests : IClassFixture<BirStandIn>, IDisposable
	{
		/// <summary>
		/// The name is new for each test instance, since xUnit creates one instance per test, so no
		/// test reads another's output.
		/// </summary>
		private readonly string output = Path.Combine(Path.GetTempPath(), "regon-" + Guid.NewGuid().ToString("N") + ".xml");

		public ProgramTests(BirStandIn standIn)
		{
			// RefusedKeyEndsInLoginError points the variable at another stub; setting it here
			// again for each test restores the shared one.
			Environment.SetEnvironmentVariable("REGON_BIR_ADDRESS", standIn.Address);
		}

		public void Dispose()
		{
			File.Delete(output);
		}

		private XElement Run(params string[] args)
		{
			// Main returns 0 even when the lookup fails, because errors go into the Błąd element
			// of the file; only missing arguments give another code.
			Assert.Equal(0, Program.Main(args));
			return XDocument.Load(output).Root;
		}

		private XElement Lookup(string nip)
		{
			return Run("-n", nip, "-o", output);
		}

		[Fact]
		public void LegalBodyGetsAddressPostalCodeAndVoivodeshipFromSearchAndReport()
		{
			var answer = Lookup("1010101010");

			Assert.Null(answer.Element("Błąd"));
			Assert.Equal("010101014", (string)answer.Element("Regon"));
			Assert.Equal("ul. Przykładowa 12/3", (string)answer.Element("Adres"));
			Assert.Equal("00-950", (string)answer.Element("KodPocztowy"));
			Assert.Equal("mazowieckie", (string)answer.Element("Województwo"));
			Assert.Equal("Śródmieście", (string)answer.Element("Gmina"));
			Assert.Equal("2005-03-01", (string)answer.Element("DataRozpoczęciaDziałalności"));
			Assert.Equal("P", (string)answer.Element("FormaPrawna"));
			Assert.Null(answer.Element("Imię"));
			// After a lookup, SSL 3 must not be among the protocols allowed by
			// ServicePointManager.
			Assert.False(ServicePointManager.SecurityProtocol.HasFlag(SecurityProtocolType.Ssl3));
		}

		[Theory]
		[InlineData("2020202020", "JAN", "KOWALSKI", "2012-06-15", "ul. Testowa 7", "Kraków")]
		[InlineData("3030303030", "ANNA", "NOWAK", "1998-04-20", "Dąbrowica 44", "Jastków")]
		[InlineData("5050505050", null, null, "2020-09-01", "ul. Długa 5", "Gdańsk")]
		public void NaturalPersonGetsNamesAndTheActivityReportOfItsSilo(string nip, string firstName, string lastName, string startDate, string address, string city)
		{
			var answer = Lookup(nip);

			Assert.Null(answer.Element("Błąd"));
			Assert.Equal(firstName, (string)answer.Element("Imię"));
			Assert.Equal(lastName, (string)answer.Element("Nazwisko"));
			Assert.Equal(startDate, (string)answer.Element("DataRozpoczęciaDziałalności"));
			Assert.Equal(address, (string)answer.Element("Adres"));
			Assert.Equal(city, (string)answer.Element("Miejscowość"));
			Assert.Equal("F", (string)answer.Element("FormaPrawna"));
		}

		[Fact]
		public void LocalUnitOfPersonGetsActivityReportWithoutNames()
		{
			var answer = Lookup("4040404040");

			Assert.Null(answer.Element("Błąd"));
			// Program fetches names only for type F, so this record gets the activity report
			// alone.
			Assert.Equal("02020202800045", (string)answer.Element("Regon"));
			Assert.Equal("ul. Próbna 1/2", (string)answer.Element("Adres"));
			Assert.Equal("2018-01-02", (string)answer.Element("DataRozpoczęciaDziałalności"));
			Assert.Equal("śląskie", (string)answer.Element("Województwo"));
			Assert.Equal("F", (string)answer.Element("FormaPrawna"));
			Assert.Null(answer.Element("Imię"));
		}

		[Fact]
		public void UnknownNipGivesTheServiceMessageAsError()
		{
			var answer = Lookup("9999999999");

			Assert.Equal("Nie znaleziono podmiotu dla podanych kryteriów wyszukiwania.", (string)answer.Element("Błąd"));
			Assert.Null(answer.Element("Nip"));
		}

		[Fact]
		public void MissingNipOrOutputExitsWith13AndWritesNothing()
		{
			Assert.Equal(13, Program.Main("-n", "1010101010"));
			Assert.Equal(13, Program.Main("-o", output));
			Assert.False(File.Exists(output));
		}

		[Fact]
		public void LiveSessionIsKeptAndDeadSessionIsReplaced()
		{
			var sid = (string)Lookup("1010101010").Element("Sid");
			Assert.False(string.IsNullOrEmpty(sid));

			// The long option names work as well, and a live sid passed in is kept rather than
			// replaced.
			Assert.Equal(sid, (string)Run("-nip", "2020202020", "-output", output, "-sid", sid).Element("Sid"));

			// The stub does not know this sid, so StatusSesji is not 1 and Program logs in again
			// with a new sid.
			var answer = Run("-n", "1010101010", "-o", output, "-s", "nieaktywna");
			Assert.NotEqual("nieaktywna", (string)answer.Element("Sid"));
			Assert.NotEqual(sid, (string)answer.Element("Sid"));
			Assert.Equal("010101014", (string)answer.Element("Regon"));
		}

		[Fact]
		public void RefusedKeyEndsInLoginError()
		{
			// A second stub that requires a different key, so the login fails; it is disposed here
			// while the shared stub keeps running.
			using (var refusing = new BirStandIn("inny-klucz"))
			{
				Environment.SetEnvironmentVariable("REGON_BIR_ADDRESS", refusing.Address);

				var answer = Lookup("1010101010");

				// The failed login is retried once with the proxy forced, and then the service
				// message is written as the error.
				Assert.Equal("Logowanie nieudane. Nieprawidłowy klucz użytkownika.", (string)answer.Element("Błąd"));
			}
		}
	}
}
