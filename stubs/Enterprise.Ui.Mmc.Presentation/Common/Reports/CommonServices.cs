// Stand-in for the maker's framework (Enterprise.Common): the services most viewmodels share.
using System;
using Enterprise.Common.Localizing;

namespace Enterprise.Common
{
    public sealed class CommonServices
    {
        public CommonServices(ICurrentTimeProvider currentTimeProvider, IResourceProvider resourceProvider, IFormatProvider formatProvider)
        {
            CurrentTimeProvider = currentTimeProvider;
            ResourceProvider = resourceProvider;
            FormatProvider = formatProvider;
        }

        public ICurrentTimeProvider CurrentTimeProvider { get; private set; }

        public IResourceProvider ResourceProvider { get; private set; }

        public IFormatProvider FormatProvider { get; private set; }
    }
}
