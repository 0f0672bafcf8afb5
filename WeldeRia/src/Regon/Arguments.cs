/*
 * Holds the parsed command-line values: the Nip to search, an optional Sid and the output path.
 */
using System.Diagnostics;

namespace Regon {

    [DebuggerDisplay("Nip={Nip}, Sid={Sid}, Output={Output}")]
    public class Arguments {
        public string Nip { get; set; }
        public string Sid { get; set; }
        public string Output { get; set; }
    }
}
