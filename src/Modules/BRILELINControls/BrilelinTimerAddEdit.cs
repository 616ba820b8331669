/*
 * Collects a timer's hours, minutes, seconds and label on one page and hands them to the
 * BrilelinTimer given at construction. The constructor stores that timer and builds the layout
 * through SetupPage. SetupPage nests a white form grid in the centre of a translucent outer grid,
 * puts that inside a scroll view, and wires the save button to SaveEntry. SaveEntry reads the
 * three number entries and the label picker, builds a BrilelinTimerObject, passes it to the stored
 * timer and then pops this page off the navigation stack.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using static Xamarin.Essentials.Permissions;
using XamStorage;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.SfImageEditor.XForms;
using ValroNia.Modules.DaldeNexfunctons;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinTimerAddEdit : BrilelinContentPage
    {
        /// <summary>
        /// Receives the finished timer in SaveEntry. It is set only in the constructor and must not
        /// be null when SAVE is pressed.
        /// </summary>
        public BrilelinTimer _BrilelinTimer;
        public BrilelinScrollView OverScroll = new BrilelinScrollView();

        /// <summary>
        /// OverAllGrid, MainGrid and MainSaveButton are replaced with fresh instances in SetupPage,
        /// so these initial objects are never shown. OverScroll keeps its initial instance.
        /// </summary>
        public BrilelinGrid OverAllGrid = new BrilelinGrid();

        public BrilelinGrid MainGrid = new BrilelinGrid();
        public BrilelinButton MainSaveButton = new BrilelinButton();

        public BrilelinPicker _txtTitle = new BrilelinPicker();
        public BrilelinEntry _txtHour = new BrilelinEntry();
        public BrilelinEntry _txtMin = new BrilelinEntry();
        public BrilelinEntry _txtSec = new BrilelinEntry();

        public BrilelinLabel boxTitle = new BrilelinLabel();

        public BrilelinTimerAddEdit(BrilelinTimer pTimer)
        {
            // Keeps the page inside the iOS safe-area insets so the title row is not drawn under
            // the status bar or notch. This platform-specific setting has no effect on other
            // platforms.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            this._BrilelinTimer = pTimer;
        
            this.SetupPage();
            
        }

        public void SetupPage()
        {
            this.Title = "Timer Entry";


            OverAllGrid = new BrilelinGrid();
            // Star widths of 10/80/10 put the form in the middle 80% of the width: on a page 400
            // units wide the columns are 40, 320 and 40. The 25/50/25 rows below likewise give it
            // the middle half of the height.
            OverAllGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            OverAllGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            OverAllGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            OverAllGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            OverAllGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
            OverAllGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });

            // Eight hex digits are read as alpha followed by RGB, so C0 makes this gray backdrop
            // about 75% opaque around the white form.
            OverAllGrid.BackgroundColor = Color.FromHex("#C0808080"); // gray-white

            // Each option uses the same text for display and id, so the picker value read in
            // SaveEntry is the label itself. "Other" is also the option preselected below and the
            // fallback used when nothing is picked.
            List<BrilelinFieldOptions> SourceNameList = new List<BrilelinFieldOptions>
            {
                new BrilelinFieldOptions
                {
                    display="Other",
                    id="Other"
                },
                new BrilelinFieldOptions
                {
                    display="Fridge",
                    id="Fridge"
                },
                new BrilelinFieldOptions
                {
                    display="Watts ups Meter",
                    id="Watts ups Meter"
                },
                new BrilelinFieldOptions
                {
                    display="Shower Head",
                    id="Shower Head"
                },
                new BrilelinFieldOptions
                {
                    display="Faucet",
                    id="Faucet"
                },
                new BrilelinFieldOptions
                {
                    display="Spillage",
                    id="Spillage"
                },


            };

            boxTitle.Text = "Timer Entry";
            boxTitle.TextColor = Color.White;
            boxTitle.VerticalTextAlignment = TextAlignment.Center;
            boxTitle.HorizontalTextAlignment = TextAlignment.Center;
            boxTitle.FontSize = 20;
            boxTitle.BackgroundColor = Color.CornflowerBlue;

            // The three duration fields start empty, and SaveEntry turns an empty field into 0, so
            // a blank field means zero of that unit.
            _txtHour.BrilelinMask = BrilelinMaskValues.Number;
            _txtHour.BrilelinLabelText = "Hour";
            _txtHour.BrilelinSETDataValue = "";

            _txtMin.BrilelinMask = BrilelinMaskValues.Number;
            _txtMin.BrilelinLabelText = "Min";
            _txtMin.BrilelinSETDataValue = "";

            _txtSec.BrilelinMask = BrilelinMaskValues.Number;
            _txtSec.BrilelinLabelText = "Sec";
            _txtSec.BrilelinSETDataValue = "";

            _txtTitle.BrilelinLabelText = "Timer Label";
            _txtTitle.DaldeNexList = SourceNameList;
            _txtTitle.BrilelinSETDataValue = "Other";

            

            this.MainSaveButton = new BrilelinButton();
            this.MainSaveButton.CornerRadius = 2;
            this.MainSaveButton.BrilelinFontSize = 30;
            this.MainSaveButton.BrilelinIconFontSize = 44;
            this.MainSaveButton.BrilelinLabelText = "SAVE";
            this.MainSaveButton.BrilelinIconTextLayout = BrilelinIconTextLayoutOptions.Horizontal;
            this.MainSaveButton.BrilelinButtonStateMode = BrilelinButtonState.Text;
            this.MainSaveButton.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsome;
            this.MainSaveButton.BrilelinBtnClick += this.SaveEntry;

            this.MainGrid = new BrilelinGrid();
            this.MainGrid.BackgroundColor = Color.White;
            this.MainGrid.RowSpacing = 0;


            // Three equal 33-star columns hold hour, minute and second side by side. The title
            // label, picker and save button each span all three.
            this.MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
            this.MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
            this.MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });

            this.MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            this.MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });
            this.MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });
            this.MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            // Grid.Children.Add takes left, right, top and bottom with the right and bottom edges
            // exclusive, so (0, 3, 0, 1) spans columns 0 to 2 of row 0.
            this.MainGrid.Children.Add(this.boxTitle, 0, 3, 0, 1);
            this.MainGrid.Children.Add(this._txtTitle, 0, 3, 1, 2);
            this.MainGrid.Children.Add(this._txtHour, 0, 1, 2, 3);
            this.MainGrid.Children.Add(this._txtMin, 1, 2, 2, 3);
            this.MainGrid.Children.Add(this._txtSec, 2, 3, 2, 3);
            this.MainGrid.Children.Add(this._txtHour, 0, 1, 2, 3);
            this.MainGrid.Children.Add(this.MainSaveButton, 0, 3, 3, 4);


            // (1, 2, 1, 2) places the form in the centre cell, which is the 80% column and the 50%
            // row of the outer grid.
            this.OverAllGrid.Children.Add(this.MainGrid,1,2,1,2);

            this.OverScroll.Content = this.OverAllGrid;

            this.Content = this.OverScroll;
        }
        /// <summary>
        /// Runs on the save button's click. Values are stored as typed with no carry between units,
        /// so 90 in Min gives Minutes = 90 and Hours = 0 rather than 1 hour 30. int.Parse throws on
        /// text that is not a whole number or that lies outside the int range.
        /// </summary>
        private async void SaveEntry(object sender, System.EventArgs e)
        {
            
            BrilelinTimer.BrilelinTimerObject pTimer = new BrilelinTimer.BrilelinTimerObject();

            if (_txtHour.BrilelinEntryValue != "")
                pTimer.Hours = int.Parse(_txtHour.BrilelinEntryValue);
            else
                pTimer.Hours = 0;
            if (_txtSec.BrilelinEntryValue != "")
                pTimer.Seconds = int.Parse(_txtSec.BrilelinEntryValue);
            else
                pTimer.Seconds = 0;
            if (_txtMin.BrilelinEntryValue != "")
                pTimer.Minutes = int.Parse(_txtMin.BrilelinEntryValue);
            else
                pTimer.Minutes = 0;
            // An empty picker value falls back to "Other", the same label the picker starts on.
            if (_txtTitle.BrilelinPickerValue == "")
                pTimer.Title = "Other";
            else
                pTimer.Title = _txtTitle.BrilelinPickerValue;

            // The timer is handed over before the page closes, and PopAsync then returns to
            // whichever page pushed this one.
            this._BrilelinTimer.BrilelinNewTimer(pTimer);
       
            await Navigation.PopAsync();


        }
    }
}
