// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): only IsRemoteReachable, which opens
// a real TCP connection. CYVEVEL_HOSTS ("name=host:port,...") maps a host name to an address on
// this machine.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Plugin.Connectivity
{
    public interface IConnectivity
    {
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new TcpConnectivity();
    }

    class TcpConnectivity : IConnectivity
    {
        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            // Unlike the plugin, a host named in CYVEVEL_HOSTS is first replaced by its mapped
            // address, whose port, if given, overrides the argument.
            foreach (var pair in (Environment.GetEnvironmentVariable("CYVEVEL_HOSTS") ?? "").Split(','))
            {
                var parts = pair.Split('=');
                if (parts.Length == 2 && parts[0].Trim().Equals(host, StringComparison.OrdinalIgnoreCase))
                {
                    var address = parts[1].Trim();
                    var colon = address.LastIndexOf(':');
                    host = colon < 0 ? address : address.Substring(0, colon);
                    port = colon < 0 ? port : int.Parse(address.Substring(colon + 1));
                }
            }
            using (var tcp = new TcpClient())
            {
                try
                {
                    var connect = tcp.ConnectAsync(host, port);
                    var first = await Task.WhenAny(connect, Task.Delay(msTimeout));
                    return first == connect && tcp.Connected;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
