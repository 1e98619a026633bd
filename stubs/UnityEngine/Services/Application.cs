// Stand-in for Unity's UnityEngine.Application and NetworkReachability (the device state comes from the host).
using StandIns;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private const NetworkReachability StartReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        static Application()
        {
            Host.RegisterReset(() =>
            {
                identifier = "";
                internetReachability = StartReachability;
            });
        }

        public static string identifier { get; internal set; } = "";

        public static NetworkReachability internetReachability { get; internal set; } = StartReachability;
    }
}
