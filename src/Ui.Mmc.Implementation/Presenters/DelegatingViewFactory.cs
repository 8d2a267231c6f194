using System;
using System.Windows;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Dialogs;

namespace Ui.Mmc.Implementation.Presenters
{
    /// <summary>
    /// Encapsulates a <see cref="Func{T, TResult}"/> that returns a view as initialization parameter.
    /// </summary>
    public sealed class DelegatingViewFactory : IViewFactory
    {
        private readonly Func<FrameworkElement> _create;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegatingViewFactory"/> class.
        /// </summary>
        /// <param name="create">A <see cref="Func{T, TResult}"/> to create a view</param>
        public DelegatingViewFactory(Func<FrameworkElement> create)
        {
            // A missing delegate fails here at construction rather than at the first CreateView
            // call. The anonymous object carries the parameter name.
            AdvancedGuard.CheckValuesNotNull(new { create });
            _create = create;
        }

        public FrameworkElement CreateView()
        {
            // Every call invokes the delegate, so whether a fresh view is returned depends
            // entirely on it.
            return _create();
        }
    }
}
