/*
 * Marks a property with a command-line flag; repeating the attribute gives one property several
 * aliases.
 */
using System;

namespace WeldeRia.MK.Regon
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class ArgumentAttribute : Attribute
	{
		public ArgumentAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
