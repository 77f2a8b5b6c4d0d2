/*
 * Tests the EVVOLORFramework client against the Web API server that the WebApiTests base class
 * starts for each test. Most tests log in through LoggedIn() and then call the client's create,
 * read, update, delete and link methods. The results are read back through the same client. At the
 * start of each test the tests expect no contacts, companies, groups or opportunities, two users
 * ("admin" and "sales"), a "Standard sales" process and two products. Other tests cover logging
 * in, stored tokens, re-login once the token expires, and the maintenance lock.
 */
using CALDAVIO.Framework;
using CALDAVIO.Framework.Classes.EVVOLOR;
using EVVOLOR.Classes.Opportunities;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Backend.Tests
{
    public class EvvolorFrameworkTests : WebApiTests
    {
        /// <summary>
        /// Builds an entity with one field and an optional second one. The second field defaults to
        /// "Note" and is set only when value2 is not null, so Record("Name", "Acme") sets Name
        /// alone.
        /// </summary>
        private static MutableEntityExtended Record(string field, object value, string field2 = "Note", object value2 = null)
        {
            var record = new MutableEntityExtended();
            record.Fields[field] = value;
            if (value2 != null) record.Fields[field2] = value2;
            return record;
        }

        [Fact]
        public void LogInWithDatabaseUserAndPassword()
        {
            // admin/admin123 is the pair the server accepts, and CurrentUserID is then expected to
            // be AdminId from the base class.
            var framework = new EVVOLORFramework(Url, "Demo", "admin", "admin123");
            Assert.True(framework.LogIn());
            Assert.Equal(AdminId, framework.CurrentUserID);

            var wrong = new EVVOLORFramework(Url, "Demo", "admin", "wrong");
            // A failed LogIn throws a plain Exception whose message starts with the client's
            // prefix and carries the server's text. It leaves IsLoggedIn false and CurrentUserID
            // empty.
            var e = Assert.Throws<Exception>(() => wrong.LogIn());
            Assert.StartsWith("Unable to connect to Web API", e.Message);
            Assert.Contains("Invalid database, user name or password.", e.Message);
            Assert.False(wrong.IsLoggedIn);
            Assert.Equal(Guid.Empty, wrong.CurrentUserID);
        }

        [Fact]
        public void TokenFromOptionsIsUsedWithoutLogIn()
        {
            var token = LoggedIn().Token;
            // A token passed in the options is used as it is, so reads succeed even though the
            // password is wrong and LogIn is never called. The token also stays unchanged.
            var framework = new EVVOLORFramework(Url, "Demo", "admin", "wrong", new EVVOLOROptions { Token = token });

            Assert.Equal(2, framework.GetUsers().Count);
            Assert.Equal(token, framework.Token);
        }

        [Fact]
        public void GetLogsInOnceTheExpiryWindowHasPassedWhileAWriteNeedsALogIn()
        {
            // The token is stale and LastLoginTime is two hours in the past. The test expects a
            // read to log in again with the stored credentials, which replaces the token.
            var stale = new EVVOLORFramework(Url, "Demo", "admin", "admin123",
                new EVVOLOROptions { Token = "stale", LastLoginTime = DateTime.Now.AddHours(-2) });
            Assert.Equal(2, stale.GetUsers().Count);
            Assert.NotEqual("stale", stale.Token);

            var fresh = new EVVOLORFramework(Url, "Demo", "admin", "admin123");
            // A write on a client that has never logged in is expected to throw rather than log in
            // on its own.
            var e = Assert.Throws<Exception>(() => fresh.CreateContact(Record("FirstName", "Ada")));
            Assert.Contains("Not logged in to Web API", e.Message);
        }

        [Fact]
        public void AnUnknownTokenIsRefusedWithTheServersMessage()
        {
            // No LastLoginTime is given here, so no re-login is expected and the server's refusal
            // reaches the caller.
            var framework = new EVVOLORFramework(Url, "Demo", "admin", "admin123", new EVVOLOROptions { Token = "unknown" });

            var e = Assert.Throws<Exception>(() => framework.GetContacts());
            Assert.Contains("Invalid or missing token. Please log in.", e.Message);
        }

        [Fact]
        public void LockAndUnlockTheDatabaseForMaintenance()
        {
            var framework = LoggedIn();
            // While the database is locked, reads fail with the ServiceUnavailable status name and
            // the server's message. Unlocking makes them work again.
            framework.LockDatabase();
            var e = Assert.Throws<Exception>(() => framework.GetContacts());
            Assert.Contains("ServiceUnavailable", e.Message);
            Assert.Contains("The database is locked for maintenance.", e.Message);

            framework.UnlockDatabase();
            Assert.Empty(framework.GetContacts());
        }

        [Fact]
        public void ContactsCreateGetUpdateAndList()
        {
            var framework = LoggedIn();
            var ada = framework.CreateContact(Record("FirstName", "Ada", "City", "London"));
            var bob = framework.CreateContact(Record("FirstName", "Bob", "City", "Paris"));
            framework.CreateContact(Record("FirstName", "Cy", "City", "Rome"));

            Assert.Equal("Ada", framework.GetContactById(ada).GetFieldValue("FirstName"));
            // The ids are requested as bob then ada, but the result is expected in creation order,
            // ada then bob.
            Assert.Equal(new[] { ada, bob }, framework.GetContactsById(new List<Guid> { bob, ada }).Select(c => c.ID));

            // Updating with a dictionary changes only the keys it holds, so FirstName stays "Bob".
            framework.UpdateContact(bob, new Dictionary<string, object> { { "City", "London" } });
            Assert.Equal("Bob", framework.GetContactById(bob).GetFieldValue("FirstName"));

            // The filter uses lower-case 'london' yet matches the stored "London", so matching is
            // expected to ignore case. The sort, field list and filter together give Bob, Ada with
            // City left out.
            framework.Filter = "city = 'london'";
            framework.SortDescending = "FirstName";
            framework.FieldsToSelect = new List<string> { "FirstName" };
            var londoners = framework.GetContacts();
            Assert.Equal(new[] { "Bob", "Ada" }, londoners.Select(c => c.GetFieldValue("FirstName")));
            Assert.Null(londoners[0].GetFieldValue("City"));
            Assert.Equal(2, framework.RecordTotal);

            // Those settings applied to that one request only.
            framework.Sort = "FirstName";
            // With only Sort set, all three contacts come back in ascending order, RecordTotal is
            // 3 again, and City is returned once more.
            Assert.Equal(new[] { "Ada", "Bob", "Cy" }, framework.GetContacts().Select(c => c.GetFieldValue("FirstName")));
            Assert.Equal(3, framework.RecordTotal);
            Assert.Equal("London", framework.GetContactById(bob).GetFieldValue("City"));
        }

        [Fact]
        public void CompaniesCreateListAndLinkAContact()
        {
            var framework = LoggedIn();
            var company = framework.CreateCompany(Record("Name", "Acme"));
            var contact = framework.CreateContact(Record("FirstName", "Ada"));

            // One link call is expected to show up on both sides: in the company's Contacts and in
            // the contact's Companies.
            framework.LinkContactToCompany(contact, company);

            var listed = Assert.Single(framework.GetCompanies());
            Assert.Equal(company, listed.ID);
            Assert.Equal(new[] { contact }, listed.LinkedEntities.Contacts);
            Assert.Equal(new[] { company }, framework.GetContactById(contact).LinkedEntities.Companies);
        }

        [Fact]
        public void GroupsCreateGetListAndAddContacts()
        {
            var framework = LoggedIn();
            var group = framework.CreateGroup(Record("Name", "Customers"));
            var ada = framework.CreateContact(Record("FirstName", "Ada"));
            var bob = framework.CreateContact(Record("FirstName", "Bob"));
            framework.CreateContact(Record("FirstName", "Cy"));

            // Only Ada and Bob are assigned, so Cy must not appear in the group's contact list.
            framework.AssignContactToGroup(new List<Guid> { ada, bob }, group);

            Assert.Equal("Customers", framework.GetGroupByID(group).GetFieldValue("Name"));
            Assert.Equal(group, Assert.Single(framework.GetGroups()).ID);
            Assert.Equal(new[] { ada, bob }, framework.GetContactsForGroup(group).Select(c => c.ID));
            Assert.Equal(new[] { group }, framework.GetContactById(bob).LinkedEntities.Groups);
        }

        [Fact]
        public void OpportunitiesCreateGetListUpdateAndDelete()
        {
            var framework = LoggedIn();
            var id = framework.CreateOpportunity(Record("Name", "Big deal", "Status", 0));
            framework.CreateOpportunity(Record("Name", "Small deal"));

            // Updating with a record that holds only Status leaves Name unchanged.
            framework.UpdateOpportunity(id, Record("Status", 1));

            var opportunity = framework.GetOpportunityByID(id);
            Assert.Equal("Big deal", opportunity.GetFieldValue("Name"));
            // The Status was written as the int 1 but is read back as the long 1L.
            Assert.Equal(1L, opportunity.GetFieldValue("Status"));
            Assert.Equal(2, framework.GetOpportunities().Count);

            // Deleting removes only the given opportunity, and the other one remains.
            framework.DeleteOpportunity(id);
            Assert.Equal("Small deal", Assert.Single(framework.GetOpportunities()).GetFieldValue("Name"));
        }

        [Fact]
        public void ProcessesWithTheirStagesProductsAndUsers()
        {
            var framework = LoggedIn();
            // Single throws unless exactly one process is named "Standard sales".
            var process = framework.GetProcesses().Single(p => p.Name == "Standard sales");

            Assert.Equal(new[] { "Lead", "Proposal", "Order" }, framework.GetStagesForProcess(process.ID).Select(s => s.Name));
            Assert.Equal(new[] { "Support plan", "Training day" }, framework.GetProducts().Select(p => p.Name));
            Assert.Equal(new[] { "admin", "sales" }, framework.GetUsers().Select(u => u.UserLogOn));
        }

        [Fact]
        public void OpportunityProductsCreateListUpdateAndDelete()
        {
            var framework = LoggedIn();
            var opportunity = framework.CreateOpportunity(Record("Name", "Big deal"));
            var other = framework.CreateOpportunity(Record("Name", "Other deal"));
            var product = framework.GetProducts()[0];
            // One line is tied to a catalogue product. The line on the other opportunity has no
            // ProductID, which checks that listing is scoped by opportunity.
            var line = framework.CreateOpportunityProduct(opportunity, new OpportunityProduct { ProductID = product.ID, Name = product.Name, Quantity = 2, Price = 120 });
            framework.CreateOpportunityProduct(other, new OpportunityProduct { Name = "Other line", Quantity = 1 });

            // After this update Price is still expected to be 120. A typed update must therefore
            // not overwrite members it leaves unset with their defaults.
            framework.UpdateOpportunityProduct(line, new OpportunityProduct { Quantity = 3 });
            framework.UpdateOpportunityProduct(line, new Dictionary<string, object> { { "Discount", 10 } });

            var listed = Assert.Single(framework.GetOpportunityProducts(opportunity));
            Assert.Equal(line, listed.OpportunityProductID);
            Assert.Equal(product.ID, listed.ProductID);
            Assert.Equal(3, listed.Quantity);
            Assert.Equal(120, listed.Price);
            Assert.Equal(10, listed.Discount);

            framework.DeleteOpportunityProduct(line);
            // Deleting one line leaves the other opportunity's line in place.
            Assert.Empty(framework.GetOpportunityProducts(opportunity));
            Assert.Single(framework.GetOpportunityProducts(other));
        }
    }
}
