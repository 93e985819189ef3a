// Stand-in for the Xam.Plugin.Connectivity package, which no registry here serves: only the
// member that the app calls. The network state is the machine's own, unless the device stand-in
// has its airplane mode on (the AppContext switch "Device.AirplaneMode").
using System;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        public bool IsConnected =>
            !(AppContext.TryGetSwitch("Device.AirplaneMode", out bool airplane) && airplane)
            && NetworkInterface.GetIsNetworkAvailable();
    }
}
