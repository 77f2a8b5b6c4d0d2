/*
 * Wraps a QueryOperatorEnum value so it can be listed and shown by its label. Static getters build
 * fresh lists of operators: every enum value, or the ones offered for character, numeric, yes/no
 * and date fields. ToString maps each value to its display label. Equals and GetHashCode compare
 * those labels, so list lookups such as Contains or IndexOf match by label, not by instance.
 */
using System;
using System.Collections.Generic;

namespace EVVOLOR.Classes.Lookups
{
    [Serializable]
    public class QueryOperator
    {
        /// <summary>
        /// This is the only state; the label, equality and hash are all derived from it.
        /// </summary>
        public QueryOperatorEnum Operator { get; set; }

        /// <summary>
        /// Leaves Operator at the enum's default, zero value.
        /// </summary>
        public QueryOperator() { }

        public QueryOperator(QueryOperatorEnum operatorEnum)
        {
            Operator = operatorEnum;
        }

        #region Get Method

        /// <summary>
        /// Walks Enum.GetValues, so the list includes None and follows the order that call returns;
        /// every call builds new instances.
        /// </summary>
        public static List<QueryOperator> GetAllOperators()
        {
            List<QueryOperator> lstData = new List<QueryOperator>();

            foreach (QueryOperatorEnum item in Enum.GetValues(typeof(QueryOperatorEnum))) {
                lstData.Add(new QueryOperator(item));
            }
            return lstData;
        }

        /// <summary>
        /// Each getter returns a new list, so a caller can change it without affecting later calls.
        /// Character fields get twelve operators: equality, ordering, containment, data presence
        /// and start/end matching, with None left out.
        /// </summary>
        public static List<QueryOperator> GetCharOperators()
        {
            return new List<QueryOperator>
            {
                new QueryOperator(QueryOperatorEnum.EqualTo),
                new QueryOperator(QueryOperatorEnum.Contains),
                new QueryOperator(QueryOperatorEnum.DoesNotContain),
                new QueryOperator(QueryOperatorEnum.ContainsData),
                new QueryOperator(QueryOperatorEnum.DoesNotContainData),
                new QueryOperator(QueryOperatorEnum.EndsWith),
                new QueryOperator(QueryOperatorEnum.GreaterThan),
                new QueryOperator(QueryOperatorEnum.GreaterThanOrEqualTo),
                new QueryOperator(QueryOperatorEnum.LessThan),
                new QueryOperator(QueryOperatorEnum.LessThanOrEqualTo),
                new QueryOperator(QueryOperatorEnum.NotEqualTo),
                new QueryOperator(QueryOperatorEnum.StartsWith)
            };
        }

        /// <summary>
        /// The character set minus the text-matching operators Contains, DoesNotContain, StartsWith
        /// and EndsWith, leaving eight.
        /// </summary>
        public static List<QueryOperator> GetNumericOperators()
        {
            return new List<QueryOperator>
            {
                new QueryOperator(QueryOperatorEnum.ContainsData),
                new QueryOperator(QueryOperatorEnum.DoesNotContainData),
                new QueryOperator(QueryOperatorEnum.EqualTo),
                new QueryOperator(QueryOperatorEnum.GreaterThan),
                new QueryOperator(QueryOperatorEnum.GreaterThanOrEqualTo),
                new QueryOperator(QueryOperatorEnum.LessThan),
                new QueryOperator(QueryOperatorEnum.LessThanOrEqualTo),
                new QueryOperator(QueryOperatorEnum.NotEqualTo)
            };
        }

        /// <summary>
        /// Yes/no fields offer only EqualTo, as a one-item list.
        /// </summary>
        public static List<QueryOperator> GetYesNoOperators()
        {
            return new List<QueryOperator> { new QueryOperator(QueryOperatorEnum.EqualTo) };
        }

