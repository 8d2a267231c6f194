// Stand-in for the product's shared libraries (BusinessRules.Antispam.PreprocessFilters.SenderIpFilter): the parser of an IPv4 address with an optional mask length, such as 10.0.0.0/8.
using System.Net;
using System.Net.Sockets;

namespace BusinessRules.Antispam.PreprocessFilters.SenderIpFilter
{
    public sealed class Subnet
    {
    }

    public sealed class SubnetMaskParser
    {
        public bool TryParse(string value, out Subnet subnet)
        {
            subnet = null;
            if (value == null)
            {
                return false;
            }
            var parts = value.Trim().Split('/');
            IPAddress address;
            int maskLength;
            if (parts.Length > 2 || parts[0].Split('.').Length != 4 || !IPAddress.TryParse(parts[0], out address) || address.AddressFamily != AddressFamily.InterNetwork)
            {
                return false;
            }
            if (parts.Length == 2 && (!int.TryParse(parts[1], out maskLength) || maskLength < 0 || maskLength > 32))
            {
                return false;
            }
            subnet = new Subnet();
            return true;
        }
    }
}
