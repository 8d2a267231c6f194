// Stand-in for the maker's framework (Enterprise.Common.Patterns, .Services, .ActiveDirectory, .OnlineHelp): handlers, service providers, directory errors, online help.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.HelpPresenting;

namespace Enterprise.Common.Patterns
{
    public interface IHandler<TIn, TOut>
    {
        bool CanHandle(TIn input);

        TOut Handle(TIn input);
    }

    public sealed class FirstHandlingAggregatingHandler<TIn, TOut> : IHandler<TIn, TOut>
    {
        private readonly IHandler<TIn, TOut>[] _handlers;
        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, IHandler<TIn, TOut>> _chosen = new System.Runtime.CompilerServices.ConditionalWeakTable<object, IHandler<TIn, TOut>>();

        public FirstHandlingAggregatingHandler(IHandler<TIn, TOut>[] handlers)
        {
            _handlers = handlers;
        }

        public bool CanHandle(TIn input)
        {
            var handler = _handlers.FirstOrDefault(candidate => candidate.CanHandle(input));
            if (handler != null)
            {
                _chosen.Remove(input);
                _chosen.Add(input, handler);
            }
            return handler != null;
        }

        public TOut Handle(TIn input)
        {
            IHandler<TIn, TOut> handler;
            return (_chosen.TryGetValue(input, out handler) ? handler : _handlers.First(candidate => candidate.CanHandle(input))).Handle(input);
        }
    }
}

namespace Enterprise.Common.Services
{
    public interface IProvider
    {
        T GetService<T>();
    }
}

namespace Enterprise.Common.ActiveDirectory
{
    [Serializable]
    public class ActiveDirectoryAccessException : Exception
    {
        public ActiveDirectoryAccessException(string message)
            : base(message)
        {
        }
    }

    [Serializable]
    public class ActiveDirectoryPermissionsException : Exception
    {
        public ActiveDirectoryPermissionsException(string message)
            : base(message)
        {
        }
    }

    public interface IActiveDirectoryPartitionResolver
    {
        bool IsActiveDirectoryAvailable { get; }
    }
}

namespace Enterprise.Common.OnlineHelp
{
    public sealed class WindowsShellLauncher
    {
        public static Action<string> Launch { get; set; } = target => Process.Start(target);

        public void Start(string target)
        {
            Launch(target);
        }
    }

    public sealed class OnlineHelpReferenceBuilder
    {
        public const string BaseAddressResourceName = "OnlineHelp_BaseAddress";

        private readonly IResourceProvider _resourceProvider;
        private readonly CultureInfo _culture;

        public OnlineHelpReferenceBuilder(IResourceProvider resourceProvider, CultureInfo culture)
        {
            _resourceProvider = resourceProvider;
            _culture = culture;
        }

        public string Build(string topic)
        {
            return string.Format(CultureInfo.InvariantCulture, (string)_resourceProvider.GetResource(BaseAddressResourceName), _culture.Name, Uri.EscapeDataString(topic));
        }
    }

    public sealed class OnlineHelpPresenter : IHelpPresenter
    {
        private readonly WindowsShellLauncher _launcher;
        private readonly OnlineHelpReferenceBuilder _referenceBuilder;

        public OnlineHelpPresenter(WindowsShellLauncher launcher, OnlineHelpReferenceBuilder referenceBuilder)
        {
            _launcher = launcher;
            _referenceBuilder = referenceBuilder;
        }

        public void ShowHelpTopic(string topic)
        {
            _launcher.Start(_referenceBuilder.Build(topic));
        }
    }
}
