// Library calls no page reaches: image editing and sync with the data server replacement, audio in blob storage (Azurite),
// text encryption with the server's pepper, and the sketch save.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using SkiaSharp;
using Syncfusion.SfImageEditor.XForms;
using ValroNia.Example;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.ScreenGenFunctions;
using Xamarin.Forms;
using Xunit;

namespace ValroNia.Tests
{
    /// <summary>
    /// These tests call library code inside the test process. They rely on the fixture constructor,
    /// which routes the default proxy to the data server and sets a fresh XDG_DATA_HOME.
    /// </summary>
    [Collection("app")]
    public class LibraryDataTests
    {
        readonly DataServer server;

        public LibraryDataTests(DataServer server)
        {
            this.server = server;
            // xUnit builds a new instance for every test, so each one starts with the Michigan
            // database selected.
            BrilelinGlobals.dbNum = "MI";   // as the state picker sets it
        }

        [Fact]
        public async Task ImageDoubleTapEditsThePhotoAndImageToAzureSendsIt()
        {
            using var phone = new Phone();
            var image = new BrilelinImage { BrilelinGroupID = Guid.NewGuid().ToString(), BrilelinTable = "fenrinor_client_info_hh" };
            // Queues a 300x200 PNG for the camera to return.
            CrossMedia.PutPhoto(Png(Path.Combine(DataServer.Temp(), "shot.png"), 300, 200));
            phone.Do(() => Show(image));
            phone.Do(() => Tap(image, 1));   // the camera
            // A double tap opens the image editor on the photo just taken.
            phone.Do(() => Tap(image, 2));
            var editor = Find<SfImageEditor>(Assert.IsType<BrilelinImageEditor>(phone.CurrentPage));
            // After rotation and save, the stored file is 200x300, and the image is flagged as
            // needing upload.
            phone.Do(() => { editor.Rotate(); editor.Save(); });
            var file = image.GetFilePathString;
            Assert.Equal((200, 300), Size(File.ReadAllBytes(file)));
            Assert.True(image.BrilelinNeedtoSave);

            // A photo whose file came out empty is refused by the server: it is not registered and waits to be sent again.
            var empty = new BrilelinImage { BrilelinBlobID = Guid.NewGuid().ToString(), BrilelinGroupID = image.BrilelinGroupID, BrilelinNeedtoSave = true,
                GetFilePathString = Path.Combine(DataServer.Temp(), "empty.png") };
            // A zero-byte file.
            File.WriteAllBytes(empty.GetFilePathString, []);
            // The upload walks g_pageControls, so both images are listed there.
            BrilelinGlobals.g_pageControls = [new BrilelinPageControlArray { pObject = image }, new BrilelinPageControlArray { pObject = empty }];
            await BrilelinImagesCalls.BRILELINImageToAzure(new BrilelinStackLayout(), "IMAGE", null);
            // The server copy of the good image equals the rotated file.
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(OnServer(image.BrilelinBlobID)));
            // Procedure 10 lists the images registered for a group id.
            var registered = await Proc(10, image.BrilelinGroupID);
            Assert.Contains(image.BrilelinBlobID, registered);
            Assert.DoesNotContain(empty.BrilelinBlobID, registered);
            // Only the empty image is queued for a later retry. The queue is static, so it is
            // cleared here so that it cannot leak into other tests.
            Assert.Equal([empty.BrilelinBlobID], BrilelinGlobals.g_ImageArrayNotAzure.Select(i => i.azurekey));
            BrilelinGlobals.g_ImageArrayNotAzure.Clear();
        }

