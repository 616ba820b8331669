/*
 * Checks the landing page and the state choice. Each state's terms come from stored procedure 1 of
 * that state's database, agreeing opens Head of Household, and the county list follows the state
 * picked. An application kept on the phone for another state is refused, and so is a state with no
 * landing data; both end on the loading page. The last test runs a second data server built from
 * an edited copy of the seed file and sends the app there directly.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ValroNia.Tests
{
    [Collection("app")]
    public class LandingTests(DataServer server)
    {
        [Fact]
        public void EachStateShowsItsTermsAndConsentOpensHeadOfHousehold()
        {
            // The code is the database number used for procedure 1; the name is what the picker
            // shows.
            foreach (var (state, name) in new[] { ("AL", "Alabama"), ("MI", "Michigan"), ("SC", "South Carolina"), ("WV", "West Virginia") })
            {
                var output = server.Start(null, [.. Flow.HeadHouse(name)]);
                var landing = (string)server.Proc(1, state, "")["Table"][0]["applandingText"];
                // The terms text sits exactly between the page title and the consent box.
                Assert.Contains("== OverallLandingPage\n" + landing + "\n[ ] I agree to the terms and conditions stated above", output.After("tap Enter"));
                Assert.Contains("== HeadHouse\nHead of Household Information", output.Last());
            }
            // Back to the first page and another state: its counties only, none of the state entered before.
            var counties = server.Start(null, [.. Flow.Landing("Michigan"), "back", .. Flow.HeadHouse("Alabama"), "tap County"]);
            // Only Alabama's four counties are listed, in this order.
            Assert.Contains("-- popup\nCounty\nJefferson\nMadison\nMobile\nBaldwin\n[OK]", counties.Last());
        }

        [Fact]
        public void ApplicationOfAnotherStateIsRefused()
        {
            var phone = DataServer.Temp();
            // The first run creates a Michigan application in this folder.
            server.Start(phone, Flow.HouseInfo());
            // The same folder with South Carolina picked; Yes asks to continue the Michigan
            // application.
            var output = server.Start(phone, [.. Flow.Landing("South Carolina"), "tap Yes", "tap OK"]);
            Assert.Contains("Issue with State Picked\nApplication on this Phone doesn't match State Picked - Please repick the State you are in", output.After("tap Yes"));
            Assert.Contains("== LoadingPage", output.Last());
        }

        [Fact]
        public void StateWithoutLandingDataIsRefused()
        {
            // The seed is read from the test output folder and SC loses its "landing" entry.
            var seed = JObject.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "seed.json")));
            ((JObject)seed["states"]["SC"]).Remove("landing");
            var seedFile = Path.Combine(DataServer.Temp(), "seed.json");
            File.WriteAllText(seedFile, seed.ToString());
            // A separate server seeded from the edited file; the shared fixture's seed is left
            // untouched.
            var api = DataApiServer.Start("http://127.0.0.1:0", DataServer.Temp(), seedFile);

            // Run is given this server's URL, so the app's proxy points here instead of at the
            // fixture.
            var output = DataServer.Run(System.Linq.Enumerable.First(api.Urls), null, [.. Flow.Landing("South Carolina"), "tap OK"]);
            // The asserts work only on the captured output, so the server can stop as soon as the
            // app has exited.
            api.StopAsync().Wait();
            Assert.Contains("Issue with State Picked\nPlease repick the State you are in", output.After("tap Enter"));
            Assert.Contains("== LoadingPage", output.Last());
        }
    }
}
