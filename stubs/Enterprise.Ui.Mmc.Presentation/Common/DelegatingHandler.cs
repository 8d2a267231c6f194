// Stand-in for the maker's framework (Enterprise.Common.Patterns): a handler made of delegates.
using System;

namespace Enterprise.Common.Patterns
{
    public sealed class DelegatingHandler<TIn, TOut> : IHandler<TIn, TOut>
    {
        private readonly Func<TIn, bool> _canHandle;
        private readonly Func<TIn, TOut> _handle;

        public DelegatingHandler(Func<TIn, TOut> handle)
            : this(_ => true, handle)
        {
        }

        public DelegatingHandler(Func<TIn, bool> canHandle, Func<TIn, TOut> handle)
        {
            _canHandle = canHandle;
            _handle = handle;
        }

        public bool CanHandle(TIn input)
        {
            return _canHandle(input);
        }

        public TOut Handle(TIn input)
        {
            return _handle(input);
        }
    }
}
