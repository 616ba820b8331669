/*
 * Final confirmation page showing a logo above scrollable HTML text. The text is g_EndingText with
 * the application number substituted. The constructor builds the layout and then FillScreen. If
 * Documents captured an applicant email, FillScreen also calls the Email stored procedure with the
 * application number, that address and dbNum.
 */
using System;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.DaldeNexfunctons;
using Xamarin.Forms;

namespace ValroNia.Pages
{
    public class Ending: BrilelinContentPage
    {
      

    

        // .. all controls on the page
        BrilelinGrid MainGrid;
        BrilelinLabel txtMessage;
        BrilelinCheckBox chkConsent;
        BrilelinSpinner BrilelinSpinnerWindow;

        BrilelinPopup pMessageBox = new BrilelinPopup();

        public Ending()
        {
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);


            NavigationPage.SetHasNavigationBar(this, false); // this sets this page to not show the nav bar on the TOP


            CreatePage();

        }

        void CreatePage()
        {

            MainGrid = new BrilelinGrid();

            // Margins go through AdjustThickness, the same helper family the pages use for scaled
            // font sizes.
            MainGrid.Margin =  BrilelinScreenGenStruct.AdjustThickness(10,30,10,30);

            // Star widths of 5/90/5 centre the content in 90 percent of the width; rows of
            // 10/80/10 give the logo the top tenth and the scroll view the middle.
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            Image logo = new Image()
            {
                Source = "valronialogo2k.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

            };

            txtMessage = new BrilelinLabel();

            txtMessage.BackgroundColor = Color.White;

            // HTML rendering lets markup in g_EndingText display formatted.
            txtMessage.TextType = TextType.Html;


            BrilelinScrollView scrollview = new BrilelinScrollView()
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                Content = txtMessage
            };

            

            MainGrid.Children.Add(logo, 1, 2, 0, 1);
            MainGrid.Children.Add(scrollview, 1, 2, 1, 2);

            Content = MainGrid;

            FillScreen();
        }

        async void FillScreen()
        {
            // Every "DALDENEX" in the template is replaced by the application number, so "Your
            // number is DALDENEX" with g_appNumber "123" becomes "Your number is 123".
            String eHTMLString = BrilelinGlobals.g_EndingText.Replace("DALDENEX", BrilelinGlobals.g_appNumber);

            txtMessage.Text = eHTMLString;

          
            // Email goes out only when Documents found an address, with arguments in the order
            // application number, email, dbNum.
            if(BrilelinGlobals.g_AppEmail != "")
            {
                //Send email to Applicant
                System.Collections.Generic.List<string> p_args = new System.Collections.Generic.List<string>();
                p_args.Add(BrilelinGlobals.g_appNumber);
                p_args.Add(BrilelinGlobals.g_AppEmail);
                p_args.Add(BrilelinGlobals.dbNum);


                // FillScreen is not awaited by CreatePage, so the page shows its text before this
                // call completes.
                await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.Email, p_args);
            }
        }
    }
}
