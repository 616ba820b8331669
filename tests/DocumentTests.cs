using System.IO;
using System.Linq;
using Xunit;

namespace ValroNia.Tests
{
    [Collection("app")]
    public class DocumentTests(DataServer server)
    {
        [Fact]
        public void NeedsAskForAssistanceAndAreStored()
        {
            var phone = DataServer.Temp();
            var output = server.Start(phone, [.. Flow.Needs(), "tap Next", "tap OK", "tap Someone 60 or older", "tap Heating bill", "tap No heat", "tap Next", "tap Back"]);
            Assert.Contains("Items left blank\nFollowing Items are missing:\n\nHousehold Need wasn't picked", output.After("tap Next", 2));
            Assert.Contains("== Documents", output.After("tap Next"));
            var needs = server.Proc(5, "MI", Flow.AppId(phone));
            Assert.Equal(["Someone 60 or older", "Heating bill", "No heat"], new[] { "Table", "Table1", "Table2" }.SelectMany(t => needs[t]).Where(r => (string)r["selected"] != "").Select(r => (string)r["need_text"]));
            Assert.Contains("[x] Someone 60 or older", output.Last());
            Assert.Contains("[x] Heating bill", output.Last());
            Assert.Contains("[ ] Water bill", output.Last());
        }

        [Fact]
        public void RequiredDocumentsOrTheOptOutLetNextThrough()
        {
            var phone = DataServer.Temp();
            var output = server.Start(phone, [.. Flow.Documents(), "tap Next", "tap OK", "tap Don't have access to Documents at this time", "tap Next"]);
            Assert.Contains("Photo ID\n(camera-retro)\nProof of Income\n(camera-retro)\nUtility Bill\n(camera-retro)\nShut-off Notice", output.After("tap Next", 3));
            Assert.Contains("Following Items are missing:\n\n - Photo ID\n - Proof of Income\n", output.After("tap Next", 2));
            Assert.Contains("== SignSubmit", output.Last());
            Assert.True((bool)server.Proc(7, "MI", Flow.AppId(phone))["Table1"][0]["no_docs"]);
            var alabama = server.Start(null, Flow.Documents("Alabama")).Last();
            Assert.Contains("== Documents", alabama);
            Assert.DoesNotContain("Don't have access", alabama);
        }

        [Fact]
        public void DocumentPhotosAreUploadedAndLetNextThrough()
        {
            var phone = DataServer.Temp();
            var output = server.Start(phone, [.. Flow.Documents(), "tap Photo ID", "photo " + server.Photo, "tap camera-retro", "tap chevron-circle-left",
                "tap Proof of Income", "photo " + server.Photo, "tap images", "tap chevron-circle-left", "tap Next"]);
            Assert.Contains("(picture)", output.After("tap camera-retro"));
            Assert.Contains("(picture)", output.After("tap images"));
            Assert.Contains("== SignSubmit", output.Last());
            var docs = server.Proc(7, "MI", Flow.AppId(phone))["Table"];
            Assert.Equal([1, 1, 0, 0], docs.Select(d => (int)d["image_count"]));
            var device = Directory.GetFiles(Path.Combine(phone, "imageplace_full"), "*.png").Select(File.ReadAllBytes).ToList();
            Assert.Equal(2, device.Count);
            foreach (var key in docs.Take(2).Select(d => (string)d["azurekey"]))
                Assert.Contains(device, bytes => bytes.SequenceEqual(File.ReadAllBytes(Path.Combine(server.Folder, "images", "MI", key + ".png"))));
        }

        [Fact]
        public void UploadedDocumentsAreShownAgainFromTheServer()
        {
            var phone = DataServer.Temp();
            var output = server.Start(phone, [.. Flow.Documents(), "tap Photo ID", "photo " + server.Photo, "tap camera-retro", "tap chevron-circle-left", "tap Back", "tap Next"]);
            var key = (string)server.Proc(7, "MI", Flow.AppId(phone))["Table"][0]["azurekey"];
            Directory.Delete(Path.Combine(phone, "imageplace_full"), true);
            output = server.Start(phone, [.. Flow.Landing(), "tap Yes", "tap I agree to the terms and conditions stated above", "tap Next", "tap Next", "tap Next", "tap Photo ID", "tap picture"]);
            Assert.Contains("(picture)", output.After("tap Photo ID"));
            Assert.Contains("== BrilelinImageButtonEditor: Viewer\n(image " + key, output.Last());
        }

        [Fact]
        public void NoPhotoUploadsNothing()
        {
            var output = server.Start(null, [.. Flow.Documents("West Virginia"), "tap Photo ID", "tap camera-retro", "show"]);
            Assert.Contains("== BrilelinImageGallaryPage: Document Upload", output.Last());
            Assert.DoesNotContain("(picture)", output.Last());
            Assert.False(Directory.Exists(Path.Combine(server.Folder, "images", "WV")));
        }
    }
}
