/*
 * Prepares process-wide HTTP settings before service calls. Idle connections are kept for 100000
 * ms, and TLS protocol choices are tried in order until one is accepted. Invalid server
 * certificates are then referred to the user through SslBehavior.AskIfInvalidSsl.
 */
using System;
using System.Net;

namespace WeldeRia.MK.Regon
{
	public static class WebRequestUtils
	{
		public static void ReadyServicePoint()
		{
			try
			{
				ServicePointManager.MaxServicePointIdleTime = 100000;
			}
			catch (Exception)
			{
			}

			var done = false;
			// Each step runs only while no earlier assignment has succeeded; setting
			// SecurityProtocol throws when the runtime does not support the value.
			if (!done)
			{
				try
				{
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls12;
					done = true;
				}
				catch (Exception)
				{
				}
			}
			if (!done)
			{
				try
				{
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
					done = true;
				}
				catch (Exception)
				{
				}
			}
			if (!done)
			{
				try
				{
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls12;
					done = true;
				}
				catch (Exception)
				{
				}
			}
			if (!done)
			{
				try
				{
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls;
					done = true;
				}
				catch (Exception)
				{
				}
			}
			if (!done)
			{
				try
				{
					ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
					done = true;
				}
				catch (Exception)
				{
				}
			}
			SslBehavior.AskIfInvalidSsl();
		}
	}
}
