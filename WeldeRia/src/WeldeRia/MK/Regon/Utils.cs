/*
 * Converts objects to and from XML with XmlSerializer. It imitates DataContract-style callbacks by
 * calling the type's public [OnSerializing]/[OnSerialized] and [OnDeserializing]/[OnDeserialized]
 * methods with a default StreamingContext.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Linq;

namespace WeldeRia.MK.Regon
{
	public static class Utils
	{
		public static string SerializeToString<T>(T obj)
		{
			// Uses UTF-8 without a byte-order mark, so the returned string has no leading BOM
			// character.
			var encoding = new UTF8Encoding(false);
			using (var memoryStream = new MemoryStream())
			using (var xw = new XmlTextWriter(memoryStream, encoding))
			{
				xw.Formatting = Formatting.Indented;
				var xml = string.Empty;
				if (obj != null)
				{
					var methodInfos = typeof(T).GetMethods().Where(o => o.GetCustomAttributes(typeof(OnSerializingAttribute), true).Any()).ToList();
					methodInfos.ForEach(o => o.Invoke(obj, new object[] { default(StreamingContext) }));
					var serializer = new XmlSerializer(obj.GetType());
					var ns = new XmlSerializerNamespaces();
					// An empty prefix mapping stops the xsi and xsd namespace declarations from
					// being written.
					ns.Add(string.Empty, string.Empty);
					serializer.Serialize(xw, obj, ns);
					methodInfos = typeof(T).GetMethods().Where(o => o.GetCustomAttributes(typeof(OnSerializedAttribute), true).Any()).ToList();
					methodInfos.ForEach(o => o.Invoke(obj, new object[] { default(StreamingContext) }));
				}
				xml = encoding.GetString(memoryStream.ToArray());
				// Drops the q1 prefix and its xmlns:q1 declaration, so <q1:Nip> becomes <Nip>.
				xml = xml.Replace("<q1:", "<");
				xml = xml.Replace("</q1:", "</");
				var re = new Regex("\\s+xmlns:q1=\"[^\"]*?\"", RegexOptions.Compiled);
				xml = re.Replace(xml, string.Empty);
				return xml;
			}
		}

		public static T DeSerialize<T>(string xmlstring)
		{
			using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlstring)))
			using (var xtr = new XmlTextReader(ms))
			{
				// A null resolver keeps the reader from fetching external DTDs or entities.
				xtr.XmlResolver = null;
				var xs = new XmlSerializer(typeof(T));
				try
				{
					var result = (T)xs.Deserialize(xtr);
					if (result != null)
					{
						// Both callback sets run only after the object is fully built, so
						// OnDeserializing methods already see the values read.
						var methodInfos = typeof(T).GetMethods().Where(o => o.GetCustomAttributes(typeof(OnDeserializingAttribute), true).Any()).ToList();
						methodInfos.ForEach(o => o.Invoke(result, new object[] { default(StreamingContext) }));
						methodInfos = typeof(T).GetMethods().Where(o => o.GetCustomAttributes(typeof(OnDeserializedAttribute), true).Any()).ToList();
						methodInfos.ForEach(o => o.Invoke(result, new object[] { default(StreamingContext) }));
					}
					return result;
				}
				catch (InvalidOperationException ex)
				{
					// XmlSerializer wraps parse errors in InvalidOperationException; the inner
					// exception, such as an XmlException, is thrown instead so callers see the
					// real cause.
					if (ex.InnerException != null)
					{
						throw ex.InnerException;
					}
					throw;
				}
			}
		}
	}
}
