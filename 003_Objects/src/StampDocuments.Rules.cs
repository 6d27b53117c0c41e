public partial class StampDocuments
{
    public partial class NumberRuleItem
    {
        /// <summary>How a document's number is compared with the rule's.</summary>
        public enum CompareOperator
        {
            GREATER_THAN,
            LESS_THAN
        }

        /// <summary>Whether the rule's own number passes too (at least / at most, not more / less than).</summary>
        public new bool Equals;

        /// <summary>The rule's number, as the whole number documents are drawn around.</summary>
        public int Value => UnityEngine.Mathf.RoundToInt(number);

        /// <summary>The rule's comparison, from its compare type.</summary>
        public CompareOperator Operator => compareType == CompareType.Less ? CompareOperator.LESS_THAN : CompareOperator.GREATER_THAN;
    }

    public partial class StringsRuleItem
    {
        /// <summary>The texts the rule names.</summary>
        public string[] Options => strings ?? new string[0];

        /// <summary>Whether the named texts are forbidden rather than required.</summary>
        public bool IsInversion => compareType == CompareType.MustNotContain;
    }
}
