/*
 * One line of a search criterion: parenthesis counts on each side, the logical joiner, the table
 * and column compared, the operator and an untyped value.
 */
namespace EVVOLOR.Classes.Lookups
{
    public class CriteriaObject
    {
        public int LeftParentheses { get; set; }
        public LogicalOperator LogicalOperator { get; set; }
        public int RightParentheses { get; set; }
        public string FieldTableName { get; set; }
        public string FieldColumnName { get; set; }
        public OperatorEnum Operator { get; set; }
        public object Value { get; set; }

    }
}
