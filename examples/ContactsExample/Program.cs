/*
 * Runs one command-line session through the framework. With exactly six arguments it builds the
 * framework from the first four and logs in. It then creates a contact whose FirstName and
 * LastName fields come from the last two, prints each record that GetContacts gives, and prints
 * RecordTotal. Any other count of arguments prints the usage line and returns 1.
 */
using CALDAVIO.Framework;
using CALDAVIO.Framework.Classes.EVVOLOR;
using System;

namespace CALDAVIO.Examples
{
    /// <summary>
    /// Logs in to an EVVOLOR Web API, creates a contact and lists the contacts:
    /// ContactsExample.exe webApiUrl database userName password firstName lastName
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 6)
            {
                Console.WriteLine("Usage: ContactsExample.exe webApiUrl database userName password firstName lastName");
                return 1;
            }

            var framework = new EVVOLORFramework(args[0], args[1], args[2], args[3]);
            framework.LogIn();
            Console.WriteLine("Logged in as user " + framework.CurrentUserID);

            var contact = new MutableEntityExtended();
            contact.Fields["FirstName"] = args[4];
            contact.Fields["LastName"] = args[5];
            Console.WriteLine("Created contact " + framework.CreateContact(contact));

            // Sort is set before GetContacts is called, and RecordTotal is read only after that
            // call.
            framework.Sort = "LastName";
            foreach (var record in framework.GetContacts())
            {
                Console.WriteLine(record.ID + "  " + record.GetFieldValue("FirstName") + " " + record.GetFieldValue("LastName"));
            }

            Console.WriteLine("RecordTotal: " + framework.RecordTotal);
            return 0;
        }
    }
}
