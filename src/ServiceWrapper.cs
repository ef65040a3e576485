using System;
using System.ServiceModel;

namespace KactusDiscovery
{
	    /// <summary>
	    /// Opens a channel of the session contract T to the application server. valueA is the
	    /// server's host name and valueB its TCP port. Each instance makes a new channel.
	    /// </summary>
	    public class ServiceWrapper<T>
	    {
	        private T vChannel;

	        public ServiceWrapper(string valueA, string valueB)
	        {
	            NetTcpBinding lvBinding = new NetTcpBinding(SecurityMode.None);
	            EndpointAddress lvAddress = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/");
	            ChannelFactory<T> lvFactory = new ChannelFactory<T>(lvBinding, lvAddress);
	            vChannel = lvFactory.CreateChannel();
	        }

	        public T Channel
	        {
	            get { return vChannel; }
	        }
	    }
}
