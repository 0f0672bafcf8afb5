/*
 * Fills a new T from command-line tokens by matching each token against the ArgumentAttribute
 * names on T's properties. A string property takes the following token as its value, and a Boolean
 * property becomes true when its flag appears. Tokens that match no flag are ignored, and a
 * repeated flag overwrites the earlier value.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace WeldeRia.MK.Regon
{
	public class ArgumentsReader<T>
	{
		public T Read(string args)
		{
			if (args == null)
			{
				throw new ArgumentNullException("args");
			}
			// Keeps double-quoted runs whole but drops the quotes: -o "a b.xml" -n 5 yields -o, a
			// b.xml, -n, 5.
			return Read(Regex.Matches(args, "\"([^\"]*)\"|\\S+").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray());
		}

		public T Read(string[] argv)
		{
			if (argv == null)
			{
				throw new ArgumentNullException("argv");
			}
			// T needs a public parameterless constructor; an empty argv returns this default
			// instance unchanged.
			var parameters = Activator.CreateInstance<T>();

			var properties = parameters.GetType().GetProperties();

			for (int i=0;i<argv.Length;i=i+1)
			{
				foreach (var pi in properties)
				{
					var propertyTypeName = pi.PropertyType.Name;
					var attributes = pi.GetCustomAttributes(typeof(ArgumentAttribute), true);
					var attributesAccepted = attributes.OfType<ArgumentAttribute>().ToList();
					foreach (var attribute in attributesAccepted)
					{
						switch (propertyTypeName)
						{
							case "String":
								ReadParamWithValue(parameters, argv, attribute, ref i, pi);
								break;
							case "Boolean":
								ReadParam(parameters, argv, attribute, ref i, pi);
								break;
							default:
								throw new InvalidOperationException("Invalid property type " + propertyTypeName);
						}
					}
				}
			}

			return parameters;
		}

		private void ReadParam(object arguments, string[] argv, ArgumentAttribute argumentAttribute, ref int i, PropertyInfo propertyInfo)
		{
			if (argv[i] == argumentAttribute.Name)
			{
				propertyInfo.GetSetMethod().Invoke(arguments, new object[] { true });
			}
		}

		private void ReadParamWithValue(object arguments, string[] argv, ArgumentAttribute argumentAttribute, ref int i, PropertyInfo propertyInfo)
		{
			if (argv[i] == argumentAttribute.Name)
			{
				if (argv.Length <= i + 1)
				{
					throw new ArgumentException("Invalid arguments", "argv");
				}
				propertyInfo.GetSetMethod().Invoke(arguments, new object[] { argv[i + 1] });
				// Skips the consumed value so it is not tested as a flag.
				i = i + 1;
			}
		}
	}
}
