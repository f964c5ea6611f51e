// Stand-in for MvvmCross 6 Network plugin (not served here): is a host reachable, tried for real.
using System;
using System.Net;
using System.Net.Sockets;

namespace MvvmCross.Plugin.Network.Reachability
{
    public interface IMvxReachability
    {
        bool IsHostReachable(string host);
    }

    /// <summary>
    /// For a URL, opens a TCP connection to its host and port; for a bare host name, resolves it by
    /// DNS. Either gives up after the timeout (3 s by default).
    /// </summary>
    public class MvxReachability : IMvxReachability
    {
        readonly TimeSpan _timeout;

        public MvxReachability() : this(TimeSpan.FromSeconds(3)) { }

        public MvxReachability(TimeSpan timeout) => _timeout = timeout;

        public bool IsHostReachable(string host)
        {
            if (string.IsNullOrWhiteSpace(host))
                return false;
            try
            {
                if (Uri.TryCreate(host, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host))
                {
                    using (var client = new TcpClient())
                        return client.ConnectAsync(uri.Host, uri.Port).Wait(_timeout) && client.Connected;
                }
                var lookup = Dns.GetHostAddressesAsync(host.Trim());
                return lookup.Wait(_timeout) && lookup.Result.Length > 0;
            }
            catch (Exception e) when (e is AggregateException || e is SocketException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}
