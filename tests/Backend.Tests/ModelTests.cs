/*
 * Checks model classes without a server: which query operators each field kind offers and how they
 * are labelled, equality that ignores case for column choices, and the display text of picklist
 * items.
 */
using EVVOLOR.Classes.Lookups;
using EVVOLOR.Classes.Picklists;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    public class ModelTests
    {
        [Fact]
        public void LookupOperatorsOfferedPerFieldKindWithTheirLabels()
        {
            // Yes/no fields offer only Equal To. The numeric list is exactly these eight labels,
            // in this order.
            Assert.Equal(new[] { "Equal To" }, QueryOperator.GetYesNoOperators().Select(o => o.ToString()));
            Assert.Equal(new[] { "Contains Data", "Does Not Contain Data", "Equal To", "Greater Than", "Greater Than Or Equal To", "Less Than", "Less Than Or Equal To", "Not Equal To" },
                QueryOperator.GetNumericOperators().Select(o => o.ToString()));
            Assert.Contains("Starts With", QueryOperator.GetCharOperators().Select(o => o.ToString()));
            Assert.Contains("Within Last (days)", QueryOperator.GetDateOperators().Select(o => o.ToString()));
            // Date fields offer Within Last (days) but not Contains.
            Assert.DoesNotContain("Contains", QueryOperator.GetDateOperators().Select(o => o.ToString()));
            // A new QueryLineItem's operator has an empty label.
            Assert.Equal("", new QueryLineItem().OperatorObject.ToString());
            // Contains works on new instances, so QueryOperator equality compares the operator
            // value and not the reference.
            Assert.Contains(new QueryOperator(QueryOperatorEnum.EqualTo), QueryOperator.GetNumericOperators());
            Assert.DoesNotContain(new QueryOperator(QueryOperatorEnum.Contains), QueryOperator.GetNumericOperators());
        }

        [Fact]
        public void CustomizeColumnsObjectsMatchIgnoringCase()
        {
            var city = new CustomizeColumnsObject(CRecordType.Contact, "City");

            Assert.Equal("City (Contact)", city.ToString());
            Assert.True(city.Equals(new CustomizeColumnsObject(CRecordType.Contact, "CITY")));
            Assert.False(city.Equals(new CustomizeColumnsObject(CRecordType.Company, "City")));
            // The HashSet keeps only one of the two, so GetHashCode must ignore case in the same
            // way Equals does.
            Assert.Single(new HashSet<CustomizeColumnsObject> { city, new CustomizeColumnsObject(CRecordType.Contact, "CITY") });
        }

        [Fact]
        public void PickListItemValueDisplayText()
        {
            Assert.Equal("NY - New York", new PickListItemValue { Value = "NY", Description = "New York" }.ToString());
            // When the description is empty, the separator is dropped and only the value is shown.
            Assert.Equal("NY", new PickListItemValue { Value = "NY", Description = "" }.ToString());
        }
    }
}