        /// <summary>
        /// Nineteen date operators, including relative ones such as WithinLast, CurrentMonth and
        /// NextYear; callers receive them in the order written here, not sorted by label.
        /// </summary>
        public static List<QueryOperator> GetDateOperators()
        {
            return new List<QueryOperator>
            {
                new QueryOperator(QueryOperatorEnum.AfterNext),
                new QueryOperator(QueryOperatorEnum.ContainsData),
                new QueryOperator(QueryOperatorEnum.DayEquals),
                new QueryOperator(QueryOperatorEnum.DoesNotContainData),
                new QueryOperator(QueryOperatorEnum.EqualTo),
                new QueryOperator(QueryOperatorEnum.MonthEquals),
                new QueryOperator(QueryOperatorEnum.CurrentMonth),
                new QueryOperator(QueryOperatorEnum.LastMonth),
                new QueryOperator(QueryOperatorEnum.NextMonth),
                new QueryOperator(QueryOperatorEnum.NotEqualTo),
                new QueryOperator(QueryOperatorEnum.OlderThan),
                new QueryOperator(QueryOperatorEnum.OnOrAfter),
                new QueryOperator(QueryOperatorEnum.OnOrBefore),
                new QueryOperator(QueryOperatorEnum.WithinLast),
                new QueryOperator(QueryOperatorEnum.WithinNext),
                new QueryOperator(QueryOperatorEnum.YearEquals),
                new QueryOperator(QueryOperatorEnum.CurrentYear),
                new QueryOperator(QueryOperatorEnum.LastYear),
                new QueryOperator(QueryOperatorEnum.NextYear)

            };
        }

        /// <summary>
        /// Maps each enum value to the label shown for it. The labels for OlderThan, WithinLast and
        /// WithinNext add "(days)", so the user reads the value as a number of days.
        /// </summary>
        public override string ToString()
        {
            switch (Operator){
                // None has an empty label, and a new QueryLineItem starts with it.
                case QueryOperatorEnum.None:
                    return "";
                case QueryOperatorEnum.Contains:
                    return "Contains";
                case QueryOperatorEnum.ContainsData:
                    return "Contains Data";
                case QueryOperatorEnum.DoesNotContain:
                    return "Does Not Contain";
                case QueryOperatorEnum.DoesNotContainData:
                    return "Does Not Contain Data";
                case QueryOperatorEnum.EndsWith:
                    return "Ends With";
                case QueryOperatorEnum.EqualTo:
                    return "Equal To";
                case QueryOperatorEnum.GreaterThan:
                    return "Greater Than";
                case QueryOperatorEnum.GreaterThanOrEqualTo:
                    return "Greater Than Or Equal To";
                case QueryOperatorEnum.LessThan:
                    return "Less Than";
                case QueryOperatorEnum.LessThanOrEqualTo:
                    return "Less Than Or Equal To";
                case QueryOperatorEnum.NotEqualTo:
                    return "Not Equal To";
                case QueryOperatorEnum.StartsWith:
                    return "Starts With";
                case QueryOperatorEnum.AfterNext:
                    return "After Next";
                case QueryOperatorEnum.DayEquals:
                    return "Day Equals";
                case QueryOperatorEnum.MonthEquals:
                    return "Month Equals";
                case QueryOperatorEnum.OlderThan:
                    return "Older Than (days)";
                case QueryOperatorEnum.OnOrAfter:
                    return "On Or After";
                case QueryOperatorEnum.OnOrBefore:
                    return "On Or Before";
                case QueryOperatorEnum.WithinLast:
                    return "Within Last (days)";
                case QueryOperatorEnum.WithinNext:
                    return "Within Next (days)";
                case QueryOperatorEnum.YearEquals:
                    return "Year Equals";
                case QueryOperatorEnum.CurrentMonth:
                    return "Current Month";
                case QueryOperatorEnum.LastMonth:
                    return "Last Month";
                case QueryOperatorEnum.NextMonth:
                    return "Next Month";
                case QueryOperatorEnum.CurrentYear:
                    return "Current Year";
                case QueryOperatorEnum.LastYear:
                    return "Last Year";
                case QueryOperatorEnum.NextYear:
                    return "Next Year";
                // A value with no case above also gets an empty label, so by Equals it counts as
                // equal to None.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Compares the display label with obj.ToString(), so two QueryOperators match when their
        /// labels do.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The comparison uses obj.ToString(), so a plain string such as "Equal To" counts as
            // equal here, although string.Equals in the other direction finds no match. An empty
            // string equals None, and null is never equal.
            if (obj != null)
            {
                return this.ToString().Equals(obj.ToString());
            }
            return false;
        }

        /// <summary>
        /// Hashes the display label, which fits the left side of the comparison in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }
        #endregion
    }


}
