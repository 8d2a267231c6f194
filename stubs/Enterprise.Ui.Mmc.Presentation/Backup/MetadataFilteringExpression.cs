// Stand-in for the maker's framework (Enterprise.Backup.MetadataStore.MetadataFiltering): conditions on the fields of stored metadata.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Enterprise.Backup.MetadataStore.MetadataFiltering
{
    public enum BinaryPredicateTypes
    {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        LessThanOrEqual,
        GreaterThanOrEqual,
        Contains
    }

    public abstract class MetadataFilteringExpression
    {
        public abstract bool Matches(Func<string, object> readField);
    }

    public sealed class EverythingMatchExpression : MetadataFilteringExpression
    {
        public override bool Matches(Func<string, object> readField)
        {
            return true;
        }
    }

    public sealed class ConjunctionExpression : MetadataFilteringExpression
    {
        private readonly MetadataFilteringExpression[] _operands;

        public ConjunctionExpression(params MetadataFilteringExpression[] operands)
        {
            _operands = operands;
        }

        public override bool Matches(Func<string, object> readField)
        {
            return _operands.All(operand => operand.Matches(readField));
        }
    }

    public sealed class BinaryPredicate : MetadataFilteringExpression
    {
        public BinaryPredicate(string fieldName, BinaryPredicateTypes predicateType, object value)
        {
            FieldName = fieldName;
            PredicateType = predicateType;
            Value = value;
        }

        public string FieldName { get; private set; }

        public BinaryPredicateTypes PredicateType { get; private set; }

        public object Value { get; private set; }

        public override bool Matches(Func<string, object> readField)
        {
            var actual = readField(FieldName);
            if (actual == null || Value == null)
            {
                return PredicateType == BinaryPredicateTypes.NotEqual ? actual != Value : actual == Value && PredicateType == BinaryPredicateTypes.Equal;
            }
            if (PredicateType == BinaryPredicateTypes.Contains)
            {
                return actual.ToString().IndexOf(Value.ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
            }
            var expected = actual is Enum ? Enum.ToObject(actual.GetType(), Value) : Convert.ChangeType(Value, actual.GetType(), CultureInfo.InvariantCulture);
            var comparison = actual is string ? string.Compare((string)actual, (string)expected, StringComparison.OrdinalIgnoreCase) : Comparer.Default.Compare(actual, expected);
            switch (PredicateType)
            {
                case BinaryPredicateTypes.Equal:
                    return comparison == 0;
                case BinaryPredicateTypes.NotEqual:
                    return comparison != 0;
                case BinaryPredicateTypes.GreaterThan:
                    return comparison > 0;
                case BinaryPredicateTypes.LessThan:
                    return comparison < 0;
                case BinaryPredicateTypes.LessThanOrEqual:
                    return comparison <= 0;
                default:
                    return comparison >= 0;
            }
        }
    }
}