        [Fact]
        public void GalleryThumbnailEditorOverwritesTheImageAndSendsTheThumbnail()
        {
            using var phone = new Phone();
            var key = Guid.NewGuid().ToString();
            // A 300x200 full image kept on the device under the button's key.
            var full = Png(BrilelinGlobals.g_imageplace_full_dir + key + ".png", 300, 200);
            var button = new BrilelinImageButton { BrilelinDestination = "EDITOR", BrilelinBlobID = key, BrilelinImgPath = BrilelinGlobals.g_imageplace_full_dir, BrilelinImgFileName = key + ".png" };
            phone.Do(() => Show(button));
            phone.Do(button.SendClicked);
            // Clicking the button opens its menu, from which Editor is chosen.
            phone.Run("tap Editor");
            var editor = Find<SfImageEditor>(Assert.IsType<BrilelinImageButtonEditor>(phone.CurrentPage));
            phone.Do(() => { editor.Rotate(); editor.Save(); });
            // The rotated edit overwrites the full image itself, turning 300x200 into 200x300.
            Assert.Equal((200, 300), Size(File.ReadAllBytes(full)));
            var thumb = File.ReadAllBytes(BrilelinGlobals.g_imageplace_dir + key + ".png");
            // The thumbnail saved in the thumbnail folder is square, and those exact bytes are
            // sent as "<key>.thumb".
            Assert.Equal((200, 200), Size(thumb));
            Assert.Equal(thumb, File.ReadAllBytes(OnServer(key + ".thumb")));
            // Saving also closes the editor page.
            Assert.IsNotType<BrilelinImageButtonEditor>(phone.CurrentPage);

            // Deleted on a page of its own, after a group of images was loaded.
            var group = Guid.NewGuid().ToString();
            phone.Do(async () =>
            {
                await BrilelinImagesCalls.BrilelinQuickSaveThumbNew(PngBytes(8, 8), new EISAPIWebFENRINORImageQueryItem { azurekey = Guid.NewGuid().ToString(), groupid = group });
                await BrilelinDFunctions.BrilelinGetDataProc(10, [group]);
            });
            phone.Do(button.SendClicked);
            phone.Run("tap Delete");
            // The delete prints no error, and the full image file is removed.
            Assert.DoesNotContain("error:", phone.Run("tap Yes"));
            Assert.False(File.Exists(full));
        }

        [Fact]
        public void GalleryByJobOffersTheImageGroupsOfTheJob()
        {
            using var phone = new Phone();
            var job = Guid.NewGuid().ToString();
            phone.Do(async () =>
            {
                // Three thumbnails for one job, two of them from the same table.
                foreach (var table in new[] { "fenrinor_client_info_hh", "fenrinor_application", "fenrinor_client_info_hh" })
                    await BrilelinImagesCalls.BrilelinQuickSaveThumbNew(PngBytes(8, 8), new EISAPIWebFENRINORImageQueryItem { azurekey = Guid.NewGuid().ToString(), tablename = table, jobid = job });
                await BrilelinDFunctions.BrilelinGetDataProc(2, ["none"]);   // a call for something else before
            });
            var gallery = new BrilelinImageBoxGallary
            {
                BrilelinViewGallerybyJob = true, BrilelinViewGalleryMode = true, BrilelinBlobID = job, BrilelinGroupID = job,
                BrilelinMainGrid = new BrilelinGrid(), BrilelinSpinner = new BrilelinSpinner()
            };
            phone.Do(() => { gallery.BrilelinPageControl = new BrilelinContentPage { Content = gallery }; Application.Current.MainPage.Navigation.PushAsync(gallery.BrilelinPageControl); });
            phone.Do(() => Tap(gallery, 1));
            var page = Assert.IsType<BrilelinImageGallaryPage>(phone.CurrentPage);
            // The picker starts with "Select Group", then lists each table once, in the order
            // first seen.
            Assert.Equal(["Select Group", "fenrinor_client_info_hh", "fenrinor_application"], page._dd_category.DaldeNexList.Select(o => o.display));
            // Splitting on "(picture)" yields one piece more than the number of pictures, so 2
            // means both images of that table are shown.
            Assert.Equal(2, phone.Run("pick \"Image Groups\" fenrinor_client_info_hh").Split("(picture)").Length - 1);
        }

