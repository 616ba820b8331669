/*
 * Starts the app through the shared DataServer with scripted commands and checks the screens it
 * prints: entering without a state, resuming or leaving a saved application, opening help, and the
 * version label. Each Start returns the printed output, read after a given command or as the last
 * screen.
 */
using System.IO;
using Xunit;

namespace ValroNia.Tests
{
    [Collection("app")]
    public class StartTests(DataServer server)
    {
        [Fact]
        public void EnterWithoutStateAsksForOne()
        {
            // With null in place of a phone no state has been chosen, so Enter is refused with a
            // message.
            var output = server.Start(null, "tap Enter", "tap OK");
            Assert.Contains("Selection Missing\nSelection of a State before Entering Application is required\nOK", output.After("tap Enter"));
            // After OK the message popup is closed.
            Assert.Contains("(gone) -- popup", output.Last());
        }

        [Fact]
        public void PreviousApplicationIsResumedOrLeft()
        {
            // All three starts use the same phone, so the data from the first start is there for
            // the next two.
            var phone = DataServer.Temp();
            server.Start(phone, Flow.HouseInfo());
            var number = (string)server.Proc(4, "MI", Flow.AppId(phone))["Table"][0]["app_number"];

            // Yes resumes the saved application, bringing back the saved name and the application
            // number.
            var resumed = server.Start(phone, [.. Flow.Landing(), "tap Yes", "tap I agree to the terms and conditions stated above"]);
            Assert.Contains("Previous Application Found\nDo you want to resume previous application?", resumed.After("tap Enter"));
            Assert.Contains("«Jane»", resumed.Last());
            Assert.Contains("Application -" + number, resumed.Last());

            // No leaves it, so neither comes back.
            var fresh = server.Start(phone, [.. Flow.Landing(), "tap No", "tap I agree to the terms and conditions stated above"]);
            Assert.DoesNotContain("«Jane»", fresh.Last());
            Assert.DoesNotContain("Application -", fresh.Last());
        }

        [Fact]
        public void HelpOpensAndBackReturns()
        {
            var output = server.Start(null, "tap Need Help? Click Here", "back");
            Assert.Contains("== HelpForm", output.After("tap Need Help? Click Here"));
            Assert.Contains("(video Playing https://player.vimeo.com/", output.After("tap Need Help? Click Here"));
            Assert.Contains("== LoadingPage", output.Last());
        }

        [Fact]
        public void VersionLabelShowsTheAppVersion()
        {
            var version = typeof(App).Assembly.GetName().Version;
            // Only the major, minor and build parts are shown, followed by a line break.
            Assert.Contains($"Version - {version.Major}.{version.Minor}.{version.Build}\n", server.Start(null));
        }
    }
}
