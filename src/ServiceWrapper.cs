using System;
using System.ServiceModel;

namespace KactusDiscovery
{
	    /// <summary>
	    /// Opens a channel of the session contract T to the application server. pStServidor is
	    /// its host name and pStPuerto its TCP port. Each instance makes a new channel.
	    /// </summary>
	    public class ServiceWrapper<T>
	    {
	        private T vChannel;

	        public ServiceWrapper(string pStServidor, string pStPuerto)
	        {
	            NetTcpBinding lvBinding = new NetTcpBinding(SecurityMode.None);
	            EndpointAddress lvAddress = new EndpointAddress("net.tcp://" + pStServidor + ":" + pStPuerto + "/");
	            ChannelFactory<T> lvFactory = new ChannelFactory<T>(lvBinding, lvAddress);
	            vChannel = lvFactory.CreateChannel();
	        }

	        public T Channel
	        {
	            get { return vChannel; }
	        }
	    }
}
