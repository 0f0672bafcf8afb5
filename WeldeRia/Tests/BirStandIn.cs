/*
 * Runs a Python stub of the BIR service as a child process, takes its address from the first line
 * it prints, and kills it on disposal.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace WeldeRia.MK.Regon.Tests
{
	/// <summary>Runs stubs/bir/server.py on a free port of 127.0.0.1 for the tests.</summary>
	public sealed class BirStandIn : IDisposable
	{
		private readonly Process process;

		public string Address { get; }

		public BirStandIn() : this("")
		{
		}

		internal BirStandIn(string requiredKey)
		{
			var dir = Path.GetDirectoryName(new Uri(typeof(BirStandIn).Assembly.CodeBase).LocalPath);
			// Climbs parent folders from the test assembly until the stub script is found.
			while (!File.Exists(Path.Combine(dir, "stubs", "bir", "server.py")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			var start = new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs", "bir", "server.py") + "\" --key \"" + requiredKey + "\"")
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
			};
			process = Process.Start(start);
			// Blocks until the stub prints its first line, which becomes Address.
			Address = process.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			process.Kill();
			process.Dispose();
		}
	}
}
