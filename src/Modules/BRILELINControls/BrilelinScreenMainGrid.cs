/*
 * Builds a screen frame: a single-cell grid holds a loading spinner under a content grid, which is
 * split into a title bar, a body and a Back/Next bar. Screens fill BrilelinMainDiv, which scrolls
 * unless BrilelinNoScrollMainDiv moves it straight into the body cell. SpinMode swaps between the
 * spinner and the content. The load and save completion methods hand control to a subscriber, or
 * switch the spinner off themselves when there is none.
 */
using System;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;



namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinScreenMainGrid : BrilelinGrid
    {
        /// <summary>
        /// Holds the title bar, body and button bar, and is hidden while the spinner is on.
        /// </summary>
        BrilelinGrid _ContentGrid = new BrilelinGrid();
        public BrilelinTitleBar MainGridBrilelinTitleBar = new BrilelinTitleBar();
        public BrilelinSpinner BrilelinSpinnerWindow = new BrilelinSpinner();
        private bool _BrilelinNoPhoto = true;
        public BrilelinPopup BrilelinMessageBoxOnPage = new BrilelinPopup();
        private bool _BrilelinNoScrollMainDiv;
        private string _BrilelinTitle = "";
        private string _BrilelinName;
        public bool _BrilelinMultiPageDDNeeded = false;
        public BrilelinButton BrilelinBackBtn = new BrilelinButton();
        public BrilelinButton BrilelinNextBtn = new BrilelinButton();
        public BrilelinLabel BrilelinAppNumberTitle = new BrilelinLabel();
        public BrilelinPicker _BrilelinMultiDD = new BrilelinPicker();
        public BrilelinStackLayout BrilelinMainDiv;
        public BrilelinScrollView BrilelinScroll;
        BrilelinStackLayout BrilelinBottomDiv;
        /// <summary>
        /// Single-cell grid whose one child is either BrilelinScroll or BrilelinMainDiv; the
        /// NoScroll setter relies on that child being at index 0.
        /// </summary>
        BrilelinGrid BrilelinBottomGrid;
        public BrilelinImageBoxGallary EntryPhotoButton = new BrilelinImageBoxGallary();
        private bool _BrilelinHamburgerInsteadOfBackButton = false;
        bool _Hamburger = false;
        public BrilelinStackLayout _BrilelinGridEntryDiv;
        private BrilelinTabView _BrilelinTabView;

        public event EventHandler BrilelinAfterLoadEvent;
        public event EventHandler BrilelinAfterSaveDone;


        public BrilelinScreenMainGrid()
        {
            // Set through the field rather than the property, because the setter works on
            // BrilelinBottomGrid, which stays null until InitializeComponent runs.
            _BrilelinNoScrollMainDiv = false;
            InitializeComponent();
        }

        /// <summary>
        /// The spinner and the content grid share cell 0,0, and the content grid is added second,
        /// so it covers the spinner until SpinMode hides it. Content rows weigh 10/80/10, so a
        /// 1000-pixel-high page gives 100 to the title bar, 800 to the body and 100 to the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            //Main Grid class - holds the spinner and the content grid
            //ColumnDefinitions 1 - there is only 1 column
            this.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            //RowDefinitions 1- there is only 1 row
            this.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(100, GridUnitType.Star)
            });

            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.Margin = new Thickness(0, 0, 0, 0);
            this.BackgroundColor = Color.FromHex("ededed");
            this.RowSpacing = 0;

            //main section of the Entry Grid page - divided into 3 sections
            _ContentGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            _ContentGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(10, GridUnitType.Star)
            });
            _ContentGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(80, GridUnitType.Star)
            });
            _ContentGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(10, GridUnitType.Star)
            });
            _ContentGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            _ContentGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            _ContentGrid.Margin = new Thickness(0, 0, 0, 0);
            _ContentGrid.BackgroundColor = Color.FromHex("ededed");
            _ContentGrid.RowSpacing = 0;

            //Adding Controls
            this.Children.Add(BrilelinSpinnerWindow); //spinner screen doesn't affect the ContentGrid (main screen)
            this.Children.Add(_ContentGrid);

            BrilelinBottomDiv = new BrilelinStackLayout();
            BrilelinBottomDiv.BackgroundColor = Color.White;
            BrilelinBottomDiv.HorizontalOptions = LayoutOptions.FillAndExpand;
            BrilelinBottomDiv.VerticalOptions = LayoutOptions.FillAndExpand;
            BrilelinBottomDiv.Margin = new Thickness(0, 0, 0, 0);

            BrilelinBottomGrid = new BrilelinGrid();
            BrilelinBottomGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(10, GridUnitType.Star)
            });
            BrilelinBottomGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(100, GridUnitType.Star)
            });
            BrilelinBottomGrid.Margin = new Thickness(0, 0, 0, 0);

            BrilelinMainDiv = new BrilelinStackLayout();
            BrilelinMainDiv.HorizontalOptions = LayoutOptions.FillAndExpand;
            BrilelinMainDiv.VerticalOptions = LayoutOptions.FillAndExpand;
            BrilelinMainDiv.Margin = new Thickness(0, 0, 0, 0);

            BrilelinScroll = new BrilelinScrollView();
            BrilelinScroll.HorizontalOptions = LayoutOptions.FillAndExpand;
            BrilelinScroll.VerticalOptions = LayoutOptions.FillAndExpand;

            BrilelinBackBtn.BrilelinLabelText = "Back";
            BrilelinBackBtn.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
            BrilelinBackBtn.BrilelinIconColor = Color.White;
            BrilelinBackBtn.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(50);
            BrilelinBackBtn.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            BrilelinBackBtn.BrilelinIconString = "chevron-circle-left-primary";
            BrilelinBackBtn.BrilelinIconDuoString = "chevron-circle-left-secondary";
            BrilelinBackBtn.BrilelinIconTextLayout = BrilelinIconTextLayoutOptions.Horizontal;
            BrilelinBackBtn.HasShadow = false;
            BrilelinBackBtn.BrilelinBorderColor = Color.Transparent;
            BrilelinBackBtn.Margin = new Thickness(3, 3, 3, 3);
            BrilelinBackBtn.BrilelinButtonStateMode = BrilelinButtonState.TextIcon;

            BrilelinNextBtn.BrilelinLabelText = "Next";
            BrilelinNextBtn.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
            BrilelinNextBtn.BrilelinIconColor = Color.White;
            BrilelinNextBtn.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(50);
            BrilelinNextBtn.BrilelinIconString = "chevron-circle-right-primary";
            BrilelinNextBtn.BrilelinIconDuoString = "chevron-circle-right-secondary";
            BrilelinNextBtn.BrilelinIconTextLayout = BrilelinIconTextLayoutOptions.Horizontal;
            BrilelinNextBtn.BrilelinIconBeforeText = false;
            BrilelinNextBtn.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            BrilelinNextBtn.HasShadow = false;
            BrilelinNextBtn.BrilelinBorderColor = Color.Transparent;
            BrilelinNextBtn.Margin = new Thickness(3, 3, 3, 3);
            BrilelinNextBtn.BrilelinButtonStateMode = BrilelinButtonState.TextIcon;

            BrilelinAppNumberTitle = new BrilelinLabel();
            BrilelinAppNumberTitle.TextColor = Color.White;
            BrilelinAppNumberTitle.HorizontalTextAlignment = TextAlignment.Center;
            BrilelinAppNumberTitle.VerticalTextAlignment = TextAlignment.Center;
            if (BrilelinGlobals.g_appNumber != "")
            {
                BrilelinAppNumberTitle.Text = "Application -" + BrilelinGlobals.g_appNumber;
            }
            else
            {
                BrilelinAppNumberTitle.Text = "";
            }

            BrilelinGrid BrilelinBottomBtnGrid = new BrilelinGrid();
            BrilelinBottomBtnGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(30, GridUnitType.Star)
            });
            BrilelinBottomBtnGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(40, GridUnitType.Star)
            });
            BrilelinBottomBtnGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(30, GridUnitType.Star)
            });

            BrilelinBottomBtnGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            BrilelinBottomBtnGrid.BackgroundColor = BrilelinNextBtn.BackgroundColor;
            BrilelinBottomBtnGrid.Margin = new Thickness(0, 0, 0, 0);
            BrilelinBottomBtnGrid.Children.Add(BrilelinBackBtn, 0, 1, 0, 1);
            BrilelinBottomBtnGrid.Children.Add(BrilelinAppNumberTitle, 1, 2, 0, 1);
            BrilelinBottomBtnGrid.Children.Add(BrilelinNextBtn, 2, 3, 0, 1);
            MainGridBrilelinTitleBar.CenterTitle = true;
            MainGridBrilelinTitleBar.BrilelinNoBackBtn = true;

            BrilelinScroll.Content = BrilelinMainDiv;
            BrilelinBottomGrid.Children.Add(BrilelinScroll, 0, 1, 0, 1);
            BrilelinBottomDiv.Children.Add(BrilelinBottomGrid);

            _ContentGrid.Children.Add(MainGridBrilelinTitleBar, 0, 1, 0, 1);
            _ContentGrid.Children.Add(BrilelinBottomDiv, 0, 1, 1, 2);
            _ContentGrid.Children.Add(BrilelinBottomBtnGrid, 0, 1, 2, 3);


        }



        public bool BrilelinNoScrollMainDiv
        {
            get { return _BrilelinNoScrollMainDiv; }
            set
            {
                _BrilelinNoScrollMainDiv = value;

                if (_BrilelinNoScrollMainDiv == true)
                {
                    //removes the scroll and replaces with the actual grid
                    BrilelinBottomGrid.Children.RemoveAt(0);
                    BrilelinBottomGrid.Children.Add(BrilelinMainDiv, 0, 1, 0, 1);
                }
                else
                {
                    BrilelinBottomGrid.Children.RemoveAt(0);
                    // Makes BrilelinMainDiv the scroll's content again before the scroll goes back
                    // into the cell.
                    BrilelinScroll.Content = BrilelinMainDiv;
                    BrilelinBottomGrid.Children.Add(BrilelinScroll, 0, 1, 0, 1);
                }
            }
        }

        public string BrilelinTitle
        {
            get { return _BrilelinTitle; }
            set
            {
                _BrilelinTitle = value;
                MainGridBrilelinTitleBar.BrilelinTitle.Text = _BrilelinTitle;
            }
        }


        /// <summary>
        /// "ON" hides the content grid so the spinner beneath shows, and "OFF" reverses it.
        /// "UPDATE" only changes the spinner text, and an empty message becomes "None". Any other
        /// mode changes nothing.
        /// </summary>
        public void SpinMode(string p_mode, string p_message = "", string p_title = "")
        {
            string _message = p_message;
            string _Title = p_title;

            if (_message == "") { _message = "None"; }
            if (_Title == "") { _Title = this.BrilelinTitle; }

            switch(p_mode)
            {
                case "ON":
                    BrilelinSpinnerWindow.IsVisible = true;
                    _ContentGrid.IsVisible = false;
                    break;
                case "OFF":
                    BrilelinSpinnerWindow.IsVisible = false;
                    _ContentGrid.IsVisible = true;
                    break;
                case "UPDATE":
                    BrilelinSpinnerWindow.BrilelinSpinnerMessage = _message;
                    break;
            }



        }

        public BrilelinTabView BrilelinTabView
        {
            get { return _BrilelinTabView; }
            set { _BrilelinTabView = value; }
        }

        public BrilelinStackLayout BrilelinGridEntryDiv
        {
            get { return _BrilelinGridEntryDiv; }
            set { _BrilelinGridEntryDiv = value; }
        }

        /// <summary>
        /// With a subscriber, the spinner is left as it is, so turning it off falls to the handler;
        /// without one, the spinner goes off here. The event args are null.
        /// </summary>
        public void BrilelinFinishedLoadingItems() //Raises event if rquired
        {
            if(BrilelinAfterLoadEvent != null)
            {
                BrilelinAfterLoadEvent(this, null);
            }
            else
            {
                SpinMode("OFF");
            }

        }

        /// <summary>
        /// Follows the same pattern as BrilelinFinishedLoadingItems, for the end of a save.
        /// </summary>
        public void BrilelinSaveIsDone() //Screens can raise event to this
        {
            if (BrilelinAfterSaveDone != null)
            {
                BrilelinAfterSaveDone(this, null);
            }
            else
            {
                SpinMode("OFF");
            }

        }



    }
}
