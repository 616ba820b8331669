/*
 * Drives an applicant through signing and submitting, then checks what was saved in the server's
 * folder: the consent text and the missing-signature message, the signature image stored under its
 * key, the application number on the ending page and the mail written to the outbox. A further
 * test opens help from each entry page. Every test runs the app through the shared DataServer,
 * which also answers procedure calls, so expected values are read from the same data the app uses.
 */
using System.IO;
using System.Linq;
using ValroNia.Example;
using ValroNia.Pages;
using Xamarin.Forms;
using Xunit;

namespace ValroNia.Tests
{
    [Collection("app")]
    public class SubmitTests(DataServer server)
    {
        [Fact]
        public void SignatureIsRequiredThenRegisteredAndUploaded()
        {
            var phone = DataServer.Temp();
            var output = server.Start(phone, [.. Flow.SignSubmit, "tap Next", "tap OK", "sign", "tap Next"]);
            // The consent text is read from procedure 1, so the screen is compared with the stored
            // wording.
            var consent = (string)server.Proc(1, "MI", "")["Table"][0]["appconsentText"];
            Assert.Contains("Sign and Submit Application\n(question-circle)\n" + consent, output.After("tap Next", 3));
            // Tapping Next without signing lists the missing signature.
            Assert.Contains("Items left blank\nSignature is Missing", output.After("tap Next", 2));
            Assert.Contains("== Ending", output.Last());
            // The sign key is read from Table2 of the application's procedure 1 result.
            var signKey = (string)server.Proc(1, "MI", Flow.AppId(phone))["Table2"][0]["sign_key"];
            using var png = SkiaSharp.SKBitmap.Decode(Path.Combine(server.Folder, "images", "MI", signKey + ".png"));
            // The stored file must decode as an image more than 100 pixels wide.
            Assert.True(png.Width > 100);
        }

        [Fact]
        public void EndingShowsTheNumberAndMailsTheApplicant()
        {
            var phone = DataServer.Temp();
            var output = server.Start(phone, [.. Flow.SignSubmit, "sign", "tap Next"]);
            var number = (string)server.Proc(4, "MI", Flow.AppId(phone))["Table"][0]["app_number"];
            Assert.Contains("== Ending\n<p>Thank you. Your Michigan application number is <b>" + number + "</b>.</p>", output.Last());
            // Single requires exactly one outbox file whose name ends in the application number.
            var mail = File.ReadAllText(Directory.GetFiles(Path.Combine(server.Folder, "outbox"), "*-" + number + ".txt").Single());
            Assert.Contains("To: jane@example.com", mail);
            // The part after the first blank line, the body, must hold the number.
            Assert.Contains(number, mail.Split("\n\n")[1]);
        }

        [Fact]
        public void HelpOpensFromEachEntryPageAndReturns()
        {
            string[] help = ["tap question-circle", "tap chevron-circle-left"];
            var output = server.Start(null, [.. Flow.HeadHouse(), .. help, .. Flow.HeadHouseFilled(), "tap Next", .. help, .. Flow.HouseInfoFilled,
                "enter \"Home Phone\" 5175551234", "tap Next", .. help, "tap Heating bill", "tap Next", .. help,
                "tap Don't have access to Documents at this time", "tap Next", .. help]);
            var pages = new[] { "HeadHouse", "HouseInfo", "Needs", "Documents", "SignSubmit" };
            for (int i = 0; i < pages.Length; i++)
            {
                // Each of the five help openings must show the help page with its back icon and
                // video.
                Assert.Contains("== HelpForm\n(chevron-circle-left)\nHelp Video\n(video Playing https://player.vimeo.com/", output.After("tap question-circle", pages.Length - i));
                // Back from help returns to the page it was opened from.
                Assert.StartsWith("> tap chevron-circle-left\n== " + pages[i], output.After("tap chevron-circle-left", pages.Length - i));
            }
            // opened without its parent page
            using var device = new Phone();
            // HelpForm is pushed straight onto the stack, with no entry page beneath it.
            device.Do(() => Application.Current.MainPage.Navigation.PushAsync(new HelpForm()));
            // Back then goes to the loading page.
            Assert.StartsWith("== LoadingPage", device.Run("tap chevron-circle-left"));
        }
    }
}