        [Fact]
        public void FullImageLoadsForBothEditorsAndIsFetchedAgainAfterAMiss()
        {
            using var phone = new Phone();
            var key = Guid.NewGuid().ToString();
            // A view-only button on a thumbnail; clicking it fetches the full image into the
            // fullview folder.
            var button = new BrilelinImageButton { BrilelinDestination = "VIEWONLY", BrilelinBlobID = key, BrilelinThumbnail = true, BrilelinImgPath = BrilelinGlobals.g_imageplace_dir, BrilelinImgFileName = key + ".png" };
            phone.Do(() => Show(button));
            phone.Do(button.SendClicked);   // the server has no full image yet: nothing is kept
            Assert.False(File.Exists(BrilelinGlobals.g_imageplace_fullview_dir + key + ".png"));
            // The server gets the image only now; after Back, a second click must fetch it rather
            // than rely on the earlier miss.
            var bytes = File.ReadAllBytes(Png(OnServer(key), 120, 80));
            phone.Run("back");
            phone.Do(button.SendClicked);
            Assert.Equal(bytes, File.ReadAllBytes(BrilelinGlobals.g_imageplace_fullview_dir + key + ".png"));

            // The server holds a 90x60 image; the control starts in thumbnail mode, pointing into
            // the thumbnail folder.
            var (held, heldBytes) = Held(90, 60);
            var image = new BrilelinImage { BrilelinBlobID = held, BrilelinThumbnail = true, GetFilePathString = BrilelinGlobals.g_imageplace_dir + held + ".png" };
            phone.Do(() => Show(image));
            // The double tap downloads the full image into the full folder and switches the
            // control out of thumbnail mode.
            phone.Do(() => Tap(image, 2));
            Assert.DoesNotContain("error:", phone.Show());
            Assert.Equal(heldBytes, File.ReadAllBytes(BrilelinGlobals.g_imageplace_full_dir + held + ".png"));
            Assert.False(image.BrilelinThumbnail);
        }

        [Fact]
        public async Task SingleSaveScreenIsDoneWhenAwaited()
        {
            // In ADD state the save creates a record and sets g_currentScreenKey, which procedure
            // 4 then reads back.
            BrilelinGlobals.g_currentScreenState = "ADD";
            var name = new BrilelinPageControlArray { altKeyFound = true, altKeyName = "first_name", altKeyValue = "Jane", sproname = "sp_save_valronia_householdcontact" };
            await BrilelinScreenDataCalls.SingleSaveScreen([name]);
            // The return string is already set when the awaited call returns.
            Assert.Equal("GOOD", BrilelinGlobals.g_BrilelinServerCall.BrilelinSaveTableReturnString);
            // Spaces are removed so that the check does not depend on how the reply's JSON is
            // spaced.
            Assert.Contains("\"first_name\":\"Jane\"", (await Proc(4, BrilelinGlobals.g_currentScreenKey)).Replace(" ", ""));
        }

        [Fact]
        public async Task SingleImageToAzureStoresTheBytes()
        {
            var (key, bytes) = (Guid.NewGuid().ToString(), PngBytes(120, 80));
            // The call reports success, and the server copy equals the bytes sent.
            Assert.True(await BrilelinImagesCalls.BrilelinSingleImageToAzure(bytes, key));
            Assert.Equal(bytes, File.ReadAllBytes(OnServer(key)));
        }

