/*
 * One line of a saved query: bracket text on each side, record type, field name, operator, value
 * and the And/Or joiner.
 */
using System;

namespace EVVOLOR.Classes.Lookups
{
    [Serializable]
    public class QueryLineItem
    {
        public string LBracket { get; set; }
        public CRecordType RecordType { get; set; }
        public string FieldName { get; set; }        
        public QueryOperator OperatorObject { get; set; }
        public string Value { get; set; }
        public string RBracket { get; set; }        
        public string AndOr { get; set; }

        /// <summary>
        /// A new line starts with the joiner "And" and a None operator, whose label is empty, so
        /// OperatorObject is not null right after construction.
        /// </summary>
        public QueryLineItem()
        {
            this.AndOr = "And";
            this.OperatorObject = new QueryOperator(QueryOperatorEnum.None);
        }      
        
    }
}
