/*
 * Shows one image button's picture in an SfImageEditor under a spinner overlay and writes saved
 * edits back to local storage. For thumbnail buttons the full image is loaded first through
 * BrilelinImagesCalls; other buttons open straight away, and ImageFilled runs the same opening
 * step from outside the page. On save, the editor's own save is cancelled. The edited image is
 * stored full size and as a 200 by 200 PNG thumbnail, the thumbnail is sent on with the blob ID,
 * and the page closes.
 */
using System;
using System.Threading.Tasks;
using ValroNia.Modules.ScreenGenFunctions;
using Xamarin.Forms;
using Syncfusion.SfImageEditor.XForms;
using SkiaSharp;
using System.IO;
using XamStorage;

namespace ValroNia.Modules.BRILELINControls
{    
    public class BrilelinImageButtonEditor : ContentPage
    {
        private BrilelinImageButton p_control_holder;
        private SfImageEditor editor = new SfImageEditor();
        private BrilelinSpinner p_spinnerForSave = new BrilelinSpinner();
        private BrilelinGrid p_grid = new BrilelinGrid();
        private BrilelinGrid p_editStack = new BrilelinGrid();

        public BrilelinImageButtonEditor(object p_obj)
        {
            p_control_holder = (BrilelinImageButton)p_obj;
            InitializeComponent();
        }
        /// <summary>
        /// An async void method called from the constructor, so construction returns while a
        /// thumbnail load may still be running; the spinner stays on until OpenEditor turns it off.
        /// </summary>
        private async void InitializeComponent()
        {
            Title = p_control_holder.BrilelinTitleText;

            this.Content = p_grid;
            p_spinnerForSave.BrilelinGridLink = p_editStack;

            p_editStack.VerticalOptions = LayoutOptions.FillAndExpand;
            p_editStack.HorizontalOptions = LayoutOptions.FillAndExpand;

            p_editStack.Children.Add(editor);

            p_grid.Children.Add(p_editStack);
            p_grid.Children.Add(p_spinnerForSave);

            BrilelinScreenGenStruct.BrilelinSpinMode("ON", "Loading Editor ...", "Editor Image", p_spinnerForSave);
            if (p_control_holder.BrilelinThumbnail == true)
            {
 
                await BrilelinImagesCalls.BrilelinAzuretoImageButtonThumbtoFullLoad(this, p_control_holder);
            }
            else
            {
                OpenEditor();
            }
        }
        private void OpenEditor()
        {
            editor.Source = ImageSource.FromFile(p_control_holder.GetFilePathString);
            editor.EnableZooming = true;
            editor.ImageSaving += SavingImageEvent;
            // Read-only mode, set by the button's tap handler, hides the editing toolbar.
            if (p_control_holder.BrilelinEditorReadOnly)
            {
                editor.ToolbarSettings.IsVisible = false;
            }
            else
            {
                editor.ToolbarSettings.IsVisible = true;
            }
            BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "Loading Editor ...", "Editor Image", p_spinnerForSave);
        }

        public void ImageFilled()
        {
            this.OpenEditor();
        }

        /** SAVE FUNCTIONS **/
        async Task OverWriteImage(Stream p_stream)
        {

            string p_imageName = p_control_holder.BrilelinImgFileName;
            byte[] pOrginal = ToByteArray(p_stream);
            // The thumbnail is drawn into a fixed 200 by 200 rectangle, so a 400 by 300 image is
            // scaled to 200 by 200 without keeping its shape.
            var info = new SKImageInfo(200, 200);
            SKData data;

            using var surface = SKSurface.Create(info);

            using var paint = new SKPaint

            {
                IsAntialias = true,
                FilterQuality = SKFilterQuality.High
            };

            using SKBitmap bitmap = SKBitmap.Decode(pOrginal);
            surface.Canvas.DrawBitmap(bitmap, info.Rect, paint);
            surface.Canvas.Flush();

            using SKImage snapshot = surface.Snapshot();
            data = snapshot.Encode(SKEncodedImageFormat.Png, 100);


            byte[] p_thumbBvar = data.ToArray();
            data.Dispose();

            IFolder folder = FileSystem.Current.LocalStorage;

            // Both writes use the button's file name and replace any existing file: the thumbnail
            // goes to the thumbnail folder, the full edited bytes to the full-size folder.
            using (Stream stream = await (await folder.CreateFileAsync(BrilelinGlobals.g_imageplace_dir + p_imageName, CreationCollisionOption.ReplaceExisting)).OpenAsync(XamStorage.FileAccess.ReadAndWrite))
            {
                stream.Write(p_thumbBvar, 0, p_thumbBvar.Length);
            }
            using (Stream stream = await (await folder.CreateFileAsync(BrilelinGlobals.g_imageplace_full_dir + p_imageName, CreationCollisionOption.ReplaceExisting)).OpenAsync(XamStorage.FileAccess.ReadAndWrite))
            {
                stream.Write(pOrginal, 0, pOrginal.Length);
            }
            // Filled redraws the button from the new file and clears the delete flag; clearing the
            // save flag afterwards leaves the border as Filled set it.
            p_control_holder.BrilelinImageStateMode = BrilelinImageState.Filled;
            p_control_holder.BrilelinNeedtoSave = false;


            await BrilelinImagesCalls.BrilelinQuickSaveThumbUpdate(p_thumbBvar, p_control_holder.BrilelinBlobID);

        }

        /** SAVE FUNCTIONS **/
        byte[] ToByteArray(Stream stream)
        {
            // flush the stream back to 0 or we getconstant byte[] arrays that are zero
            stream.Position = 0;
            // Read may return fewer bytes than asked, so the loop keeps reading from the current
            // offset until the whole length is filled.
            var bytes = new byte[stream.Length];
            int totalread = 0;
            while (totalread < stream.Length)
            {
                totalread += stream.Read(bytes, totalread, Convert.ToInt32(stream.Length) - totalread);
            }
            return bytes;
        }


        async void SavingImageEvent(object sender, ImageSavingEventArgs args)
        {
            // Cancelling the editor's own save leaves OverWriteImage as the only writer; the page
            // is popped only after both files and the thumbnail update are done.
            args.Cancel = true;
            BrilelinScreenGenStruct.BrilelinSpinMode("ON", "Saving Editied Image ...", "Editor Image", p_spinnerForSave);
            await OverWriteImage(args.Stream);
            BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "Saving Editied Image ...", "Editor Image", p_spinnerForSave);
            await Navigation.PopAsync();
        }


    }
}
