/*
 * Exercises the framework's history, attachment, activity, activity-type and field calls, using a
 * framework obtained from the WebApiTests base's LoggedIn. xUnit runs the constructor for each
 * test, so every test gets its own logged-in framework and a new empty contact. ToContact links
 * records to that contact, and CreateActivity builds one-hour activities on a chosen day. The
 * expected lists assume fixed catalogue data, such as history types 1, 6 and 101 and activity
 * types Call, Meeting and Fax.
 */
using CALDAVIO.Framework;
using CALDAVIO.Framework.Classes.EVVOLOR;
using EVVOLOR.Classes.Activities;
using EVVOLOR.Classes.Fields;
using EVVOLOR.Classes.Histories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

namespace Backend.Tests
{
    public class EvvolorActivityTests : WebApiTests
    {
        private static readonly Guid SalesId = Guid.Parse("8a2d3c4b-5e6f-4a7b-8c9d-1e2f3a4b5c62");
        private static readonly Guid CallTypeGuid = Guid.Parse("4e5f6071-0001-4c00-b000-000000000001");
        private readonly EVVOLORFramework _framework;
        private readonly Guid _contact;

        public EvvolorActivityTests()
        {
            _framework = LoggedIn();
            _contact = _framework.CreateContact(new MutableEntityExtended());
        }

        private LinkedEntities ToContact()
        {
            return new LinkedEntities { Contacts = new HashSet<Guid> { _contact } };
        }

        /// <summary>
        /// The defaults give type 1, the user AdminId, day 1 and not cleared. Every activity runs
        /// from 09:00 to 10:00 UTC on the given day of the same month and is linked to _contact.
        /// </summary>
        private Guid CreateActivity(string subject, int type = 1, int day = 1, Guid? user = null, bool cleared = false)
        {
            return _framework.CreateActivity(new Activity
            {
                Subject = subject,
                ActivityTypeId = type,
                ScheduledForID = user ?? AdminId,
                StartTime = new DateTimeOffset(2026, 12, day, 9, 0, 0, TimeSpan.Zero),
                EndTime = new DateTimeOffset(2026, 12, day, 10, 0, 0, TimeSpan.Zero),
                IsCleared = cleared,
                LinkedEntities = ToContact()
            });
        }

        [Fact]
        public void HistoryTypesListAndGetById()
        {
            Assert.Equal(new[] { 1, 6, 101 }, _framework.GetHistoryTypes().Select(t => t.HistoryTypeId));
            Assert.Equal("Attachment", _framework.GetHistoryTypeById(101).Name);
        }

        [Fact]
        public void HistoriesCreateListAndListARecords()
        {
            var other = _framework.CreateContact(new MutableEntityExtended());
            var id = _framework.CreateHistory(new History { Regarding = "Called", HistoryTypeID = 1, LinkedEntities = ToContact() });
            _framework.CreateHistory(new History { Regarding = "Met", HistoryTypeID = 6, LinkedEntities = new LinkedEntities { Contacts = new HashSet<Guid> { other } } });

            // Both histories are expected in creation order. Only the one linked to _contact comes
            // back for that contact, and none come back when the same id is asked for as a
            // company.
            Assert.Equal(new[] { "Called", "Met" }, _framework.GetHistories().Select(h => h.Regarding));
            Assert.Equal(id, Assert.Single(_framework.GetHistoriesForEntity(_contact, MainEntityType.Contact)).Id);
            Assert.Empty(_framework.GetHistoriesForEntity(_contact, MainEntityType.Company));
        }

        [Fact]
        public void AttachAFileToARecord()
        {
            // The content ends in CR LF, the same bytes that close a part in a multipart body. The
            // FileSize check therefore catches any trimmed or extra bytes at the file's end.
            var file = Encoding.UTF8.GetBytes("Minutes of the meeting\r\n");

            // The returned id is expected to equal the id of the history the file appears as, and
            // that history's HistoryType is named Attachment.
            var id = _framework.CreateAttachmentForEntity(_contact, file, "minutes.txt", "Contact", true);

            var history = Assert.Single(_framework.GetHistoriesForEntity(_contact, MainEntityType.Contact));
            Assert.Equal(id, history.Id);
            Assert.Equal("Attachment", history.HistoryType.Name);
            Assert.Equal("minutes.txt", history.Attachment.FileName);
            Assert.Equal(file.Length, history.Attachment.FileSize);
            Assert.True(history.Attachment.Personal);
        }

