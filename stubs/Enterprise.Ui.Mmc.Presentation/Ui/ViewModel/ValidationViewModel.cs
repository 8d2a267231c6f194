// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.Validation): the validation errors a dialog shows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Enterprise.Ui.Mmc.Presentation.Validation
{
    public sealed class ValidationViewModel : INotifyPropertyChanged
    {
        private readonly bool _showErrors;
        private readonly List<Tuple<Func<bool>, string>> _validations = new List<Tuple<Func<bool>, string>>();

        public ValidationViewModel(bool showErrors)
        {
            _showErrors = showErrors;
        }

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public string ErrorString
        {
            get { return _showErrors ? string.Join(Environment.NewLine, _validations.Where(validation => !validation.Item1()).Select(validation => validation.Item2)) : string.Empty; }
        }

        public void AddValidation(Func<bool> isValid, string errorText)
        {
            _validations.Add(Tuple.Create(isValid, errorText));
        }

        public void Validate()
        {
            PropertyChanged(this, new PropertyChangedEventArgs("ErrorString"));
        }
    }
}
