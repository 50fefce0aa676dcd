/*
 * Windows service that starts the workflow engine and then publishes WFApplication over a TCP
 * remoting channel. OnStart starts the engine before the channel is opened, so the engine is
 * already running when the first remote call arrives. OnStop reverses the order: the channel stops
 * listening and is unregistered before the engine stops. OnStop uses the channel that OnStart
 * stores in _channel, so it relies on OnStart having run first. The service name and the published
 * object's name come from the same resolved string.
 */
using System.ComponentModel;
using System.ServiceProcess;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization.Formatters;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.Engine
{
    public sealed class RemotingHostService : System.ServiceProcess.ServiceBase
    {
        private System.ComponentModel.IContainer components = null;

        private TcpServerChannel _channel;

        public RemotingHostService()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = StringDecoder.GetString(50538246);
        }

        protected override void OnStart(string[] args)
        {
            WFEngine.Engine.Start();

            // 启动remoting服务
            BinaryServerFormatterSinkProvider binarySinkProvider = new BinaryServerFormatterSinkProvider();
            // Low is the binary formatter's restricted deserialization level for incoming client
            // messages.
            binarySinkProvider.TypeFilterLevel = TypeFilterLevel.Low;

            System.Collections.IDictionary properties = new System.Collections.Hashtable();
            // Both the channel property name and the app-setting key are resolved through
            // StringDecoder. The setting's value is passed through as read.
            properties[StringDecoder.GetString(50538266)] = ConfigActor.GetAppSettingValue(StringDecoder.GetString(50538273));
            string ipAddress = ConfigActor.GetAppSettingValue(StringDecoder.GetString(50538284));
            // An empty or missing address leaves that property unset, so the channel keeps its
            // default binding.
            if (!string.IsNullOrEmpty(ipAddress))
            {
                properties[StringDecoder.GetString(50538293)] = ipAddress;
            }
            // The channel consults this authorizer for each incoming connection.
            _channel = new TcpServerChannel(properties, binarySinkProvider, new RemotingConnectionAuthorizer());
            ChannelServices.RegisterChannel(_channel, false);
            // SingleCall creates a new WFApplication for every remote call, so no object state
            // carries over between calls.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(WFApplication), StringDecoder.GetString(50538246), WellKnownObjectMode.SingleCall);
        }

        protected override void OnStop()
        {
            _channel.StopListening(null);
            ChannelServices.UnregisterChannel(_channel);
            WFEngine.Engine.Stop();
        }
    }
}
