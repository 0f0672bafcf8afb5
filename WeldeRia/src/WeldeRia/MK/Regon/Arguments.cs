/*
 * Holds the command-line options that ArgumentsReader fills in: each string property takes the
 * token after its long or short flag, and ForceProxy is set by its bare flag.
 */
using System.Diagnostics;

namespace WeldeRia.MK.Regon
{
	[DebuggerDisplay("-n {Nip} -s {Sid} -o {Output}")]
	public class Arguments
	{
		[Argument("-nip")]
		[Argument("-n")]
		public string Nip { get; set; }

		[Argument("-sid")]
		[Argument("-s")]
		public string Sid { get; set; }

		[Argument("-output")]
		[Argument("-o")]
		public string Output { get; set; }

		[Argument("-forceproxy")]
		public bool ForceProxy { get; set; }
	}
}
