using System;
using System.IO;
using System.Xml;

namespace XAdES.Example
{
    /// <summary>
    /// The host's part: loads an XML file, asks how to sign it (certificate, outside tool, and
    /// personal data when alt-sign files are named) and saves the result.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Użycie: Example.exe dokument.xml podpisany.xml [altsign.xml [altsign-out.xml]]");
                return 2;
            }
            XmlDocument content = new XmlDocument();
            content.Load(args[0]);

            Sign sign = new Sign();
            sign.SetContent(content);
            string toSignExternally = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[1])), Path.GetFileNameWithoutExtension(args[0]) + "-do-podpisu.xml");
            XmlDocument signed = sign.SignDocument(toSignExternally, "Dokument", "Podpis", "WlasciwosciPodpisu", "WartoscPodpisu", SignMethod.Question, args.Length > 2 ? args[2] : "", args.Length > 3 ? args[3] : "", true, null, true);
            if (signed == null)
            {
                Console.Error.WriteLine("Dokument nie został podpisany.");
                return 1;
            }
            signed.Save(args[1]);
            Console.WriteLine("Zapisano " + args[1]);
            return 0;
        }
    }
}
