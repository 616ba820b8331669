/*
 * Shows the landing and consent screen. The constructor starts FillScreenDB, which loads
 * LandingPageData for the application id and passes the result to FillScreen. If the result is
 * bad, FillScreen opens a popup whose OK pops the page. Otherwise it stores the consent and ending
 * texts in globals, lays out a logo, the landing text and a consent check box, and rebuilds the
 * shared county list. It also copies the app number and sign key when an application id is set.
 * Ticking consent opens HeadHouse.
 */
using System;
using Xamarin.Forms;

using ValroNia.Modules;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using System.Collections.Generic;
using System.Data;
using ValroNia.Modules.DaldeNexfunctons;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace ValroNia.Pages
{ 
    public class OverallLandingPage : BrilelinContentPage
    {
        BrilelinGrid MainGrid;
        BrilelinLabel txtMessage;
        BrilelinCheckBox chkConsent;
        BrilelinSpinner BrilelinSpinnerWindow;

        /// <summary>
        /// The popup exists from construction, so FillScreen can show errors before any Content is
        /// set.
        /// </summary>
        BrilelinPopup pMessageBox = new BrilelinPopup();
        public OverallLandingPage()
        {
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<iOS>(), true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
      
            CreatePage();
        }

        private void CreatePage()
        {
             // Not awaited: the page has no Content until the data call returns and FillScreen
             // builds the grid.
             FillScreenDB();
        }


        private async void ReturnMessageBox(object sender, EventArgs e)
        {
            await Navigation.PopAsync();

        }
        private async void FillScreenDB()
        {
            List<string> pValues = new List<string>();
            pValues.Add(BrilelinGlobals.g_appID);
            await BrilelinDFunctions.BrilelinGetDataProc(Enums.StoredProcedure.LandingPageData, pValues);
            // The result is read from the shared server-call global after the await.
            DaldeNexCall results = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;

            FillScreen(results);
        }
        private void FillScreen(DaldeNexCall p_return)
        {
            string tmpLandingText = "";

            // Table 0 must exist and have at least one row; otherwise the user is told to pick the
            // state again.
            if (!p_return.IsthereData || p_return.dataSet.Tables[0].Rows.Count == 0)
            {
                pMessageBox.BrilelinPopUpTitle = "Issue with State Picked";
                pMessageBox.BrilelinMessageText = "Please repick the State you are in";
                pMessageBox.BrilelinMessage_Label.HorizontalTextAlignment = TextAlignment.Center;
                pMessageBox.BrilelinMessage_Label.VerticalTextAlignment = TextAlignment.Center;
                pMessageBox.BrilelinButtonCount = 1;
                pMessageBox.BrilelinButton1Text = "OK";
                pMessageBox.BrilelinBtnClickEvent += this.ReturnMessageBox;
                pMessageBox.BrilelinPopOpen();
                return;
            }
            // Table 2 is checked only when the result has more than two tables; when it is present
            // it must have a row.
            if (p_return.dataSet.Tables.Count > 2)
            {
                if (!p_return.IsthereData || p_return.dataSet.Tables[2].Rows.Count == 0)
                {
                    pMessageBox.BrilelinPopUpTitle = "Issue with State Picked";
                    pMessageBox.BrilelinMessageText = "Application on this Phone doesn't match State Picked - Please repick the State you are in";
                    pMessageBox.BrilelinMessage_Label.HorizontalTextAlignment = TextAlignment.Center;
                    pMessageBox.BrilelinMessage_Label.VerticalTextAlignment = TextAlignment.Center;
                    pMessageBox.BrilelinButtonCount = 1;
                    pMessageBox.BrilelinButton1Text = "OK";
                    pMessageBox.BrilelinBtnClickEvent += this.ReturnMessageBox;
                    pMessageBox.BrilelinPopOpen();
                    return;
                }
            }

            // Only the first row of table 0 is used. Its consent and ending texts go into globals
            // for later screens, and its landing text is shown here as HTML.
            DataRow row = p_return.dataSet.Tables[0].Rows[0];
            BrilelinGlobals.g_ConsentText = row["appconsentText"].ToString();
            BrilelinGlobals.g_EndingText = row["appendingText"].ToString();
            tmpLandingText = row["applandingText"].ToString();
            MainGrid = new BrilelinGrid();
            MainGrid.Margin = BrilelinScreenGenStruct.AdjustThickness(10, 30, 10, 30);
            // Star widths 5/90/5 give the middle column 90% of the width; the rows 10/80/10 split
            // the height the same way.
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            Image img = new Image
            {
                Source = "valronialogo2k.png"

            };
            txtMessage = new BrilelinLabel();
            txtMessage.BackgroundColor = Color.FromHex("#eeeeee");
            txtMessage.TextType = TextType.Html;
            txtMessage.Text = tmpLandingText;


            chkConsent = new BrilelinCheckBox();
            chkConsent.BrilelinTitle = "I agree to the terms and conditions stated above";

            BrilelinScrollView BrilelinScroll = new BrilelinScrollView();
            BrilelinScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Always;
            BrilelinScroll.Content = txtMessage;

            // Grid.Children.Add(view, left, right, top, bottom): every view sits in column 1, and
            // the logo, text and check box take rows 0, 1 and 2.
            MainGrid.Children.Add(img, 1, 2, 0, 1);      //** [0]
            MainGrid.Children.Add(BrilelinScroll, 1, 2, 1, 2);      //** [1]
            MainGrid.Children.Add(chkConsent, 1, 2, 2, 3);      //** [2]

            Content = MainGrid;

            BrilelinFieldOptions tmpInfo = new BrilelinFieldOptions();
            tmpInfo.display = "";
            tmpInfo.id = "";
            // The list is cleared and then given a blank first entry, so the county picker offers
            // an empty choice before the table 1 rows. Each table 1 row supplies id (col 0),
            // display (col 1) and two options (cols 2 and 3).
            BrilelinGlobals.g_countyList.Clear();
            BrilelinGlobals.g_countyList.Add(tmpInfo);
            foreach (DataRow row1 in p_return.dataSet.Tables[1].Rows)
            {
                BrilelinFieldOptions optTemp = new BrilelinFieldOptions();
                optTemp.display = row1[1].ToString();
                optTemp.id = row1[0].ToString();
                optTemp.option1 = row1[2].ToString();
                optTemp.option2 = row1[3].ToString();
                BrilelinGlobals.g_countyList.Add(optTemp);
            }

            chkConsent.BrilelinChkChange += CheckWasMade;

            // For an existing application, row 0 of table 2 supplies the app number (col 0) and
            // the sign key (col 1); SignSubmit treats an empty sign key as having no stored
            // signature record yet.
            if (BrilelinGlobals.g_appID != "")
            {
                BrilelinGlobals.g_appNumber = p_return.dataSet.Tables[2].Rows[0].ItemArray[0].ToString();
                BrilelinGlobals.g_signKey = p_return.dataSet.Tables[2].Rows[0].ItemArray[1].ToString();
            }
        }

        // WE HAVE A CONSENT EVENT
        private async void CheckWasMade(object sender, EventArgs e)
        {
            // Navigation happens only when the value is exactly "true"; unticking does nothing.
            // HeadHouse receives this page as its parent.
            if (chkConsent.BrilelinCheckValue == "true")
            {
                await Navigation.PushAsync(new HeadHouse(this));
            }


        }
    }
}
