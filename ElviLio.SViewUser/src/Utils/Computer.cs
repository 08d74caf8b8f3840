using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace ElviLio.SViewUser
{
    /// <summary>
    /// 本机信息.<br />
    /// The device id (MAC address) and the IP address sent with a sign-in or a meeting request.
    /// </summary>
    public class Computer
    {
        private static Computer _instance;

        public string MacAddress { get; private set; }

        public string IpAddress { get; private set; }

        public Computer()
        {
            // The first network card that is up and not the loopback; empty when there is none.
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            MacAddress = nic == null ? "" : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
            IPAddress ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            IpAddress = ip == null ? "127.0.0.1" : ip.ToString();
        }

        public string GetMacAddress()
        {
            return MacAddress;
        }

        public static Computer Instance()
        {
            if (_instance == null)
            {
                _instance = new Computer();
            }
            return _instance;
        }
    }
}
