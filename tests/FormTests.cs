/*
 * Checks the first two form pages of the Michigan flow: which blank fields stop Next, the county
 * that sends a person back to the landing page, what stored procedure 4 saves, and that saved
 * values come back when paging Back and Next.
 */
using Xunit;

namespace ValroNia.Tests
{
    [Collection("app")]
    public class FormTests(DataServer server)
    {
        [Fact]
        public void HeadOfHouseholdListsBlankMandatoryFields()
        {
            // The first Next has every field blank; after OK and a first name, Next is pressed
            // again.
            var output = server.Start(null, [.. Flow.HeadHouse(), "tap Next", "tap OK", "enter \"First Name\" Jane", "tap Next"]);
            // Counting from the end, the second Next lists every blank mandatory field; E-mail is
            // not among them.
            Assert.Contains("Items left blank\nFollowing Items are missing:\n\nFirst Name\nLast Name\nCounty\n", output.After("tap Next", 2));
            // Once the first name is given, it drops out of the list.
            Assert.Contains("Following Items are missing:\n\nLast Name\nCounty\n", output.Last());
        }

        [Fact]
        public void OtherCountyIsSentBackToTheLandingPage()
        {
            // Ottawa replaces Kent, and E-mail is left out because it is not mandatory, so only
            // the county stops Next.
            var output = server.Start(null, [.. Flow.HeadHouse(), "enter \"First Name\" Jane", "enter \"Last Name\" Doe", "pick County Ottawa", "tap Next", "tap OK"]);
            Assert.Contains("County Alert\nOttawa County residents apply through the Ottawa County office.", output.After("tap Next"));
            Assert.Contains("== OverallLandingPage", output.Last());
        }

        [Fact]
        public void HeadOfHouseholdCreatesTheApplication()
        {
            var phone = DataServer.Temp();
            var output = server.Start(phone, Flow.HouseInfo());
            var saved = server.Proc(4, "MI", Flow.AppId(phone))["Table"][0];
            // Procedure 4 returns Kent as county id "1".
            Assert.Equal(("Jane", "Doe", "1"), ((string)saved["first_name"], (string)saved["last_name"], (string)saved["county_id"]));
            Assert.Contains("== HouseInfo\nHousehold Information", output.Last());
            // The page heading carries the application number the server assigned.
            Assert.Contains("Application -" + saved["app_number"], output.Last());
        }

        [Fact]
        public void HouseholdInformationNeedsOnePhone()
        {
            var phone = DataServer.Temp();
            // Counting from the end, the third Next is the one in Flow.HouseInfo that opens the
            // page, the second has no phone, and the last has a mobile number.
            var output = server.Start(phone, [.. Flow.HouseInfo(), .. Flow.HouseInfoFilled, "tap Next", "tap OK", "enter \"Mobile Phone\" 2485550000", "tap Next"]);
            Assert.Contains("State\n«MI»", output.After("tap Next", 3));
            Assert.Contains("Must fill in either Home or Mobile Phone", output.After("tap Next", 2));
            Assert.Contains("== Needs", output.Last());
            var saved = server.Proc(4, "MI", Flow.AppId(phone))["Table"][0];
            // The phone typed as ten digits is saved in the 248-555-0000 form.
            Assert.Equal(("Lansing", "248-555-0000"), ((string)saved["city"], (string)saved["mobile_phone"]));
        }

        [Fact]
        public void BackAndForwardShowTheSavedValues()
        {
            // From Needs, two Backs reach Head of Household and Next returns to Household
            // Information.
            var output = server.Start(null, [.. Flow.Needs(), "tap Back", "tap Back", "tap Next"]);
            // The last Back lands on Head of Household, which shows the entered names in
            // guillemets.
            Assert.Contains("«Jane»\nLast Name\n«Doe»", output.After("tap Back"));
            Assert.Contains("«1 Main St»", output.Last());
            // The home phone typed as digits comes back formatted.
            Assert.Contains("«517-555-1234»", output.Last());
        }
    }
}
