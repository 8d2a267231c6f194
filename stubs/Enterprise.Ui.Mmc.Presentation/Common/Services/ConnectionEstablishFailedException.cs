// Stand-in for the maker's framework (Enterprise.Common.Services): a server could not be reached.
using System;

namespace Enterprise.Common.Services
{
    [Serializable]
    public class ConnectionEstablishFailedException : Exception
    {
    }
}
