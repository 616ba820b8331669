/*
 * Builds a page that lists the timers held by a shared BrilelinTimer object and lets the user
 * start or remove a timer by swiping its row. The constructor subscribes to the timer object's
 * update event and calls SetupPage, which lays out the title bar, list and add button. SetupPage
 * then calls FillListView("LOAD") once to configure the list view, its swipe templates and its row
 * template. Every later refresh passes "UPDATE", which only rebuilds MainList from the timer
 * object. BrilelinReturnFromAdd is set before the add page is pushed, so that OnDisappearing and
 * OnAppearing can tell a trip to that page from actually leaving the list.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Syncfusion.ListView.XForms;
using ValroNia.Modules.DaldeNexfunctons;
using System.Collections.ObjectModel;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinTimerDisplay : BrilelinContentPage
    {
        public BrilelinGrid MainGrid;
        public BrilelinStackLayout PopDiv;
        public BrilelinButton MainAddButton;

        /// <summary>
        /// Outermost container: it holds MainGrid and becomes the page Content.
        /// </summary>
        public BrilelinGrid OverAllGrid = null;
        public SfListView MainListView;
        /// <summary>
        /// Row models shown by MainListView; FillListView clears and refills this same instance on
        /// every refresh.
        /// </summary>
        public ObservableCollection<BrilelinTimerListViewObject> MainList = new ObservableCollection<BrilelinTimerListViewObject>();

        private BrilelinTitleBar _BrilelinTitleBar = new BrilelinTitleBar();

        public BrilelinPopup p_EditDeletepopup;
        public BrilelinPopup p_CopyPopup;
        /// <summary>
        /// Holds the arrayNum of the last swiped row, not its timerID, because that index is what
        /// BrilelinRemoveTimer and BrilelinStartTimer receive.
        /// </summary>
        public int BrilelinSwipeIDPicked;
        public BrilelinTimer _BrilelinTimer;
        /// <summary>
        /// True from the moment the add button is tapped until OnAppearing runs again; while it is
        /// set, OnDisappearing leaves the timer object's list state alone.
        /// </summary>
        public bool BrilelinReturnFromAdd = false;
        public bool BrilelinAddClicked = false;


        /// <summary>
        /// Display model for one row, with every time value already formatted as a string. The item
        /// template binds Title, starttime, endtime, Duration and ColorStatus by name, so renaming
        /// any of these properties breaks the binding without a compile error.
        /// </summary>
        public struct BrilelinTimerListViewObject
        {
            public Color iconColor { get; set; }
            public string ColorStatus { get; set; }
            public string Title { get; set; }
            public string Duration { get; set; }
            public string starttime { get; set; }
            public string endtime { get; set; }
            public int timerID { get; set; }
            /// <summary>
            /// Position of the source timer in the timer object's list; swipe actions pass it back
            /// to identify the timer.
            /// </summary>
            public int arrayNum { get; set; }
        }

        /// <summary>
        /// The update event is subscribed before SetupPage runs, so any change the timer object
        /// reports afterwards calls FillListView("UPDATE").
        /// </summary>
        public BrilelinTimerDisplay(BrilelinTimer pTimer)
        {
            // On iOS, keeps content inside the safe area; the custom title bar replaces the hidden
            // navigation bar.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            NavigationPage.SetHasNavigationBar(this, false);

            _BrilelinTimer = pTimer;
            _BrilelinTimer.BrilelinListUpdateNeeded += ListUpdateNeeded;
            SetupPage();


        }

        /// <summary>
        /// Lays out MainGrid as one auto-width column and three star rows sized 10/80/10: title
        /// bar, list, add button. In Children.Add(view, left, right, top, bottom) the right and
        /// bottom indexes are exclusive, so (0, 1, 1, 2) puts a view in column 0, row 1.
        /// </summary>
        public void SetupPage()
        {
            Title = "Timer List";

            OverAllGrid = new BrilelinGrid();
            MainGrid = new BrilelinGrid();
            PopDiv = new BrilelinStackLayout();
            MainGrid.RowSpacing = 0;

            MainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });


            MainListView = new SfListView();

            MainAddButton = new BrilelinButton();
            MainAddButton.CornerRadius = 2;
            MainAddButton.BrilelinFontSize = 30;
            MainAddButton.BrilelinIconFontSize = 44;
            MainAddButton.BrilelinLabelText = "ADD";
            MainAddButton.BrilelinIconString = "plus";
            MainAddButton.BrilelinIconTextLayout = BrilelinIconTextLayoutOptions.Horizontal;
            MainAddButton.BrilelinButtonStateMode = BrilelinButtonState.TextIcon;
            MainAddButton.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsome;
            MainAddButton.BrilelinBtnClick += AddItemEntry;


            // The title bar is given its page, title text and back handler before
            // BrilelinTitleBarGen is called.
            _BrilelinTitleBar.BrilelinBtnFoundOnPage = this;
            _BrilelinTitleBar.BrilelinTitle.Text = Title;
            _BrilelinTitleBar.BrilelinBackBtn.BrilelinBtnClick += HamburgerBtnClick;
            _BrilelinTitleBar.BrilelinTitleBarGen();
            MainGrid.Children.Add(_BrilelinTitleBar, 0, 1, 0, 1);

            MainGrid.Children.Add(MainListView, 0, 1, 1, 2);
            MainGrid.Children.Add(MainAddButton, 0, 1, 2, 3);


            OverAllGrid.Children.Add(MainGrid);
            Content = OverAllGrid;


            // The only "LOAD" call: it configures the list view and attaches its event handlers
            // once.
            FillListView("LOAD");

        }

        /// <summary>
        /// Marks the list as closed on the timer object and pops the page through the calling
        /// page's navigation. The pop then triggers OnDisappearing, which, with the flag false,
        /// sets the same state again and calls BrilelinTimerStatusChange.
        /// </summary>
        public void HamburgerBtnClick(object sender, EventArgs e)
        {
            _BrilelinTimer.BrilelinListOpen = false;
            _BrilelinTimer.BrilelinCallingPage.Navigation.PopAsync();

        }


        /// <summary>
        /// Rebuilds MainList from the timer object's list, converting each entry into a row with
        /// formatted text and a colour status. Any mode other than "LOAD" skips the one-time
        /// configuration. ItemsSource is assigned again at the end of every call.
        /// </summary>
        public void FillListView(string p_mode)
        {
            MainList.Clear();
            foreach (BrilelinTimer.BrilelinTimerObject p_to in _BrilelinTimer.BrilelinTimerList)
            {
                BrilelinTimerListViewObject p_tlvo = new BrilelinTimerListViewObject();

                // "01/01/0001" parses to the default DateTime in both month-first and day-first
                // cultures. An end time equal to that value is shown as "N/A".
                if (p_to.endtime == DateTime.Parse("01/01/0001"))
                {
                    p_tlvo.endtime = "N/A";
                }
                else
                {
                    // ToLocalTime treats an Unspecified kind as UTC and leaves a Local kind
                    // unchanged. The result is shown in 24-hour form, for example "14:05:09".
                    DateTime p_loctime = p_to.endtime;
                    p_loctime = p_loctime.ToLocalTime();
                    p_tlvo.endtime = p_loctime.ToString("HH:mm:ss");
                }
                // Start time follows the same default-value and local-time rules as the end time.
                if (p_to.starttime == DateTime.Parse("01/01/0001"))
                {
                    p_tlvo.starttime = "N/A";
                }
                else
                {
                    DateTime p_loctime = p_to.starttime;
                    p_loctime = p_loctime.ToLocalTime();
                    p_tlvo.starttime = p_loctime.ToString("HH:mm:ss");
                }
                p_tlvo.Title = p_to.Title;

                // Only non-zero parts are appended, each with a trailing space. For example, 1
                // hour, 0 minutes and 30 seconds gives "1 h 30 s ", and all zeros gives "N/A".
                String p_Duration = "";
                if (p_to.Hours > 0)
                    p_Duration += p_to.Hours.ToString() + " h ";
                if (p_to.Minutes > 0)
                    p_Duration += p_to.Minutes.ToString() + " m ";
                if (p_to.Seconds > 0)
                    p_Duration += p_to.Seconds.ToString() + " s ";
                if (p_Duration == "")
                    p_Duration = "N/A";
                p_tlvo.Duration = p_Duration;

                // Status 0, 1 and 2 map to gray, green and red. Any other value leaves iconColor
                // at its default and ColorStatus null.
                switch (p_to.status)
                {
                    case 0:
                        p_tlvo.iconColor = Color.Gray;
                        p_tlvo.ColorStatus = "GRAY";
                        break;
                    case 1:
                        p_tlvo.iconColor = Color.Green;
                        p_tlvo.ColorStatus = "GREEN";
                        break;
                    case 2:
                        p_tlvo.iconColor = Color.Red;
                        p_tlvo.ColorStatus = "RED";
                        break;
                }

                p_tlvo.timerID = p_to.timerNumber;
                p_tlvo.arrayNum = p_to.arrayNumber;
                // Removed timers are still converted above but are left out of the list, so
                // arrayNum values in MainList can skip numbers.
                if (p_to.Removed == false)
                    MainList.Add(p_tlvo);

            }

            // Handlers and templates are set only here; a second "LOAD" call would attach
            // SwipeEnded and ItemTapped again, so one swipe would run SwipeAction twice.
            if (p_mode == "LOAD")
            {
                MainListView.AutoFitMode = AutoFitMode.DynamicHeight;
                MainListView.BackgroundColor = Color.White;
                MainListView.SelectionBackgroundColor = Color.LightGray;
                MainListView.RowSpacing = 15;
                MainListView.AllowSwiping = true;
                MainListView.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None;
                // The row can be dragged 80 units, with a threshold of 60; SwipeAction acts only
                // when the offset exceeds 60.
                MainListView.SwipeOffset = 80;
                MainListView.SwipeThreshold = 60;
                MainListView.SwipeEnded += SwipeAction;
                MainListView.ItemTapped += ListItemPicked;


                // Revealed at the left edge when a row is swiped right, which is the direction
                // SwipeAction uses to start a timer, hence the green play icon.
                MainListView.LeftSwipeTemplate = new DataTemplate(() =>
                {
                    BrilelinGrid p_outerGrid = new BrilelinGrid();
                    BrilelinGrid p_iconHolder = new BrilelinGrid();

                    p_outerGrid.BackgroundColor = Color.Green;
                    p_outerGrid.VerticalOptions = LayoutOptions.Fill;
                    p_outerGrid.HorizontalOptions = LayoutOptions.Fill;
                    p_iconHolder.HorizontalOptions = LayoutOptions.Center;
                    p_iconHolder.VerticalOptions = LayoutOptions.Center;

                    AbsoluteLayout p_icon = BrilelinDFunctions.BrilelinListSideIcon("play-circle", Color.White, Color.FromHex("#99ff99"), 40);
                    p_icon.Margin = new Thickness(5, 0, 0, 0);
                    p_iconHolder.Children.Add(p_icon);
                    p_outerGrid.Children.Add(p_iconHolder);

                    return p_outerGrid;
                });

                // Revealed at the right edge on a left swipe, which SwipeAction uses to remove a
                // timer, hence the red trash icon.
                MainListView.RightSwipeTemplate = new DataTemplate(() =>
                {
                    BrilelinGrid p_outerGrid = new BrilelinGrid();
                    BrilelinGrid p_iconHolder = new BrilelinGrid();

                    p_outerGrid.BackgroundColor = Color.Red;
                    p_outerGrid.VerticalOptions = LayoutOptions.Fill;
                    p_outerGrid.HorizontalOptions = LayoutOptions.Fill;
                    p_iconHolder.HorizontalOptions = LayoutOptions.Center;
                    p_iconHolder.VerticalOptions = LayoutOptions.Center;

                    AbsoluteLayout p_icon = BrilelinDFunctions.BrilelinListSideIcon("trash", Color.White, Color.FromHex("#e68d8d"), 40);
                    p_icon.Margin = new Thickness(5, 0, 0, 0);
                    p_iconHolder.Children.Add(p_icon);
                    p_outerGrid.Children.Add(p_iconHolder);

                    return p_outerGrid;
                });

                // Each row is a two-column grid. The left column holds the title block. The right
                // column stacks the start and end times above the duration and status icon. A thin
                // second row carries a separator spanning both columns.
                MainListView.ItemTemplate = new DataTemplate(() =>
                {
                    BrilelinGrid p_lv_gridMain = new BrilelinGrid();
                    BrilelinGrid p_lv_gridTime = new BrilelinGrid();
                    BrilelinGrid p_lv_gridDuration = new BrilelinGrid();
                    BrilelinGrid p_lb_gridTitle = new BrilelinGrid();
                    BrilelinGrid p_gridDT = new BrilelinGrid();

                    p_lv_gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                    p_lv_gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

                    p_lv_gridMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
                    p_lv_gridMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });

                    p_gridDT.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) });
                    // Both rows are Auto, so their sizes come from content and the 50 values have
                    // no effect on layout.
                    p_gridDT.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Auto) });
                    p_gridDT.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Auto) });

                    p_lb_gridTitle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    p_lb_gridTitle.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) });
                    p_lb_gridTitle.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Auto) });

                    p_lv_gridTime.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                    p_lv_gridTime.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

                    p_lv_gridTime.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Auto) });
                    p_lv_gridTime.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Auto) });

                    // The duration grid splits 40/40/20: label, value, then the status stopwatch
                    // icon.
                    p_lv_gridDuration.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
                    p_lv_gridDuration.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
                    p_lv_gridDuration.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

                    p_lv_gridDuration.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                    Label p_lab_timerLab = new Label();
                    p_lab_timerLab.Text = "Timer Name";
                    p_lab_timerLab.FontAttributes = FontAttributes.Bold;
                    p_lab_timerLab.FontSize = 10;
                    p_lab_timerLab.Margin = new Thickness(5, 0, 0, 0);
                    p_lb_gridTitle.Children.Add(p_lab_timerLab, 0, 1, 0, 1);

                    Label p_lab_timer = new Label();
                    p_lab_timer.SetBinding(Label.TextProperty, new Binding("Title"));

                    p_lab_timer.FontAttributes = FontAttributes.Bold;
                    p_lab_timer.FontSize = 14;
                    p_lab_timer.Margin = new Thickness(5, 0, 0, 0);


                    p_lb_gridTitle.Children.Add(p_lab_timer, 0, 1, 1, 2);
                    p_lv_gridMain.Children.Add(p_lb_gridTitle, 0, 1, 0, 1);
                    p_lv_gridMain.Children.Add(p_gridDT, 1, 2, 0, 1);

                    p_gridDT.Children.Add(p_lv_gridTime, 0, 1, 0, 1);
                    p_gridDT.Children.Add(p_lv_gridDuration, 0, 1, 1, 2);

                    Label p_lab_timerStartLab = new Label();
                    p_lab_timerStartLab.Text = "Start Time";
                    p_lab_timerStartLab.FontAttributes = FontAttributes.Bold;
                    p_lab_timerStartLab.FontSize = 10;
                    p_lab_timerStartLab.Margin = new Thickness(5, 0, 0, 0);
                    p_lv_gridTime.Children.Add(p_lab_timerStartLab, 0, 1, 0, 1);

                    Label p_lab_timerEndLab = new Label();
                    p_lab_timerEndLab.Text = "End Time";
                    p_lab_timerEndLab.FontAttributes = FontAttributes.Bold;
                    p_lab_timerEndLab.FontSize = 10;
                    p_lab_timerEndLab.Margin = new Thickness(5, 0, 0, 0);
                    p_lv_gridTime.Children.Add(p_lab_timerEndLab, 1, 2, 0, 1);

                    Label p_lab_timerStart = new Label();
                    p_lab_timerStart.SetBinding(Label.TextProperty, new Binding("starttime"));
                    p_lab_timerStart.FontAttributes = FontAttributes.Bold;
                    p_lab_timerStart.FontSize = 14;
                    p_lab_timerStart.Margin = new Thickness(5, 0, 0, 0);
                    p_lv_gridTime.Children.Add(p_lab_timerStart, 0, 1, 1, 2);

                    Label p_lab_timerEnd = new Label();
                    p_lab_timerEnd.SetBinding(Label.TextProperty, new Binding("endtime"));
                    p_lab_timerEnd.FontAttributes = FontAttributes.Bold;
                    p_lab_timerEnd.FontSize = 14;
                    p_lab_timerEnd.Margin = new Thickness(5, 0, 0, 0);
                    p_lv_gridTime.Children.Add(p_lab_timerEnd, 1, 2, 1, 2);


                    Label p_lab_timerDurationLab = new Label();
                    p_lab_timerDurationLab.Text = "Duration";
                    p_lab_timerDurationLab.FontAttributes = FontAttributes.Bold;
                    p_lab_timerDurationLab.FontSize = 10;
                    p_lab_timerDurationLab.VerticalTextAlignment = TextAlignment.Center;
                    p_lab_timerDurationLab.Margin = new Thickness(5, 0, 0, 0);
                    p_lv_gridDuration.Children.Add(p_lab_timerDurationLab, 0, 1, 0, 1);

                    Label p_lab_timerDuration = new Label();
                    p_lab_timerDuration.SetBinding(Label.TextProperty, new Binding("Duration"));
                    p_lab_timerDuration.FontAttributes = FontAttributes.Bold;
                    p_lab_timerDuration.VerticalTextAlignment = TextAlignment.Center;
                    p_lab_timerDuration.FontSize = 14;
                    p_lab_timerDuration.Margin = new Thickness(5, 0, 0, 0);
                    p_lv_gridDuration.Children.Add(p_lab_timerDuration, 1, 2, 0, 1);

                    BrilelinIconLabel p_lab_StateIcon = new BrilelinIconLabel();
                    p_lab_StateIcon.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
                    p_lab_StateIcon.BrilelinIconFontSize = 50;
                    p_lab_StateIcon.BrilelinHeightRequest = 50;
                    p_lab_StateIcon.BrilelinIconColor = Color.Gray;
                    p_lab_StateIcon.BrilelinIconDuoColor = Color.CornflowerBlue;
                    p_lab_StateIcon.BrilelinIconString = "stopwatch-primary";
                    p_lab_StateIcon.BrilelinIconDuoString = "stopwatch-secondary";
                    // The row's ColorStatus string ("GRAY", "GREEN" or "RED") is bound to the
                    // icon's special colour property, so the stopwatch changes colour with the
                    // timer status.
                    p_lab_StateIcon.SetBinding(BrilelinIconLabel.BrilelinIconSpecialColorProperty, new Binding("ColorStatus"));
                    p_lv_gridDuration.Children.Add(p_lab_StateIcon, 2, 3, 0, 1);

                    BoxView p_customLine1 = new BoxView { BackgroundColor = Color.Silver, HeightRequest = 1, Opacity = .75, Margin = new Thickness(1, 3, 1, -10) };
                    p_lv_gridMain.Children.Add(p_customLine1, 0, 2, 1, 2);

                    return p_lv_gridMain;
                });
            }

            // Reassigning the same collection is harmless on updates; on "LOAD" it connects the
            // list view to MainList for the first time.
            MainListView.ItemsSource = MainList;

        }
        /// <summary>
        /// Records the swiped row's arrayNum first, so it is stored even when the swipe is too
        /// short to trigger an action. A swipe longer than 60 to the left removes the timer; to the
        /// right it starts it. Either way the list is rebuilt afterwards.
        /// </summary>
        private void SwipeAction(Object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
            BrilelinSwipeIDPicked = ((BrilelinTimerListViewObject)e.ItemData).arrayNum;

            if (e.SwipeOffset > 60 && e.SwipeDirection == Syncfusion.ListView.XForms.SwipeDirection.Left)
            {
                // The list is refreshed right after the timer object changes, without waiting for
                // its update event.
                _BrilelinTimer.BrilelinRemoveTimer(BrilelinSwipeIDPicked);
                FillListView("UPDATE");

            }
            if (e.SwipeOffset > 60 && e.SwipeDirection == Syncfusion.ListView.XForms.SwipeDirection.Right)
            {
                _BrilelinTimer.BrilelinStartTimer(BrilelinSwipeIDPicked);
                FillListView("UPDATE");

            }

        }

        private void ListItemPicked(Object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
        }




        /// <summary>
        /// The flag is set before PushAsync, because the push fires OnDisappearing on this page,
        /// and that method must see the flag to keep the list marked open.
        /// </summary>
        private async void AddItemEntry(object sender, EventArgs e)
        {
            BrilelinReturnFromAdd = true;

            await Navigation.PushAsync(new BrilelinTimerAddEdit(_BrilelinTimer));

        }




        /// <summary>
        /// Raised by the timer object, for example when timer state changes elsewhere; rebuilds the
        /// rows in place.
        /// </summary>
        private void ListUpdateNeeded(object sender, EventArgs e)
        {
            FillListView("UPDATE");
        }

        /// <summary>
        /// Refreshes only when coming back from the add page, then clears the flag so the next
        /// departure is treated as leaving the list. The first display relies on the "LOAD" call
        /// made by SetupPage.
        /// </summary>
        protected override void OnAppearing()
        {
            if (BrilelinReturnFromAdd)
            {

                FillListView("UPDATE");
                BrilelinReturnFromAdd = false;
            }

        }
        /// <summary>
        /// When the page goes away for any reason other than the add page, tells the timer object
        /// that the list is closed and calls BrilelinTimerStatusChange.
        /// </summary>
        protected override void OnDisappearing()
        {

            if (BrilelinReturnFromAdd == false)
            {
                _BrilelinTimer.BrilelinListOpen = false;

                _BrilelinTimer.BrilelinTimerStatusChange();
            }
        }


    }







}
