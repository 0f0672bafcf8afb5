/*
 * Exception that carries a message. Its serialization constructor and GetObjectData override pass
 * everything to the base, so it serializes the same way Exception does.
 */
using System;
using System.Runtime.Serialization;

namespace WeldeRia.MK.Regon
{
	[Serializable]
	public class RegonException : Exception
	{
		public RegonException(string message)
			: base(message)
		{
		}

		protected RegonException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
	}
}
