/*
 * Help page with its own title bar that plays a video from a remote address, starting on its own.
 * It lays out a single-column grid with the title bar in the top tenth and the player in the
 * middle eighty percent. Its back button pops the navigation stack of the page that opened it, or
 * of itself when none was passed.
 */
using System;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using BrilelinVideo;
using Xamarin;
using Xamarin.Forms;

namespace ValroNia.Pages
{
    public class HelpForm : BrilelinContentPage
    {
        BrilelinContentPage ParentPageObj;

        bool FirstLoad = true;

        BrilelinTitleBar MainGridBrilelinTitleBar = new BrilelinTitleBar();

        public HelpForm(BrilelinContentPage p_page = null)
        {
            ParentPageObj = p_page;

            // ... set iOS safe area

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

            NavigationPage.SetHasNavigationBar(this, false); // this sets this page to not show the nav bar on the TOP


            // Rows of 10/80/10 star heights: title bar in row 0, video in row 1, row 2 left empty.
            BrilelinGrid MainGrid = new BrilelinGrid();

            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });


            MainGrid.HorizontalOptions = LayoutOptions.FillAndExpand;

            MainGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            MainGrid.Margin = new Thickness(0, 0, 0, 0);

            MainGrid.BackgroundColor = Color.FromHex("ededed");

            MainGrid.RowSpacing = 0;

            MainGridBrilelinTitleBar.CenterTitle = true;

            MainGridBrilelinTitleBar.BrilelinNoBackBtn = false;

            MainGridBrilelinTitleBar.BrilelinHamburgerInsteadOfBackButton = false;

            MainGridBrilelinTitleBar.BrilelinTitle.Text = "Help Video";

            MainGridBrilelinTitleBar.BrilelinTitleBarGen();
            MainGridBrilelinTitleBar.BrilelinBackBtn.BrilelinBtnClick += new EventHandler(BackBtnPressed);

            VideoPlayer UIVideo = new VideoPlayer();

            UIVideo.AutoPlay = true;

            // Only Android scales the player up to twice its size; iOS and UWP keep the default.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    UIVideo.Scale = 2;
                    break;
                case Device.iOS:
                    break;
                case Device.UWP:
                    break;
            }

            UIVideo.Source = VideoSource.FromUri("https://player.vimeo.com/external/423199920.hd.mp4?s=VIMEO_LINK_SIGNATURE&profile_id=174");

            MainGrid.Children.Add(MainGridBrilelinTitleBar, 0, 1, 0, 1);
            MainGrid.Children.Add(UIVideo, 0, 1, 1, 2);
           

            Content = MainGrid;
        }

        async void BackBtnPressed(object sender, EventArgs e)
        {
            // Uses the opening page's Navigation when one was passed (Documents and HeadHouse pass
            // themselves), otherwise this page's own.
            await (ParentPageObj ?? this).Navigation.PopAsync();
        }
    }
}