        [Fact]
        public void ActivitiesCreateGetUpdateAndClear()
        {
            var id = CreateActivity("Call back");

            // An update carrying only Location is expected to leave the Subject as it was created.
            _framework.UpdateActivity(id, new Activity { Location = "Office" });
            var activity = Assert.Single(_framework.GetActivityById(id));
            Assert.Equal("Call back", activity.Subject);
            Assert.Equal("Office", activity.Location);
            Assert.False(activity.IsCleared);

            // Clearing is expected to create a history linked to the same contact as the activity,
            // even though this History has no LinkedEntities of its own.
            var historyId = _framework.ClearRegularActivity(id, AdminId, new History { Regarding = "Called back", HistoryTypeID = 1 });

            Assert.True(Assert.Single(_framework.GetActivityById(id)).IsCleared);
            var history = Assert.Single(_framework.GetHistoriesForEntity(_contact, MainEntityType.Contact));
            Assert.Equal(historyId, history.Id);
            Assert.Equal("Called back", history.Regarding);
        }

        [Fact]
        public void RegardingListsOfAnActivityType()
        {
            CreateActivity("Call back");
            CreateActivity("Follow up");
            CreateActivity("Call back");
            CreateActivity("Lunch", 2);

            // Call back is created twice but expected only once in the list. Type 1 is looked up
            // here by CallTypeGuid and type 2 below by its name, Meeting.
            Assert.Equal(new[] { "Call back", "Follow up" }, _framework.GetActivityRegardingList(CallTypeGuid));
            Assert.Equal(new[] { "Lunch" }, _framework.GetActivityRegardingList("Meeting"));
        }

        [Fact]
        public void TaskListOfUsersInADateRange()
        {
            // The range runs from day 1 to day 10 for AdminId. Open always counts, and Done counts
            // only once cleared activities are included. Later falls after the range, and the
            // day-3 activity belongs to SalesId.
            CreateActivity("Open", day: 2);
            CreateActivity("Done", day: 5, cleared: true);
            CreateActivity("Later", day: 20);
            CreateActivity("Someone else's", day: 3, user: SalesId);
            var parameter = new TaskListParameter
            {
                UserIds = new List<Guid> { AdminId },
                StartRange = new DateTimeOffset(2026, 12, 1, 0, 0, 0, TimeSpan.Zero),
                EndRange = new DateTimeOffset(2026, 12, 10, 0, 0, 0, TimeSpan.Zero)
            };

            Assert.Equal(new[] { "Open" }, _framework.GetActivitiesScheduledForUser(parameter).Select(a => a.Subject));
            parameter.IncludeCleared = true;
            Assert.Equal(new[] { "Open", "Done" }, _framework.GetActivitiesScheduledForUser(parameter).Select(a => a.Subject));
        }

        [Fact]
        public void ActivityTypesWithAndWithoutInactiveOnes()
        {
            // Fax is expected only when inactive types are included.
            Assert.Equal(new[] { "Call", "Meeting" }, _framework.GetActivityTypes(false).Select(t => t.Name));
            Assert.Equal(new[] { "Call", "Meeting", "Fax" }, _framework.GetActivityTypes(true).Select(t => t.Name));
        }

        [Fact]
        public void FieldsOfATableWithTheirAttributesAndCreateField()
        {
            // PopulateAttributes runs on each field before its Attributes are read.
            var fields = _framework.GetFields("Contact");
            fields.ForEach(f => f.PopulateAttributes());

            Assert.Equal(new[] { "FIRSTNAME", "PHONE" }, fields.Select(f => f.ColumnName));
            Assert.Equal(new[] { "StringSizeAttribute", "LostFocusAttribute", "FocusAttribute" }, fields[0].Attributes.Select(a => a.AttributeName));
            Assert.Equal("MaskAttribute", Assert.Single(fields[1].Attributes).AttributeName);

            // The new field must appear last in the Contact list, while Company still has only its
            // single field.
            _framework.CreateField(new DBField { ColumnName = "NICKNAME", DisplayName = "Nickname", FieldType = "Character", Length = 20 }, "Contact");

            Assert.Equal(new[] { "FIRSTNAME", "PHONE", "NICKNAME" }, _framework.GetFields("Contact").Select(f => f.ColumnName));
            Assert.Single(_framework.GetFields("Company"));
        }
    }
}
