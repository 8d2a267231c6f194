// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.ViewModel, .ResultPane.ViewModel): viewmodel bases and the error pane.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Enterprise.Ui.Mmc.Presentation.ViewModel
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        protected const string ValidationSucceeded = null;

        private readonly System.Collections.Generic.List<Func<Enterprise.Configuration.Validation.ValidationResult>> _validations = new System.Collections.Generic.List<Func<Enterprise.Configuration.Validation.ValidationResult>>();

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual Enterprise.Configuration.Validation.ValidationResult ValidationInformation
        {
            get
            {
                foreach (var validate in _validations)
                {
                    var result = validate();
                    if (!result.IsValid)
                    {
                        return result;
                    }
                }
                return Enterprise.Configuration.Validation.ValidationResult.Valid;
            }
        }

        protected void AddValidatedProperty<T>(Expression<Func<T>> property, Func<bool> isValid, string errorText)
        {
            _validations.Add(() => isValid() ? Enterprise.Configuration.Validation.ValidationResult.Valid : new Enterprise.Configuration.Validation.ValidationResult(errorText));
        }

        protected void AddValidatedProperty<T>(Expression<Func<T>> property, Func<string> validate)
        {
            _validations.Add(() =>
            {
                var error = validate();
                return string.IsNullOrEmpty(error) ? Enterprise.Configuration.Validation.ValidationResult.Valid : new Enterprise.Configuration.Validation.ValidationResult(error);
            });
        }

        internal void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        protected void OnThisPropertyChanged<T>(Expression<Func<T>> property)
        {
            InvokePropertyChanged(property);
        }

        public bool IsValidationSucceeded
        {
            get { return ValidationInformation.IsValid; }
        }

        protected void AddValidatedProperty<T>(Expression<Func<T>> property, Func<Enterprise.Configuration.Validation.ValidationResult> validate)
        {
            _validations.Add(validate);
        }

        protected void InvokePropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void OnThisPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        protected void OnPropertiesChanged()
        {
            OnPropertyChanged(string.Empty);
        }
    }

    public abstract class ModelBasedViewModel<TModel> : ViewModelBase where TModel : class
    {
        private TModel _model;

        public event Action ModelChanged = delegate { };

        public TModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnPropertiesChanged();
                ModelChanged();
            }
        }

        public bool IsModelSet
        {
            get { return _model != null; }
        }
    }

    public class ErrorViewModel : ViewModelBase
    {
        public ErrorViewModel()
        {
        }

        public ErrorViewModel(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

        public string ExceptionDetails { get; set; }

        public string SuggestedUserActions { get; set; }

        public bool ShowExceptionDetails { get; set; }
    }
}

namespace Enterprise.Ui.Mmc.Presentation.ResultPane.ViewModel
{
    using Enterprise.Common.Patterns;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;

    public sealed class ViewModelBasedErrorPresenter : Enterprise.Common.Ui.IGeneralErrorPresenter
    {
        private readonly IHandler<Exception, ErrorViewModel> _errorFilter;

        public ViewModelBasedErrorPresenter(IHandler<Exception, ErrorViewModel> errorFilter)
        {
            _errorFilter = errorFilter;
        }

        public event Action<ErrorViewModel> ErrorPresented = delegate { };

        public void PresentError(Exception exception)
        {
            ErrorPresented(_errorFilter.CanHandle(exception) ? _errorFilter.Handle(exception) : new ErrorViewModel(exception.Message));
        }
    }

    public class ErrorPaneViewModel : ViewModelBase
    {
        private ErrorViewModel _error;

        public ErrorPaneViewModel(ViewModelBasedErrorPresenter errorPresenter)
        {
            errorPresenter.ErrorPresented += error =>
            {
                Error = error;
            };
            ReloadCommand = new Commands.CommandSkeleton(() => ReloadRequested());
        }

        public event Action ReloadRequested = delegate { };

        public System.Windows.Input.ICommand ReloadCommand { get; private set; }

        public ErrorViewModel Error
        {
            get { return _error; }
            private set
            {
                _error = value;
                InvokePropertyChanged(() => Error);
            }
        }
    }
}
