/*
 * Hosts an SfImageEditor page for a BrilelinImage, editing the file at that control's path and
 * writing the result back over the same file. A control marked as a thumbnail is first passed to
 * BrilelinAzuretoImageButtonThumbtoFullLoad; otherwise the editor opens at once. Saving is
 * intercepted: the edited stream replaces the file, the control is refreshed and flagged for
 * saving, and the saved event pops the page.
 */
using ValroNia.Modules.ScreenGenFunctions;
using Syncfusion.SfImageEditor.XForms;
using System;
using Xamarin.Forms;
using static ValroNia.Modules.ScreenGenFunctions.BrilelinImagesCalls;


namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinImageEditor : BrilelinContentPage
    {
        SfImageEditor editor = new SfImageEditor();

        private string _oldpath;
        BrilelinImage p_control_holder;

        /// <summary>
        /// The path is captured before any loading so that every later write targets the same file.
        /// </summary>
        public BrilelinImageEditor(Object p_obj)
        {

            p_control_holder = (BrilelinImage)p_obj;

            _oldpath = p_control_holder.GetFilePathString;

            InitializeComponent();



        }

        private async void InitializeComponent()
        {
            Title = p_control_holder.BrilelinTitleText;

            if (p_control_holder.BrilelinThumbnail == true)
            {
                await BrilelinAzuretoImageButtonThumbtoFullLoad(this, p_control_holder);

            }
            else
            {
                OpenEditor();
            }

        }


        private void OpenEditor()
        {

            editor.Source = ImageSource.FromFile(_oldpath);


            editor.EnableZooming = true;
            editor.ImageSaved += SaveImage;
            editor.ImageSaving += SavingImageEvent;


            Content = editor;

        }

        /// <summary>
        /// Public way to show the editor from outside the page.
        /// </summary>
        public void ImageFilled()
        {
            OpenEditor();
        }





        private async System.Threading.Tasks.Task OverWriteImage(System.IO.Stream p_stream)
        {


            // ReplaceExisting replaces any file already at the path before the new bytes are
            // written.
            XamStorage.IFile p_file = await XamStorage.FileSystem.Current.LocalStorage.CreateFileAsync(_oldpath, XamStorage.CreationCollisionOption.ReplaceExisting);

            byte[] bytes = ToByteArray(p_stream);



            using (System.IO.Stream emptySream = await p_file.OpenAsync(XamStorage.FileAccess.ReadAndWrite))
            {


                emptySream.Write(bytes, 0, bytes.Length);
            }

            p_control_holder.BrilelinNeedtoSave = true;
            p_control_holder.BrilelinUpdateImage(_oldpath);



        }

        /// <summary>
        /// Needs a stream that supports Length and Position: it rewinds to 0 and keeps reading
        /// until Length bytes are copied.
        /// </summary>
        private byte[] ToByteArray(System.IO.Stream stream)
        {
            stream.Position = 0;
            byte[] buffer = new byte[stream.Length];
            for (int totalBytesCopied = 0; totalBytesCopied < stream.Length;)
                totalBytesCopied += stream.Read(buffer, totalBytesCopied, Convert.ToInt32(stream.Length) - totalBytesCopied);

            return buffer;



        }



        /// <summary>
        /// Cancel is set before the await because the handler hands control back to the editor at
        /// its first await; the editor's own save is replaced by OverWriteImage.
        /// </summary>
        private async void SavingImageEvent(object sender, ImageSavingEventArgs args)
        {
            args.Cancel = true;
            await OverWriteImage(args.Stream);





        }

        private void SaveImage(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }



    }
}
