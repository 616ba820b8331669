/*
 * Builds a list screen around a Syncfusion SfListView and a ListView subclass with four plain
 * stored properties. BrilelinListPageSetup stacks a title bar, the list, an add button and a popup
 * holder in one grid, puts that grid in an outer grid with a spinner, then loads data. A row
 * swiped far enough raises BrilelinGetSwipeId and then opens a delete or copy confirmation. A
 * "Yes" runs the matching stored procedure with BrilelinSwipeIDPicked as its first value and
 * reloads through GetList. GetList passes the returned dataset to BrilelinFillListView, and it
 * reads BrilelinGetProcedureNumber and BrilelinGetProcedureValues at once, so those must be set
 * before setup is called.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;



using Syncfusion.ListView.XForms;

using ValroNia.Modules;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.ScreenGenFunctions;
namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinListPage : BrilelinContentPage
    {
        // Defining the event.
        public event BrilelinEventHandlerFillListView BrilelinFillListView;
        /// <summary>
        /// Raised at every swipe end before any popup opens; with no subscriber SwipeAction returns
        /// at once, so no popup appears and disableAdd stays true.
        /// </summary>
        public event System.EventHandler BrilelinGetSwipeId;
        /// <summary>
        /// Raised on a back or hamburger press, after the holding screen name is restored and
        /// before the menu opens or the page is popped.
        /// </summary>
        public event System.EventHandler BrilelinPreBackBtn;

        public BrilelinGrid MainGrid;
        public BrilelinStackLayout PopDiv;
        public BrilelinButton MainAddButton;

        public SfListView MainListView;

        public BrilelinPopup p_EditDeletepopup;
        public BrilelinPopup p_CopyPopup;

        public BrilelinGrid OverAllGrid;
        /// <summary>
        /// Null selects hamburger mode; otherwise this page's navigation stack is popped on back.
        /// </summary>
        public BrilelinContentPage p_SketchMenuPage = null;
        /// <summary>
        /// Copied into slot 0 of the delete or copy value list; nothing in this class assigns it.
        /// </summary>
        public String BrilelinSwipeIDPicked = "";

        public String BrilelinTypeMenuPicked = "";
        public Boolean ItemAddedGotoSketch = false;
        /// <summary>
        /// True from the start of a swipe until SwipeAction finishes with a subscriber present.
        /// </summary>
        public Boolean disableAdd = false;

        /// <summary>
        /// The setter updates both the page Title and the custom title bar label, which works
        /// before setup because the title bar is created with the field.
        /// </summary>
        public string BrilelinPageTitle
        {
            get
            {
                return _BrilelinTitleName; 
            }
            set
            {
                _BrilelinTitleName = value;
                this.Title = _BrilelinTitleName;
                _BrilelinTitleBar.BrilelinTitle.Text = _BrilelinTitleName;
                
            }
        }

        public BrilelinTopScreenMenuItem pTimertoolbarItem = new BrilelinTopScreenMenuItem();


        public BrilelinButton BrilelinBackBtn;

        public BrilelinTitleBar _BrilelinTitleBar = new BrilelinTitleBar();

        private BrilelinContentPage p_PagePass = null;

        private String _BrilelinTitleName = "";




        /// <summary>
        /// DeleteFromList and CopyRecord overwrite index 0, so each list needs at least one element
        /// before a swipe is confirmed or the assignment throws.
        /// </summary>
        public List<string> BrilelinDeleteProcedureValues = new List<string>();
        public List<string> BrilelinCopyProcedureValues = new List<string>();
        public List<string> BrilelinGetProcedureValues = new List<string>();

        
        /// <summary>
        /// Uses the iOS safe area and hides the NavigationPage bar, since the page draws its own
        /// title bar.
        /// </summary>
        public BrilelinListPage()
        {
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            NavigationPage.SetHasNavigationBar(this, false);

        }
        public void BrilelinListPageSetup(BrilelinContentPage p_PagePass = null)
        {


            // Empty unless BrilelinPageTitle was set before setup.
            base.Title = _BrilelinTitleName;



            p_SketchMenuPage = p_PagePass;

            OverAllGrid = new BrilelinGrid();


            MainGrid = new BrilelinGrid();


            MainGrid.RowSpacing = 0;


            {
                // One auto-width column, so every child sits in column 0.
                MainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });

               
            }



            // Star rows split height 10/80/10/0: on an 800-unit page with zero row spacing that
            // gives title 80, list 640, button 80 and the popup row 0.
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Star) });






            // popdiv holds all the popups
            PopDiv = new BrilelinStackLayout();

            MainListView = new SfListView();
            

            MainListView.Loaded += ListViewLoaded;
            // Rows grow to fit their content rather than a fixed height.
            MainListView.AutoFitMode = AutoFitMode.Height;
            MainListView.BackgroundColor = Color.White;
            MainListView.SelectionBackgroundColor = Color.LightGray;

            MainListView.RowSpacing = 15;





            // Selection is off, so a swipe is the only row interaction; SwipeOffset 80 is how far
            // a row opens, and SwipeAction separately requires more than 60.
            MainListView.AllowSwiping = true;
            MainListView.SelectionMode = SelectionMode.None;
            MainListView.SwipeOffset = 80;
            MainListView.SwipeThreshold = 60;

            MainListView.SwipeEnded += SwipeAction;
            MainListView.SwipeStarted += SwipeStarted;



            // The left template shows when a row is swiped right, which is the direction
            // SwipeAction maps to the copy popup.
            MainListView.LeftSwipeTemplate = new DataTemplate(() =>
            {
                BrilelinGrid _internalGrid = new BrilelinGrid();
                BrilelinGrid _internalGrid2 = new BrilelinGrid();


                _internalGrid.BackgroundColor = Color.CornflowerBlue;
                _internalGrid.VerticalOptions = LayoutOptions.Fill;
                _internalGrid.HorizontalOptions = LayoutOptions.Fill;

                _internalGrid2.HorizontalOptions = LayoutOptions.Center;
                _internalGrid2.VerticalOptions = LayoutOptions.Center;

                AbsoluteLayout CopyIcon = BrilelinDFunctions.BrilelinListSideIcon("copy", Color.White, Color.FromHex("#a9c4f5"), 40);
                CopyIcon.Margin = new Thickness(5,0,0,0);
                _internalGrid2.Children.Add(CopyIcon);

                _internalGrid.Children.Add(_internalGrid2);
            
                return _internalGrid;
            });

            // Red trash panel revealed by a left swipe, which SwipeAction maps to the delete
            // popup.
            MainListView.RightSwipeTemplate = new DataTemplate(() =>
            {
                BrilelinGrid _internalGrid = new BrilelinGrid();
                BrilelinGrid _internalGrid2 = new BrilelinGrid();

                _internalGrid.BackgroundColor = Color.Red;
                _internalGrid.VerticalOptions = LayoutOptions.Fill;
                _internalGrid.HorizontalOptions = LayoutOptions.Fill;

                _internalGrid2.HorizontalOptions = LayoutOptions.Center;
                _internalGrid2.VerticalOptions = LayoutOptions.Center;

                AbsoluteLayout TrashIcon = BrilelinDFunctions.BrilelinListSideIcon("trash", Color.White, Color.FromHex("#e68d8d"), 40);
                TrashIcon.Margin = new Thickness(5, 0, 0, 0);
                _internalGrid2.Children.Add(TrashIcon);

                _internalGrid.Children.Add(_internalGrid2);
                
                return _internalGrid;
            });




            // No click handler is attached here.
            MainAddButton = new BrilelinButton();
            MainAddButton.CornerRadius = 2;
            MainAddButton.BrilelinFontSize = 30;
            MainAddButton.BrilelinIconFontSize = 44;
            MainAddButton.BrilelinLabelText = "ADD";
            MainAddButton.BrilelinIconString = "plus";
            MainAddButton.BrilelinIconTextLayout = BrilelinIconTextLayoutOptions.Horizontal;
            MainAddButton.BrilelinButtonStateMode = BrilelinButtonState.TextIcon;
            MainAddButton.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsome;


            p_CopyPopup = new BrilelinPopup();
            p_CopyPopup.BrilelinBtnClickEvent += PopupCopyBtnClick;
            p_CopyPopup.BrilelinPopUpHeight = 100;
            // Middle, head and footer shares add up to 100 (5 + 30 + 65).
            p_CopyPopup.BrilelinMiddelPert = 5;

            p_CopyPopup.BrilelinHeadPert = 30;
            p_CopyPopup.BrilelinFooterPert = 65;
            p_CopyPopup.BrilelinPopUpTitle = "Are you sure you want to Copy?";
            p_CopyPopup.BrilelinButtonCount = 2;
            p_CopyPopup.BrilelinButton1Text = "Yes";
            p_CopyPopup.BrilelinButton2Text = "No";

            p_EditDeletepopup = new BrilelinPopup();
            p_EditDeletepopup.BrilelinBtnClickEvent += PopupBtnClick;
            p_EditDeletepopup.BrilelinPopUpHeight = 100;
            p_EditDeletepopup.BrilelinMiddelPert = 5;

            p_EditDeletepopup.BrilelinHeadPert = 30;
            p_EditDeletepopup.BrilelinFooterPert = 65;
            p_EditDeletepopup.BrilelinPopUpTitle = "Are you sure you want to Delete?";
            p_EditDeletepopup.BrilelinButtonCount = 2;
            p_EditDeletepopup.BrilelinButton1Text = "Yes";
            p_EditDeletepopup.BrilelinButton2Text = "No";

            PopDiv.Children.Add(p_EditDeletepopup);
            PopDiv.Children.Add(p_CopyPopup);

            // Hamburger mode is chosen exactly when no page was passed, which keeps the PopAsync
            // branch of HamburgerBtnClick from using a null page.
            if (p_SketchMenuPage == null)
            {
                _BrilelinTitleBar.BrilelinHamburger = true;
            }
            else
            {
                _BrilelinTitleBar.BrilelinHamburger = false;
            }


            _BrilelinTitleBar.BrilelinBackBtn.BrilelinBtnClick += HamburgerBtnClick;

            _BrilelinTitleBar.BrilelinTitle.Text = _BrilelinTitleName;

            // The Timer option must be added before BrilelinTitleBarGen builds the bar.
            _BrilelinTitleBar.TitleBarOptions.Add(BrilelinButtonTypeName.Timer);

            _BrilelinTitleBar.BrilelinBtnFoundOnPage = this;

            _BrilelinTitleBar.BrilelinTitleBarGen();

            // Arguments are left, right, top, bottom: each child takes column 0 and one row, 0 to
            // 3.
            MainGrid.Children.Add(_BrilelinTitleBar, 0, 1, 0, 1);

            MainGrid.Children.Add(MainListView, 0, 1, 1, 2);
            MainGrid.Children.Add(MainAddButton, 0, 1, 2, 3);



            MainGrid.Children.Add(PopDiv, 0, 1, 3, 4);





            BrilelinSpinnerWindow = new BrilelinSpinner();
           

            //Make Spinner onscreen

            BrilelinSpinnerWindow.BrilelinGridLink = MainGrid;

            // Spinner and main grid share OverAllGrid's single cell; MainGrid is added second, so
            // it is drawn above the spinner.
            OverAllGrid.Children.Add(BrilelinSpinnerWindow);

            OverAllGrid.Children.Add(MainGrid);

            base.Content = OverAllGrid;

           

          
            //Inital Load call
            GetList("LOAD");




        }



        /// <summary>
        /// A non-empty holding screen name becomes the current screen and is cleared, so the swap
        /// happens once.
        /// </summary>
        public void HamburgerBtnClick(object sender, EventArgs e)
        {
            if ((BrilelinGlobals.g_currentHoldingScreenName != ""))
            {
                BrilelinGlobals.g_currentScreen = BrilelinGlobals.g_currentHoldingScreenName;
                BrilelinGlobals.g_currentHoldingScreenName = "";
            }

            if (BrilelinPreBackBtn != null)
            {
                BrilelinPreBackBtn.Invoke(this, e);
            }

            if (_BrilelinTitleBar.BrilelinHamburger)
            {
                BrilelinGlobals.g_MasterPage.IsPresented = true;
            }
            else
            {
                // Not awaited; the pop completes after this handler returns.
                p_SketchMenuPage.Navigation.PopAsync();
            }


        }


        /// <summary>
        /// Turns the spinner off once the list view has loaded.
        /// </summary>
        public void ListViewLoaded(object sender, EventArgs e)
        {
            ScreenGenFunctions.BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "", Title, BrilelinSpinnerWindow);
        }



        /// <summary>
        /// Spinner on, picked ID into slot 0, delete procedure awaited, then a reload in "UPDATE"
        /// mode; being async void, callers cannot await it.
        /// </summary>
        public async void DeleteFromList()
        {
            ScreenGenFunctions.BrilelinScreenGenStruct.BrilelinSpinMode("ON", "Updating List", Title, BrilelinSpinnerWindow);


            BrilelinDeleteProcedureValues[0] = BrilelinSwipeIDPicked;




            await BrilelinDFunctions.BrilelinGetDataProc(BrilelinDeleteProcedureNumber, BrilelinDeleteProcedureValues);



            GetList("UPDATE");




        }


        /// <summary>
        /// Same order as DeleteFromList, using the copy procedure and its value list.
        /// </summary>
        public async void CopyRecord()
        {
            ScreenGenFunctions.BrilelinScreenGenStruct.BrilelinSpinMode("ON", "Updating List", Title, BrilelinSpinnerWindow);


            BrilelinCopyProcedureValues[0] = BrilelinSwipeIDPicked;




            await BrilelinDFunctions.BrilelinGetDataProc(BrilelinCopyProcedureNumber, BrilelinCopyProcedureValues);




            GetList("UPDATE");




        }

        public BrilelinSpinner BrilelinSpinnerWindow;
        public Enums.StoredProcedure BrilelinDeleteProcedureNumber;
        public Enums.StoredProcedure BrilelinCopyProcedureNumber;
        public Enums.StoredProcedure BrilelinGetProcedureNumber;
        public bool BrilelinUserTappedAlready;
        public string BrilelinCallFromScreen;

        /// <summary>
        /// The result comes from the shared global server call after the await rather than from the
        /// call's return value, and the new DaldeNexCall is replaced by it.
        /// </summary>
        public async void GetList(string p_mode = "")
        {

            DaldeNexCall _cdataCall = new DaldeNexCall();

            await BrilelinDFunctions.BrilelinGetDataProc(BrilelinGetProcedureNumber, BrilelinGetProcedureValues);

            _cdataCall = BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall;



            // With no subscriber the fetched data is dropped.
            if (BrilelinFillListView != null)
            {
                BrilelinFillListView(_cdataCall.dataSet, p_mode);
            }
        }


        private void PopupBtnClick(object sender, EventArgs e)
        {
            // Dispatches on the clicked button's name; the cast requires a BrilelinButton sender,
            // and names other than Button1 or Button2 do nothing.
            switch (((BrilelinButton)sender).BrilelinName)
            {
                case "Button1":
                    DeleteFromList();
                    break;
                case "Button2":
                    // "No" closes the open swipe without animation and leaves the list unchanged.
                    MainListView.ResetSwipe(false);
                    break;
            }
        }


        private void PopupCopyBtnClick(object sender, EventArgs e)
        {
            switch (((BrilelinButton)sender).BrilelinName)
            {
                case "Button1":
                    CopyRecord();
                    break;
                case "Button2":
                    MainListView.ResetSwipe(false);
                    break;
            }
        }



        /// <summary>
        /// Example: a left swipe ending at offset 80 passes the 60 check and opens the delete
        /// popup; any swipe ending at 50 opens nothing but still clears disableAdd.
        /// </summary>
        public void SwipeAction(object sender, SwipeEndedEventArgs e)
        {
            if (BrilelinGetSwipeId != null)
            {
                BrilelinGetSwipeId(sender, e);
            }
            else
            {
                return;
            }

            if (e.SwipeOffset > 60)
            {
                // Every non-left direction opens the copy popup.
                if (e.SwipeDirection == SwipeDirection.Left)
                {
                    p_EditDeletepopup.BrilelinPopOpen();
                }
                else
                {
                    p_CopyPopup.BrilelinPopOpen();
                }
            }

            disableAdd = false;
        }

        public void SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            // Cleared again in SwipeAction.
            disableAdd = true;


        }

    }








    /// <summary>
    /// Adds four get/set properties to Xamarin's ListView with no extra behavior;
    /// InitializeComponent is empty.
    /// </summary>
    public class BrilelinListView : Xamarin.Forms.ListView
    {
        public BrilelinListView()
        {
            InitializeComponent();
        }


        private void InitializeComponent()
        {

        }


        private string _BrilelinName;

        public string BrilelinName
        {
            get
            {
                return _BrilelinName;
            }
            set
            {
                _BrilelinName = value;
            }

        }




        private string _BrilelinTable;

        public string BrilelinTable
        {
            get
            {
                return _BrilelinTable;
            }
            set
            {
                _BrilelinTable = value;
            }

        }




        private bool _DaldeNex;

        public bool DaldeNex
        {
            get
            {
                return _DaldeNex;
            }
            set
            {
                _DaldeNex = value;
            }

        }




        private string _DaldeNexID;

        public string DaldeNexID
        {
            get
            {
                return _DaldeNexID;
            }
            set
            {
                _DaldeNexID = value;
            }

        }



    }



}
