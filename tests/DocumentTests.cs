/*
 * Drives the started app through the Needs and Documents pages and checks two things: what it
 * printed, and what the data server holds afterwards. Most tests give the app a fresh data folder,
 * read the application id from that folder's Settings.json, and look the application up with
 * stored procedure 5 (needs) or 7 (documents). Photos reach the app through the "photo" command.
 * Turned writes camera-style JPEGs that carry an orientation tag, so the tests can check that
 * uploads come out upright.
 */
using System.IO;
using System.Linq;
using SkiaSharp;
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
            // The first "tap Next" has no need picked, so it raises the missing-items alert, which
            // OK dismisses; the second moves on to Documents after three picks; Back then returns
            // to Needs, so the final page shows what was stored.
            var output = server.Start(phone, [.. Flow.Needs(), "tap Next", "tap OK", "tap Someone 60 or older", "tap Heating bill", "tap No heat", "tap Next", "tap Back"]);
            // Counting from the end, the second "tap Next" is the one pressed on the empty page.
            Assert.Contains("Items left blank\nFollowing Items are missing:\n\nHousehold Need wasn't picked", output.After("tap Next", 2));
            Assert.Contains("== Documents", output.After("tap Next"));
            var needs = server.Proc(5, "MI", Flow.AppId(phone));
            // Procedure 5 splits the needs over three tables; a row with a non-empty "selected" is
            // a picked need, expected in table order.
            Assert.Equal(["Someone 60 or older", "Heating bill", "No heat"], new[] { "Table", "Table1", "Table2" }.SelectMany(t => needs[t]).Where(r => (string)r["selected"] != "").Select(r => (string)r["need_text"]));
            // The last output is the Needs page reached by Back, so the boxes reflect saved values
            // rather than fresh input.
            Assert.Contains("[x] Someone 60 or older", output.Last());
            Assert.Contains("[x] Heating bill", output.Last());
            Assert.Contains("[ ] Water bill", output.Last());
        }

        [Fact]
        public void RequiredDocumentsOrTheOptOutLetNextThrough()
        {
            var phone = DataServer.Temp();
            var output = server.Start(phone, [.. Flow.Documents(), "tap Next", "tap OK", "tap Don't have access to Documents at this time", "tap Next"]);
            // Counting from the end, the third "tap Next" is the one inside Flow.Documents that
            // opens the page, so this is its first display: each document with a camera button.
            Assert.Contains("Photo ID\n(camera-retro)\nProof of Income\n(camera-retro)\nUtility Bill\n(camera-retro)\nShut-off Notice", output.After("tap Next", 3));
            // Only Photo ID and Proof of Income are named as missing, so Utility Bill and Shut-off
            // Notice do not block Next for Michigan.
            Assert.Contains("Following Items are missing:\n\n - Photo ID\n - Proof of Income\n", output.After("tap Next", 2));
            Assert.Contains("== SignSubmit", output.Last());
            // Procedure 7 reports the opt-out in the first row of Table1.
            Assert.True((bool)server.Proc(7, "MI", Flow.AppId(phone))["Table1"][0]["no_docs"]);
            // Alabama reaches Documents through its own county (Jefferson) but is not offered the
            // opt-out box.
            var alabama = server.Start(null, Flow.Documents("Alabama")).Last();
            Assert.Contains("== Documents", alabama);
            Assert.DoesNotContain("Don't have access", alabama);
        }

        [Fact]
        public void DocumentPhotosAreUploadedAndLetNextThrough()
        {
            var phone = DataServer.Temp();
            // For each document: open it, hand over a photo, take it with the camera or the images
            // button, then leave with the chevron. The last two documents get turned JPEGs.
            var output = server.Start(phone, [.. Flow.Documents(), "tap Photo ID", "photo " + server.Photo, "tap camera-retro", "tap chevron-circle-left",
                "tap Proof of Income", "photo " + server.Photo, "tap images", "tap chevron-circle-left",
                "tap Utility Bill", "photo " + Turned(3), "tap camera-retro", "tap chevron-circle-left",
                "tap Shut-off Notice", "photo " + Turned(8), "tap camera-retro", "tap chevron-circle-left", "tap Next"]);
            Assert.Contains("(picture)", output.After("tap camera-retro"));
            Assert.Contains("(picture)", output.After("tap images"));
            Assert.Contains("== SignSubmit", output.Last());
            var docs = server.Proc(7, "MI", Flow.AppId(phone))["Table"];
            // Four document rows, each with exactly one image.
            Assert.Equal([1, 1, 1, 1], docs.Select(d => (int)d["image_count"]));
            // The files are matched by content rather than by name, so every server copy must
            // equal one of the four full images kept on the device.
            var device = Directory.GetFiles(Path.Combine(phone, "imageplace_full"), "*.png").Select(File.ReadAllBytes).ToList();
            Assert.Equal(4, device.Count);
            foreach (var key in docs.Select(d => (string)d["azurekey"]))
                Assert.Contains(device, bytes => bytes.SequenceEqual(File.ReadAllBytes(Path.Combine(server.Folder, "images", "MI", key + ".png"))));
            // The camera's turned pictures stand upright: half size, red quarter at the top left.
            foreach (var key in docs.Skip(2).Select(d => (string)d["azurekey"]))
            {
                using var upright = SKBitmap.Decode(Path.Combine(server.Folder, "images", "MI", key + ".png"));
                // The 40x20 picture at half size is 20x10, with its red quarter at 10x5. Pixel
                // (2,2) must be red and (17,7), outside that quarter, blue.
                Assert.Equal((20, 10, true, true), (upright.Width, upright.Height, upright.GetPixel(2, 2).Red > 200, upright.GetPixel(17, 7).Blue > 200));
            }
        }

        // A photo as a phone camera keeps it: 40x20 with a red top-left quarter on blue when upright, stored upside-down
        // (EXIF orientation 3) or turned clockwise (8), with an APP1 "Exif" segment whose one tag (0x0112) says so.
        static string Turned(int origin)
        {
            // The reference picture: blue 40x20 with a red 20x10 rectangle in the top-left
            // quarter.
            using var upright = new SKBitmap(40, 20);
            using (var canvas = new SKCanvas(upright)) { canvas.Clear(SKColors.Blue); canvas.DrawRect(0, 0, 20, 10, new SKPaint { Color = SKColors.Red }); }
            // A half turn (3) keeps the 40x20 shape; a quarter turn (8) swaps it to 20x40.
            using var kept = origin == 3 ? new SKBitmap(40, 20) : new SKBitmap(20, 40);
            // The canvas turns about the centre of the kept bitmap, and the picture is drawn
            // offset by half its own size (-20, -10) so that it stays centred.
            using (var canvas = new SKCanvas(kept)) { canvas.Translate(kept.Width / 2f, kept.Height / 2f); canvas.RotateDegrees(origin == 3 ? 180 : 90); canvas.DrawBitmap(upright, -20, -10); }
            var jpeg = kept.Encode(SKEncodedImageFormat.Jpeg, 100).ToArray();
            byte[] exif = [0xFF, 0xE1, 0, 34, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0, (byte)'M', (byte)'M', 0, 42, 0, 0, 0, 8, 0, 1, 0x01, 0x12, 0, 3, 0, 0, 0, 1, 0, (byte)origin, 0, 0, 0, 0, 0, 0];
            var path = Path.Combine(DataServer.Temp(), "turned" + origin + ".jpg");
            // The segment goes in right after the JPEG's two-byte start-of-image marker, ahead of
            // the encoder's own segments.
            File.WriteAllBytes(path, [.. jpeg[..2], .. exif, .. jpeg[2..]]);
            return path;
        }

        [Fact]
        public void UploadedDocumentsAreShownAgainFromTheServer()
        {
            var phone = DataServer.Temp();
            // The first run uploads a Photo ID picture, then goes Back and Next so the page is
            // left and saved.
            var output = server.Start(phone, [.. Flow.Documents(), "tap Photo ID", "photo " + server.Photo, "tap camera-retro", "tap chevron-circle-left", "tap Back", "tap Next"]);
            var key = (string)server.Proc(7, "MI", Flow.AppId(phone))["Table"][0]["azurekey"];
            // With the device's full images gone, the second run can only show the picture by
            // fetching it from the server.
            Directory.Delete(Path.Combine(phone, "imageplace_full"), true);
            // "tap Yes" continues the application kept in this folder; three Next presses pass the
            // filled pages to reach Documents.
            output = server.Start(phone, [.. Flow.Landing(), "tap Yes", "tap I agree to the terms and conditions stated above", "tap Next", "tap Next", "tap Next", "tap Photo ID", "tap picture"]);
            Assert.Contains("(picture)", output.After("tap Photo ID"));
            // The viewer names the image by the server key that procedure 7 returned.
            Assert.Contains("== BrilelinImageButtonEditor: Viewer\n(image " + key, output.Last());
        }

        [Fact]
        public void NoPhotoUploadsNothing()
        {
            // A file with a picture's extension but no image data.
            var broken = Path.Combine(DataServer.Temp(), "broken.jpg");
            File.WriteAllText(broken, "not a picture");
            // The first camera tap has no photo queued; the second gets the broken file; "show"
            // prints the page after each tap.
            var output = server.Start(null, [.. Flow.Documents("West Virginia"), "tap Photo ID", "tap camera-retro", "show",
                "photo " + broken, "tap camera-retro", "show", "tap chevron-circle-left", "tap Next"]);
            // Counting from the end, the second "show" follows the tap without a photo: the
            // gallery page is shown with no picture on it.
            Assert.Contains("== BrilelinImageGallaryPage: Document Upload", output.After("show", 2));
            Assert.DoesNotContain("(picture)", output.After("show", 2));
            // Only the broken file raises the saving alert.
            Assert.Contains("alert: Issue / Issue with saving - Please retry", output.After("tap camera-retro"));
            Assert.EndsWith("Document Upload\n(camera-retro)\n(images)", output.After("show"));
            Assert.Contains("Following Items are missing:\n\n - Photo ID\n", output.Last());
            // No WV folder on the server means that neither attempt uploaded anything for that
            // state.
            Assert.False(Directory.Exists(Path.Combine(server.Folder, "images", "WV")));
        }
    }
}