        [Fact]
        public async Task UploadImagesOnPhoneSendsAndRemovesTheFullImages()
        {
            var keys = new[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            // Two full images, with the pending counter set to match.
            foreach (var key in keys) Png(BrilelinGlobals.g_imageplace_full_dir + key + ".png", 64, 48);
            var sent = keys.Select(k => File.ReadAllBytes(BrilelinGlobals.g_imageplace_full_dir + k + ".png")).ToList();
            BrilelinGlobals.g_UploadImageCount = keys.Length;
            await BrilelinImagesCalls.BrilelinUploadImagesOnPhone(new BrilelinSpinner());
            Assert.Equal(sent, keys.Select(k => File.ReadAllBytes(OnServer(k))));
            // Every file in the full-image folder must be gone, not only these two, and the
            // counter is back to 0.
            Assert.Empty(Directory.GetFiles(BrilelinGlobals.g_imageplace_full_dir));
            Assert.Equal(0, BrilelinGlobals.g_UploadImageCount);
        }

        [Fact]
        public async Task ImagePageLoadFillsTheImageFromTheServer()
        {
            var (key, bytes) = Held(90, 60);
            var image = new BrilelinImage { BrilelinBlobID = key };
            BrilelinGlobals.g_pageControls = [new BrilelinPageControlArray { pObject = image }];
            // Loading the page fetches the control's blob into the thumbnail folder, points the
            // control at it and marks it Filled.
            await BrilelinImagesCalls.BrilelinAzuretoImagePageLoad(new StackLayout());
            Assert.Equal(BrilelinImageState.Filled, image.BrilelinImageStateMode);
            Assert.Equal(BrilelinGlobals.g_imageplace_dir + key + ".png", image.GetFilePathString);
            Assert.Equal(bytes, File.ReadAllBytes(image.GetFilePathString));
        }

        [Fact]
        public async Task HomeDefaultImageKeepsTheImagesTheServerHas()
        {
            var (key, bytes) = Held(50, 50);
            var missing = Guid.NewGuid().ToString();
            // A key the server lacks is skipped, yet the call still answers "Processed".
            Assert.Equal("Processed", await BrilelinImagesCalls.GetHomeDefaultImage([missing, key]));
            Assert.Equal(bytes, File.ReadAllBytes(BrilelinGlobals.g_imageplace_dir + key + ".png"));
            Assert.False(File.Exists(BrilelinGlobals.g_imageplace_dir + missing + ".png"));
        }

        [Fact]
        public async Task AudioGoesToBlobStorageAndComesBack()
        {
            using var azurite = new Azurite();
            // The audio calls read their storage connection from this variable.
            Environment.SetEnvironmentVariable("VALRONIA_AUDIO_STORAGE", azurite.Connection);
            // The account holds the container already, as the real one would.
            var container = CloudStorageAccount.Parse(azurite.Connection).CreateCloudBlobClient().GetContainerReference("audiomi");
            await container.CreateIfNotExistsAsync();
            var (path, key, sound) = (Path.Combine(DataServer.Temp(), "note.m4a"), Guid.NewGuid().ToString(), RandomBytes(5000));
            File.WriteAllBytes(path, sound);

            Assert.True(await BrilelinAudioCalls.BrilelinSingleAudioToAzure(path, key));
            // A buffer ten bytes larger lets the returned count prove that the blob holds exactly
            // 5000 bytes.
            var blob = new byte[sound.Length + 10];
            Assert.Equal(sound.Length, await container.GetBlockBlobReference(key).DownloadToByteArrayAsync(blob, 0));
            Assert.Equal(sound, blob.Take(sound.Length));
            Assert.Equal(sound, await BrilelinAudioCalls.BrilelinSingleDownLoadAudio(key));
            // An unknown key comes back as null.
            Assert.Null(await BrilelinAudioCalls.BrilelinSingleDownLoadAudio(Guid.NewGuid().ToString()));
        }

        [Fact]
        public async Task EncryptedTextDecryptsWithTheServersPepper()
        {
            // GetPepper stores the server's pepper in g_Pepper; procedure 1010's reply must
            // contain the same value in quotes.
            await BrilelinGlobals.g_BrilelinServerCall.GetPepper();
            Assert.Contains("\"" + BrilelinGlobals.g_Pepper + "\"", await Proc(1010));
            var secret = BrilelinEncrypt.EncryptText("SSN 123-45-6789", "household key");
            Assert.Equal(32, Convert.FromBase64String(secret).Length);   // one 256-bit Rijndael block
            Assert.Equal("SSN 123-45-6789", BrilelinEncrypt.DecryptText(secret, "household key"));
        }

        [Fact]
        public void SketchSaveIsKeptByTheServer()
        {
            var id = Guid.NewGuid().ToString();
            // One wall ending at x = 12.5, and no areas.
            var wall = new BrilelinDrawLineWall { WallID = "w1", startpoint_x = 0, endpoint_x = 12.5f };
            var answer = BrilelinDFunctions.CallSketchSave(new BrilelinDrawing { sketch_id = id, job_id = "1001", Name = "Ranch", lines = [wall], areas = [] });
            // The answer's first row echoes the sketch id and counts one line.
            Assert.Equal(id, answer.Tables[0].Rows[0]["sketch_id"]);
            Assert.Equal("1", answer.Tables[0].Rows[0]["lines"].ToString());
            // The server keeps the drawing as JSON in sketches/<id>.json, with its name and line
            // values unchanged.
            var kept = JObject.Parse(File.ReadAllText(Path.Combine(server.Folder, "sketches", id + ".json")));
            Assert.Equal("Ranch", (string)kept["Name"]);
            Assert.Equal(12.5, (double)kept["lines"][0]["endpoint_x"]);
        }

        // ---- helpers
        static void Show(View view) => Application.Current.MainPage.Navigation.PushAsync(new ContentPage { Content = view });
        /// <summary>
        /// Fires the recognizer that needs that many taps; if none exists, First throws and the
        /// test fails.
        /// </summary>
        static void Tap(View view, int taps) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First(g => g.NumberOfTapsRequired == taps).SendTapped(view);
        /// <summary>
        /// Depth-first search over the logical children, returning the element itself when it
        /// already matches.
        /// </summary>
        static T Find<T>(Element e) => e is T t ? t : e.LogicalChildren.Select(Find<T>).FirstOrDefault(f => f != null);
        static byte[] RandomBytes(int n) { var b = new byte[n]; Random.Shared.NextBytes(b); return b; }
        /// <summary>
        /// DecodeBounds reads the size from the header without decoding the pixels.
        /// </summary>
        static (int, int) Size(byte[] png) { var i = SKBitmap.DecodeBounds(png); return (i.Width, i.Height); }

        static byte[] PngBytes(int width, int height)
        {
            using var bitmap = new SKBitmap(width, height);
            // The orange block makes rotation visible: for 120x80 it is 60x26, and for 8x8 it is
            // 4x2 (integer division).
            using (var canvas = new SKCanvas(bitmap)) { canvas.Clear(SKColors.SteelBlue); canvas.DrawRect(0, 0, width / 2, height / 3, new SKPaint { Color = SKColors.Orange }); }
            return SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100).ToArray();
        }

