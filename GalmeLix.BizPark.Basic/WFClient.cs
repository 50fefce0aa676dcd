/*
 * Keeps one process-wide IWFApplication proxy obtained over .NET Remoting TCP and hands it out
 * typed as the different interfaces it implements. CreateGlobalApplication must run first; until
 * then every property returns null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
namespace GalmeLix.BizPark.Basic
{
	public class WFClient
	{
		private static IWFApplication application;

		public static IWFApplication GlobalApplication
		{
			get
			{
				return application;
			}
		}

		public static IWFProcessApp WFProcessApp
		{
			get
			{
				return application;
			}
		}

		public static IWFOrganizationApp WFOrganizationApp
		{
			get
			{
				return application;
			}
		}

		public static IWFDataBaseApp WFDataBaseApp
		{
			get
			{
				return application;
			}
		}

		public WFClient()
		{
		}

		public static void CreateGlobalApplication(string ip, int port)
		{
			// The channel is registered only when none of that name exists, so repeated calls
			// reuse it.
			if (ChannelServices.GetChannel(global::StringTable.Lookup(-765139114)) == null)
			{
				TcpClientChannel tcpClientChannel = new TcpClientChannel(global::StringTable.Lookup(-765139114), null);
				ChannelServices.RegisterChannel(tcpClientChannel, false);
			}

			string objectURL = string.Format(global::StringTable.Lookup(-765139126), ip, port);
			// Each call replaces the shared proxy.
			application = (Activator.GetObject(typeof(IWFApplication), objectURL) as IWFApplication);
		}
	}
}
