/*
 * A full-screen page that shows a placeholder icon and at once starts either the photo picker or
 * the camera. Every photo taken or picked is appended to the list the caller passed in, as a
 * BrilelinPhotoRoll with a new GUID key and a "<key>.png" file name. When capture ends, a
 * one-element list holding "NO CAMERA", "NO PHOTO" or "PHOTO" goes to the caller's
 * BrilelinReturnActionNeeded. The page is then popped through the caller's Navigation.
 */
using Syncfusion.SfPopupLayout.XForms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinImageGallaryCameraPage : BrilelinContentPage
    {
        private List<BrilelinPhotoRoll> p_returnRoll;
        private BrilelinContentPage p_callControl;
        private bool BrilelinTakeOneShotAtAtime;
        private bool BrilelinFullSizeOnly;
        private bool BrilelinPhotoPicker;
        private BrilelinGrid _backgroundgrid = new BrilelinGrid();

        /// <summary>
        /// p_roll is shared with the caller and written to directly. OnePictureAtTime stops the
        /// camera after one shot, and Picker selects the gallery picker instead of the camera.
        /// FullOnly is only stored.
        /// </summary>
        public BrilelinImageGallaryCameraPage(BrilelinContentPage p_page, List<BrilelinPhotoRoll> p_roll, bool OnePictureAtTime = false, bool FullOnly = false, bool Picker=false)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            p_callControl = p_page;
            BrilelinTakeOneShotAtAtime = OnePictureAtTime;
            BrilelinFullSizeOnly = FullOnly;
            BrilelinPhotoPicker = Picker;
            p_returnRoll = p_roll;
            InitializeComponent();
            SetupPage();
        }
        private void InitializeComponent()
        {
         
        }

        void SetupPage()
        {
            BrilelinIconLabel MyIconLabel = new BrilelinIconLabel();
            MyIconLabel.BrilelinFontFamily = BrilelinFontFamilyOptions.DALDENEX;
            MyIconLabel.BrilelinWidthRequest = 200;
            MyIconLabel.BrilelinHeightRequest = 300;
            MyIconLabel.BrilelinIconFontSize = 128;
            MyIconLabel.BrilelinIconString = "N";
            MyIconLabel.BrilelinIconColor = Color.White;
            MyIconLabel.BrilelinBackGroundColor = Color.CornflowerBlue;

            _backgroundgrid.VerticalOptions = LayoutOptions.FillAndExpand;
            _backgroundgrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            _backgroundgrid.BackgroundColor = Color.Black;
            _backgroundgrid.Children.Add(MyIconLabel, 0, 1, 0, 1);
            Content = _backgroundgrid;
            // RunCamera is async void and is not awaited, so the constructor returns while capture
            // is still running.
            RunCamera();
        }

        private async void RunCamera()
        {
            string p_photoflag;
            if (BrilelinPhotoPicker)
            {
                p_photoflag = await PickerCall();
            }
            else
            {
                p_photoflag = await CameraCall();
            }

            // The result is wrapped in a list because that is the shape BrilelinReturnActionNeeded
            // takes.
            List<string> ck_tempstringforreturncast = new List<string>();
            ck_tempstringforreturncast.Add(p_photoflag);
            p_callControl.BrilelinReturnActionNeeded(ck_tempstringforreturncast);
            await p_callControl.Navigation.PopAsync();
        }

        /// <summary>
        /// Picks one photo at medium size. A cancelled pick returns null and adds nothing. The
        /// count test covers the whole shared list, so if it already held two entries a cancelled
        /// pick still returns "PHOTO".
        /// </summary>
        private async Task<string> PickerCall()
        {
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return "NO CAMERA";
            }
            BrilelinPhotoRoll p_tempPicture = new BrilelinPhotoRoll();
            p_tempPicture.azurekey = Guid.NewGuid().ToString();
            p_tempPicture.filename = p_tempPicture.azurekey + ".png";
            PickMediaOptions p_pickoptions = new PickMediaOptions();
            p_pickoptions.PhotoSize = PhotoSize.Medium;

            Plugin.Media.Abstractions.MediaFile picture = await CrossMedia.Current.PickPhotoAsync(p_pickoptions);

            if (picture != null)
            {
                p_tempPicture.picture = picture;
                p_returnRoll.Add(p_tempPicture);
            }
            if (p_returnRoll.Count == 0)
            {
                return "NO PHOTO";
            }
            return "PHOTO";
        }

        /// <summary>
        /// Keeps opening the camera until the user cancels (TakePhotoAsync returns null) or, in
        /// one-shot mode, until the first photo is taken. For example, three shots followed by a
        /// cancel add three entries and return "PHOTO", while an immediate cancel on an empty list
        /// returns "NO PHOTO".
        /// </summary>
        private async Task<string> CameraCall()
        {
            bool p_stayInLoop = true;
                
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                return "NO CAMERA";
            }
            while (p_stayInLoop)
            {
                BrilelinPhotoRoll p_tempPicture = new BrilelinPhotoRoll();
                p_tempPicture.azurekey = Guid.NewGuid().ToString();
                p_tempPicture.filename = p_tempPicture.azurekey + ".png";
               
                // Each shot is saved under the "ValroNia" directory with the generated file name,
                // at quality 75, with its larger side capped at 2000 pixels, using the rear camera
                // by default.
                var picture = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "ValroNia",
                    Name = p_tempPicture.filename,
                    CompressionQuality = 75,
                    CustomPhotoSize = 50,
                    PhotoSize = PhotoSize.MaxWidthHeight,
                    MaxWidthHeight = 2000,
                    DefaultCamera = CameraDevice.Rear
                });

                if (picture == null)
                {
                    p_stayInLoop = false;
                }
                else
                {
                    p_tempPicture.picture = picture;
                    p_returnRoll.Add(p_tempPicture);
                    if (BrilelinTakeOneShotAtAtime)
                    {
                        p_stayInLoop = false;
                    }
                }
            }
            if (p_returnRoll.Count == 0)
            {
                return "NO PHOTO";
            }
            return "PHOTO";
        }
    }
}
