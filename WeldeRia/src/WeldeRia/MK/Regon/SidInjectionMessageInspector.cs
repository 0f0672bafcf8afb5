/*
 * Adds the current Sid as an HTTP header named sid to every outgoing request from clients using
 * this inspector.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System;

namespace WeldeRia.MK.Regon
{
	public class SidInjectionMessageInspector : IClientMessageInspector
	{
		/// <summary>
		/// Static, so one value is shared by every inspector and channel; a null or empty value
		/// sends no header.
		/// </summary>
		public static string Sid { get; set; }

		public void AfterReceiveReply(ref Message reply, Object correlationState)
		{
		}

		public Object BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
		{
			if (!string.IsNullOrEmpty(Sid))
			{
				if (!request.Properties.ContainsKey(HttpRequestMessageProperty.Name))
				{
					var requestProperty = new HttpRequestMessageProperty();
					request.Properties.Add(HttpRequestMessageProperty.Name, requestProperty);
				}
				var header = request.Properties[HttpRequestMessageProperty.Name] as HttpRequestMessageProperty;
				header.Headers["sid"] = Sid;
			}
			return null;
		}
	}
}