        static string Png(string path, int width, int height)
        {
            // The image folders may not exist yet in a fresh data folder.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, PngBytes(width, height));
            return path;
        }

        // The data server replacement's copy of an image, and an image it holds already.
        string OnServer(string name) => Path.Combine(server.Folder, "images", "MI", name + ".png");
        (string, byte[]) Held(int width, int height)
        {
            var key = Guid.NewGuid().ToString();
            return (key, File.ReadAllBytes(Png(OnServer(key), width, height)));
        }

        /// <summary>
        /// Posts straight to the server's URL with the proxy turned off, and sends no "key" field,
        /// unlike DataServer.Proc.
        /// </summary>
        async Task<string> Proc(int number, params string[] values)
        {
            var call = new JObject { ["anumber"] = number, ["dbnum"] = "MI" };
            for (int i = 0; i < values.Length; i++) call["value" + (i + 1)] = values[i];
            using var http = new HttpClient(new HttpClientHandler { UseProxy = false });
            var reply = await http.PostAsync(server.Url + "/api/EISAPIWebValroNia/", new StringContent(call.ToString(), Encoding.UTF8, "application/json"));
            return await reply.Content.ReadAsStringAsync();
        }

        // Azurite's blob service, in memory, on a free loopback port; the connection string of its well-known account.
        sealed class Azurite : IDisposable
        {
            readonly Process node;
            public readonly string Connection;

            public Azurite()
            {
                // The Azurite package is expected three folders above the test output, under
                // tests/azurite.
                var main = Path.Combine(AppContext.BaseDirectory, "../../../azurite/node_modules/azurite/dist/src/blob/main.js");
                // Port 0 lets Azurite pick a free port; memory persistence leaves nothing on disk.
                node = Process.Start(new ProcessStartInfo("node", [main, "--blobHost", "127.0.0.1", "--blobPort", "0", "--inMemoryPersistence",
                    "--skipApiVersionCheck", "--loose", "--silent", "--disableTelemetry"]) { RedirectStandardOutput = true, WorkingDirectory = DataServer.Temp() });
                // Reached directly: loopback is not sent through the data server replacement's proxy setting.
                if (HttpClient.DefaultProxy is System.Net.WebProxy proxy) proxy.BypassProxyOnLocal = true;
                string line;
                // Output is read until Azurite reports its address; a null line means the process
                // ended first.
                while ((line = node.StandardOutput.ReadLine()) != null && !line.Contains("listens on ")) { }
                // The reported address plus the account path completes the blob endpoint.
                Connection = "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndpoint="
                    + (line ?? throw new InvalidOperationException("Azurite did not start: run npm ci in tests/azurite")).Split("listens on ")[1].Trim() + "/devstoreaccount1;";
            }

            /// <summary>
            /// Kill(true) ends the whole process tree, and WaitForExit waits until it is gone.
            /// </summary>
            public void Dispose() { node.Kill(true); node.WaitForExit(); node.Dispose(); }
        }
    }
}
