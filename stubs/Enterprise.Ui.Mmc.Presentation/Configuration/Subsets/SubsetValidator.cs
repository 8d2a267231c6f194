// Stand-in for the maker's framework (Enterprise.Configuration.Validation): the rules a subset's values must keep.
namespace Enterprise.Configuration.Validation
{
    public interface ISubsetValidator
    {
        ValidationResult Validate(string propertyName, object value);
    }

    public sealed class SubsetValidator : ISubsetValidator
    {
        private readonly string _valueMustBeSetText;

        public SubsetValidator(string valueMustBeSetText)
        {
            _valueMustBeSetText = valueMustBeSetText;
        }

        public ValidationResult Validate(string propertyName, object value)
        {
            return value is string && string.IsNullOrWhiteSpace((string)value) ? new ValidationResult(_valueMustBeSetText) : ValidationResult.Valid;
        }
    }
}
