// The control library's own pages and controls that no page of the app opens, used through their public calls as a caller
// would, and by a finger through the stand-ins' host methods.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using Enums;
using Syncfusion.ListView.XForms;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.SfSchedule.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using ValroNia.Example;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.ScreenGenFunctions;
using Xamarin.Forms;
using Xunit;

namespace ValroNia.Tests
{
    /// <summary>
    /// Classes in the same named xUnit collection run one after another rather than in parallel,
    /// which matters here because these tests change shared static state such as BrilelinGlobals,
    /// WebRequest.DefaultWebProxy and the current culture.
    /// </summary>
    [Collection("app")]
    public class LibraryTests
    {
        /// <summary>
        /// Asking for the DataServer makes xUnit build the collection's shared fixture before any
        /// test in this class runs.
        /// </summary>
        public LibraryTests(DataServer server) { }

        /// <summary>
        /// Walks the logical tree depth first, yielding each child just before its own descendants
        /// and leaving out the starting element; a page holding a grid with a label gives the grid,
        /// then the label, and an element with no children gives nothing.
        /// </summary>
        static IEnumerable<Element> All(Element e) => e.LogicalChildren.SelectMany(c => All(c).Prepend(c));
        /// <summary>
        /// Searches the view of the last entry in SfPopupLayout.OpenPopups; the index throws when
        /// that list is empty, and First throws InvalidOperationException when the view holds no T.
        /// </summary>
        static T InPopup<T>() => All(SfPopupLayout.OpenPopups[^1].PopupView).OfType<T>().First();
        /// <summary>
        /// Ids are 1-based positions turned into strings, so Options("Gas", "Oil") gives "1" for
        /// Gas and "2" for Oil, which is why the pickers below report "2" after Oil is picked.
        /// </summary>
        static List<BrilelinFieldOptions> Options(params string[] shown) => shown.Select((s, i) => new BrilelinFieldOptions { id = (i + 1).ToString(), display = s }).ToList();

        // A finger on the first part of the view that takes taps.
        static void Tap(View view)
        {
            // The view itself is checked before its descendants, and the first element with any
            // recognizer at all is chosen; if that one holds only non-tap recognizers nothing
            // fires, and if no element has any, First throws.
            var v = All(view).Prepend(view).OfType<View>().First(x => x.GestureRecognizers.Count > 0);
            // The recognizers are copied into a list first, so a tap handler that adds or removes
            // recognizers cannot break the loop's enumeration.
            foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) g.SendTapped(v);
        }

        // The control on a page of its own, in a grid, pushed onto the app's navigation.
        static T Host<T>(Phone phone, T control) where T : View
        {
            // The grid becomes the control's Parent, which the pop picker test reuses as its main
            // page grid; the same control is returned so a test can build, host and keep it in one
            // statement.
            phone.Do(() => Application.Current.MainPage.Navigation.PushAsync(new ContentPage { Content = new Grid { Children = { control } } }));
            return control;
        }

        // The proxy setting, counting the appointment posts that go through it.
        sealed class CountedProxy(IWebProxy proxy) : IWebProxy
        {
            /// <summary>
            /// Written through Interlocked because GetProxy may run on whatever thread sends a
            /// request; the test reads it only after the proxy is swapped back.
            /// </summary>
            public int Appointments;
            public ICredentials Credentials { get; set; }
            /// <summary>
            /// Only requests whose path ends in that segment are counted, but every request,
            /// counted or not, is still routed by the wrapped proxy, so swapping this in leaves
            /// networking as it was.
            /// </summary>
            public Uri GetProxy(Uri uri) { if (uri.AbsolutePath.EndsWith("EISAPIWebFENRINORAppt/")) Interlocked.Increment(ref Appointments); return proxy.GetProxy(uri); }
            public bool IsBypassed(Uri uri) => proxy.IsBypassed(uri);
        }

        static DataRowCollection Proc(Phone phone, int number, params string[] values)
        {
            phone.Do(async () => { BrilelinGlobals.dbNum = "MI"; await BrilelinDFunctions.BrilelinGetDataProc(number, values.ToList()); });
            // The rows are read from the shared global after Do returns, so they belong to
            // whichever data call finished last.
            return BrilelinGlobals.g_BrilelinServerCall.BrilelinReturnDataCall.dataSet.Tables[0].Rows;
        }

        [Fact]
        public void TimerIsAddedRunsOutAndIsRemoved()
        {
            // Disposed at the end of the test by the using declaration.
            using var phone = new Phone();
            var timer = BrilelinGlobals.g_BrilelinTimer;
            // The calling page is set before the window opens, and the timer itself is passed as
            // the sender.
            phone.Do(() => { timer.BrilelinCallingPage = (BrilelinContentPage)phone.CurrentPage; timer.OpenTimerWindow(timer, EventArgs.Empty); });
            // Show returns the screen as text, and its first line names the page on top.
            Assert.StartsWith("== BrilelinTimerDisplay: Timer List", phone.Show());
            Assert.StartsWith("== BrilelinTimerAddEdit", phone.Run("tap ADD"));
            phone.Run("pick \"Timer Label\" Fridge");
            // One second, so the run started below can finish within the wait.
            phone.Run("enter Sec 1");
            phone.Run("tap SAVE");
            var list = ((BrilelinTimerDisplay)phone.CurrentPage).MainListView;
            // Single also proves that the save added exactly one row; the duration text keeps the
            // trailing space the list shows.
            Assert.Equal(("Fridge", "1 s "), list.Items.Cast<BrilelinTimerDisplay.BrilelinTimerListViewObject>().Select(t => (t.Title, t.Duration)).Single());
            // A right swipe starts the timer, and its state reads "ON" straight after.
            phone.Do(() => list.SendSwipe(list.Items[0], SwipeDirection.Right));
            Assert.Equal("ON", timer.BrilelinStateNow);
            // Each poll goes through phone.Do before reading the state; SpinUntil gives up after
            // 5000 ms and returns false, well beyond the one second set above.
            Assert.True(SpinWait.SpinUntil(() => { phone.Do(() => { }); return timer.BrilelinStateNow == "DONE"; }, 5000));   // 1 s later
            // Once the timer is done, the row's only icon takes the timer's done colour.
            Assert.Equal(timer.BrilelinPrimaryColorDone, All(list).OfType<BrilelinIconLabel>().Single().BrilelinIconColor);
            // A left swipe removes the row.
            phone.Do(() => list.SendSwipe(list.Items[0], SwipeDirection.Left));
            Assert.Empty(list.Items);
        }

        [Fact]
        public void SchedulerPostsEditDragAndDelete()
        {
            using var phone = new Phone();
            // The grid, the stack layout and the page are all handed to the scheduler before its
            // first tap.
            var scheduler = new BrilelinScheduler();
            var div = new StackLayout { Children = { scheduler } };
            var grid = Host(phone, new Grid { Children = { div } });
            scheduler.BrilelinMainGridS = grid;
            scheduler.BrilelinMainDIVS = div;
            scheduler.BrilelinPageControl = phone.CurrentPage;
            Proc(phone, 2, "none");   // a call for something else before
            // Tapping the cloud-download icon fetches the appointments and puts the scheduler page
            // on top.
            Assert.StartsWith("== BrilelinSchedulerPage", phone.Run("tap cloud-download"));
            var schedule = All(phone.CurrentPage).OfType<SfSchedule>().Single();
            var appts = schedule.Appointments.Cast<BrilelinMeeting>().ToList();
            // Three appointments: the first is edited, the second dragged and the third deleted.
            Assert.Equal(3, appts.Count);
            // The counting proxy goes in only after the download, so only the posts made below are
            // counted; the original goes back before the asserts.
            var proxy = WebRequest.DefaultWebProxy;
            var posts = new CountedProxy(proxy);
            WebRequest.DefaultWebProxy = posts;

            phone.Do(() => schedule.SendCellTapped(appts[2]));   // looked at, left as it is
            phone.Run("tap Cancel");
            // Opening the first appointment and saving it with a new address makes the first post.
            phone.Do(() => schedule.SendCellTapped(appts[0]));
            phone.Run("enter Address \"99 Pine Road\"");
            phone.Run("tap Save");
            // Two hours after the second appointment's start, kept so the stored time can be
            // checked afterwards.
            var start = appts[1].From.AddHours(2);
            phone.Do(() => schedule.SendAppointmentDrop(appts[1], start));
            // Opening the third appointment and tapping the icon in its popup deletes it, which
            // makes the third post.
            phone.Do(() => schedule.SendCellTapped(appts[2]));
            phone.Do(() => Tap(InPopup<BrilelinIconLabel>()));

            WebRequest.DefaultWebProxy = proxy;
            Assert.Equal(3, posts.Appointments);   // one for each press: save, drop, delete
            Assert.Equal(2, schedule.Appointments.Cast<BrilelinMeeting>().Count(m => !m.needupload));
            // Procedure 301 reads back the user's stored appointments keyed by their first column;
            // ToDictionary throws on a duplicate key, so each contact id must appear only once.
            var kept = Proc(phone, 301, BrilelinGlobals.g_userID).Cast<DataRow>().ToDictionary(r => r[0].ToString());
            // Two rows remain, so the deleted appointment is gone from the server.
            Assert.Equal(2, kept.Count);
            // Column 5 of the edited appointment's row holds the new address.
            Assert.Equal("99 Pine Road", kept[appts[0].ContactID][5]);
            // Both sides are turned to UTC so that a stored value of another DateTimeKind still
            // compares by instant.
            Assert.Equal(start.ToUniversalTime(), ((DateTime)kept[appts[1].ContactID][7]).ToUniversalTime());
        }

        [Fact]
        public void ListPageDeletesAndCopiesAfterConfirming()
        {
            using var phone = new Phone();
            // Get, delete and copy each use their own procedure, cast from a plain number to
            // StoredProcedure.
            var page = new BrilelinListPage
            {
                BrilelinGetProcedureNumber = (StoredProcedure)201, BrilelinDeleteProcedureNumber = (StoredProcedure)202, BrilelinCopyProcedureNumber = (StoredProcedure)203,
                BrilelinDeleteProcedureValues = { "" }, BrilelinCopyProcedureValues = { "" }
            };
            // The page raises this with the data set it fetched; its first table becomes the
            // list's source, so every item is a DataRowView.
            page.BrilelinFillListView += (data, mode) => page.MainListView.ItemsSource = data.Tables[0];
            // On a swipe the page asks for the row id, and this handler sets it from the swiped
            // row's job_id column.
            page.BrilelinGetSwipeId += (s, e) => page.BrilelinSwipeIDPicked = ((DataRowView)((SwipeEndedEventArgs)e).ItemData)["job_id"].ToString();
            phone.Do(() =>
            {
                BrilelinGlobals.dbNum = "MI";
                page.BrilelinListPageSetup();
                // Each row shows its job_name, which both the printed screen and the final assert
                // read.
                page.MainListView.ItemTemplate = new DataTemplate(() => { var l = new Label(); l.SetBinding(Label.TextProperty, new Binding("job_name")); return l; });
                Application.Current.MainPage.Navigation.PushAsync(page);
            });
            var list = page.MainListView;
            Assert.Equal(2, list.Items.Count);
            // A left swipe asks to delete and a right swipe asks to copy; neither acts until Yes
            // is tapped.
            phone.Do(() => list.SendSwipe(list.Items[0], SwipeDirection.Left));
            Assert.Contains("Are you sure you want to Delete?", phone.Show());
            // After Yes the first row leaves the screen, printed as "(gone)".
            Assert.Contains("(gone) Audit - 12 Oak Street", phone.Run("tap Yes"));
            phone.Do(() => list.SendSwipe(list.Items[0], SwipeDirection.Right));
            Assert.Contains("Are you sure you want to Copy?", phone.Show());
            phone.Run("tap Yes");
            // With the first row deleted and the other one copied, two identical rows remain.
            Assert.Equal(new[] { "Inspection - 40 Elm Avenue", "Inspection - 40 Elm Avenue" }, list.Items.Select(r => ((DataRowView)r)["job_name"]));
        }

        [Fact]
        public void PickerPicks()
        {
            using var phone = new Phone();
            var picker = Host(phone, new BrilelinPicker { BrilelinLabelText = "Heating", DaldeNexList = Options("Gas", "Oil") });
            var raised = 0;
            picker.BrilelinPickerSelected += (s, e) => raised++;
            phone.Run("pick Heating Oil");
            // Picking by the shown text gives the id "2", and the selected event fires once.
            Assert.Equal(("2", 1), (picker.BrilelinPickerValue, raised));
            // filled from the rows of a procedure's data set
            var set = new DataSet();
            // The dd_id and dd_text columns supply each option's id and shown text.
            set.Tables.Add().Columns.AddRange([new DataColumn("dd_id"), new DataColumn("dd_text")]);
            set.Tables[0].Rows.Add("7", "Wood");
            phone.Do(() => BrilelinScreenDataCalls.FillPickerfromSetToList(set, picker));
            phone.Run("pick Heating Wood");
            // The picked value is the dd_id, not the shown text.
            Assert.Equal("7", picker.BrilelinPickerValue);
        }

        [Fact]
        public void PopPickerPicksATile()
        {
            using var phone = new Phone();
            var pop = Host(phone, new BrilelinPopPicker { BrilelinLabelText = "Appliance", DaldeNexList = Options("Fridge", "Freezer") });
            // The hosting grid, reached through the control's Parent, is handed over as the main
            // page grid before the picker is opened.
            pop.BrilelinMainPageGrid = (Grid)pop.Parent;
            var raised = 0;
            pop.BrilelinPickerChangeAfter += (s, e) => raised++;
            phone.Do(() => Tap(pop));
            phone.Run("tap Freezer");
            // Unlike the other pickers, this one's value is the shown text rather than the option
            // id.
            Assert.Equal(("Freezer", 1), (pop.BrilelinPopPickerValue, raised));
        }

        [Fact]
        public void CustomPickerPicksARowOfItsProcedure()
        {
            using var phone = new Phone();
            var custom = Host(phone, new BrilelinCustomPicker
            {
                BrilelinLabelText = "Language", BrilelinListProc = 101, BrilelinColToShow = "1", BrilelinColWidths = "100",
                DaldeNexList = Options("English", "Spanish", "Other"), BrilelinSpinnerWindow = new BrilelinSpinner()   // the host page's spinner
            });
            var raised = 0;
            custom.BrilelinPickerSelected += (s, e) => raised++;
            // Tapping the label opens the list, and the screen then shows the options.
            Assert.Contains("Spanish", phone.Run("tap Language"));
            phone.Run("tap Spanish");
            phone.Run("tap OK");
            // The value is the id of the chosen option and the text its shown name; the event
            // fires once, when OK is tapped.
            Assert.Equal(("2", "Spanish", 1), (custom.BrilelinPickerValue, custom.BrilelinPickerText, raised));
        }

        [Fact]
        public void ResizePickerPicks()
        {
            using var phone = new Phone();
            var resize = Host(phone, new BrilelinResizePicker { DaldeNexList = Options("Day", "Week") });
            var raised = 0;
            resize.BrilelinPickerSelected += (s, e) => raised++;
            phone.Do(() => Tap(resize));
            phone.Run("tap Week");
            phone.Run("tap OK");
            // The choice counts only once OK is tapped.
            Assert.Equal(("2", "Week", 1), (resize.BrilelinPickerValue, resize.BrilelinPickerText, raised));
            phone.Do(() => resize.BrilelinMandatory = true);
            // Turning mandatory on changes the background colour at once.
            Assert.Equal(Color.FromHex("#c0d3f7"), resize.BackgroundColor);
        }

        [Fact]
        public void NumberPickerTakesTheWheels()
        {
            using var phone = new Phone();
            var number = Host(phone, new BrilelinNumberPicker { BrilelinLabelText = "Width" });
            var raised = 0;
            number.BrilelinBtnClick += (s, e) => raised++;
            phone.Do(() => Tap(number));
            phone.Do(() => InPopup<SfPicker>().SendSelect("", "1", "2", ".", "5"));
            phone.Run("tap OK");
            // Wheels "", "1", "2", ".", "5" give the value "012.5", with the empty wheel read as
            // 0, and the text "12.5", with the leading zero dropped.
            Assert.Equal(("012.5", "12.5", 1), (number.BrilelinPickerValue, number.BrilelinPickerText, raised));
            Assert.Equal(("012.5", "12.5"), ((string)number.GetValue(BrilelinNumberPicker.BrilelinPickerValueProperty), (string)number.GetValue(BrilelinNumberPicker.BrilelinPickerTextProperty)));   // what two-way bindings hand on
            // NoDecimal gives a picker with no decimal part.
            var whole = Host(phone, new BrilelinNumberPicker { BrilelinLabelText = "Count", BrilelinNumberPickerType = BrilelinNumberPickerType.NoDecimal });
            phone.Do(() => Tap(whole));
            phone.Run("tap OK");   // the wheels as they start
            // Untouched wheels give four zeros as the value and a single "0" as the text.
            Assert.Equal(("0000", "0"), (whole.BrilelinPickerValue, whole.BrilelinPickerText));
            phone.Do(() => { CultureInfo.CurrentCulture = new CultureInfo("de-DE"); Tap(number); });   // comma for decimals, period for thousands
            phone.Do(() => InPopup<SfPicker>().SendSelect("", "1", "2", ".", "5"));
            phone.Run("tap OK");
            // The value keeps its period whatever the culture; only the text follows de-DE.
            Assert.Equal(("012.5", "12,5"), (number.BrilelinPickerValue, number.BrilelinPickerText));
        }

        [Fact]
        public void DatePickerTakesTheCalendarDay()
        {
            using var phone = new Phone();
            var date = Host(phone, new BrilelinDatePicker { BrilelinLabelText = "Visit" });
            phone.Do(() => Tap(date));
            phone.Do(() => InPopup<SfCalendar>().SendSelectDate(new DateTime(2025, 3, 14)));
            phone.Run("tap OK");
            // Compared as a short date string in the current culture, the form in which the picker
            // stores its value.
            Assert.Equal(new DateTime(2025, 3, 14).ToShortDateString(), date.BrilelinPickerValue);
            phone.Do(() => Tap(date));
            phone.Do(() => InPopup<SfCalendar>().SendSelectDate(new DateTime(2025, 4, 1)));
            phone.Run("tap Cancel");
            // Cancel keeps the earlier day.
            Assert.Equal(new DateTime(2025, 3, 14).ToShortDateString(), date.BrilelinPickerValue);
        }

        [Fact]
        public void TimePickerTakesTheWheels()
        {
            using var phone = new Phone();
            var time = Host(phone, new BrilelinTimePicker { BrilelinLabelText = "Start" });
            phone.Do(() => Tap(time));
            phone.Run("tap OK");   // no wheel turned
            // Untouched wheels start at one o'clock in the morning.
            Assert.Equal("01:00 AM", time.BrilelinPickerValue);
            phone.Do(() => Tap(time));
            // Here the wheels are found inside the control's own tree rather than through the list
            // of open popups.
            phone.Do(() => All(time).OfType<SfPicker>().Single().SendSelect("10", "30", "PM"));
            phone.Run("tap OK");
            Assert.Equal(("10:30 PM", "10:30 PM"), (time.BrilelinPickerValue, time.BrilelinPickerText));
        }

        [Fact]
        public void RadioButtonGroupMovesTheCheck()
        {
            using var phone = new Phone();
            var radio = Host(phone, new BrilelinRadioButtonGroup { BrilelinLabelText = "Fuel", DaldeNexList = Options("Gas", "Oil") });
            // The value is set to Gas's id before Oil is clicked, so the click has to move the
            // check.
            phone.Do(() => { radio.BrilelinRadioGroupLoad(); radio.BrilelinRadioGroupLoad(); radio.BrilelinSETDataValue = "1"; });   // options loaded again
            // Single throws if loading twice left two Oil buttons, so this also checks that a
            // reload replaces the options.
            phone.Do(() => All(radio).OfType<SfRadioButton>().Single(r => r.Text == "Oil").SendClicked());
            // The group reports the id and the text of the clicked option.
            Assert.Equal(("2", "Oil"), (radio.BRILELINRadioID(), radio.BRILELINRadioText()));
        }

        [Fact]
        public void MessageBoxReturnsTheButtonAndTheEntry()
        {
            using var phone = new Phone();
            // Input mode shows an entry whose label comes from BrilelinEntryLabelText, and the
            // enter command finds the entry by that label.
            var box = Host(phone, new BrilelinMessageBox { BrilelinButtonView = BrilelinMessageButtonMode.OKCancel, BrilelinMessageBoxMode = BrilelinMessageMode.Input, BrilelinEntryLabelText = "Room name?" });
            var raised = 0;
            box.BrilelinMessageClosing += (s, e) => raised++;
            phone.Do(box.BrilelinMessageBoxVisible);
            phone.Run("enter \"Room name?\" Kitchen");
            phone.Run("tap OK");
            // The returned button is upper case "OK", the typed text is kept, and closing fires
            // once.
            Assert.Equal(("OK", "Kitchen", 1), (box.BrilelinButtonReturnValue, box.BrilelinEntryValue, raised));
            // Changed between openings; the same box shows the new set of buttons the next time it
            // opens.
            box.BrilelinButtonView = BrilelinMessageButtonMode.YesNoCancel;
            phone.Do(box.BrilelinMessageBoxVisible);
            phone.Run("tap No");
            // Upper case like "OK", though the button itself reads No.
            Assert.Equal("NO", box.BrilelinButtonReturnValue);
        }

        [Fact]
        public void ScreenToolbarNotesItemClicks()
        {
            using var phone = new Phone();
            var page = new BrilelinContentPage { Title = "Job Overview" };
            // The toolbar is set up only after the page is on the stack.
            phone.Do(() => { Application.Current.MainPage.Navigation.PushAsync(page); BrilelinScreenGenStruct.BrilelinSetupTopToolbar(page); });
            phone.Do(((ToolbarItem)page.ToolbarItems.Single()).SendClicked);
            // No error line is printed after the click.
            Assert.DoesNotContain("error:", phone.Show());
        }

        [Fact]
        public void SpinnerThatKeepsTheScreenGoesOffOverItsGrid()
        {
            // No phone is needed, because the spinner and the grid are never placed on a page.
            var (grid, spinner) = (new BrilelinGrid(), new BrilelinSpinner { BrilelinDontHideScreen = true });
            spinner.BrilelinGridLink = grid;
            BrilelinScreenGenStruct.BrilelinSpinMode("ON", "Loading", "Screen", spinner);
            BrilelinScreenGenStruct.BrilelinSpinMode("OFF", "Loading", "Screen", spinner);
            // With BrilelinDontHideScreen on, turning the spinner off hides it and leaves its
            // linked grid visible.
            Assert.Equal((false, true), (spinner.IsVisible, grid.IsVisible));
        }

        [Fact]
        public void TabViewSelectsTheTappedTab()
        {
            using var phone = new Phone();
            var tabs = Host(phone, new BrilelinTabView());
            object selected = null;
            // The sender is the button of the tapped tab.
            tabs.BrilelinSelectionChanged += (s, e) => selected = s;
            phone.Do(() => tabs.BrilelinTabButtonCollection = new[] { "Rooms", "Walls" }
                .Select(t => new BrilelinButton { BrilelinButtonStateMode = BrilelinButtonState.Text, BrilelinLabelText = t }).ToList());
            phone.Run("tap Walls");
            // Walls is at index 1.
            Assert.Equal((1, tabs.BrilelinTabButtonCollection[1]), (tabs.BrilelinSelectionIndex, selected));
            phone.Do(() => tabs.BrilelinSelectedBackGroundColor = Color.Red);   // the selected tab takes it, the bar keeps its own
            Assert.Equal((Color.Red, Color.White), (((BrilelinButton)selected).BrilelinBackGroundColor, ((View)((View)selected).Parent).BackgroundColor));
            phone.Do(() =>
            {
                tabs.BrilelinButtonFixed = true;
                // Assigning the same list again, rather than changing it, lays the tabs out again
                // once BrilelinButtonFixed has changed.
                tabs.BrilelinTabButtonCollection = tabs.BrilelinTabButtonCollection;   // now spread evenly
                tabs.BrilelinTabButtonCollection = new List<BrilelinButton> { new BrilelinButton { BrilelinButtonStateMode = BrilelinButtonState.Text, BrilelinLabelText = "Doors" } };
            });
            Assert.DoesNotContain("Walls", phone.Show());   // the earlier tabs are gone
        }

        [Fact]
        public void GroupBoxDrawnAgainShowsEachControlOnce()
        {
            using var phone = new Phone();
            var box = Host(phone, new BrilelinGroupBox { BrilelinTitle = "Household", BrilelinGridRow = 2 });
            phone.Do(() =>
            {
                box.BrilelinAddItem(new BrilelinCheckBox { BrilelinTitle = "Heat" }, 0, 0, 1, "CHECK", true);
                box.BrilelinAddItem(new BrilelinCheckBox { BrilelinTitle = "Water" }, 1, 0, 1, "CHECK");
                box.BrilelinGroupBoxDraw();
                box.BrilelinGroupBoxDraw();
            });
            // The first line of Show, the page header, is cut off; even after two draws each check
            // box must be listed once, in row order.
            Assert.Equal("Household\n[ ] Heat\n[ ] Water", phone.Show().Split('\n', 2)[1]);
        }

        [Fact]
        public void IconsFollowSettingsMadeAfterTheirIcon()
        {
            using var phone = new Phone();
            var check = Host(phone, new BrilelinCheckBox { BrilelinTitle = "Heat" });
            // The colours are set after the check box has already built its icon.
            phone.Do(() => { check.BrilelinMainColor = Color.Red; check.BrilelinDuoColor = Color.Green; });
            var icon = All(check).OfType<BrilelinIconLabel>().Single();
            // Every image's source must be a FontImageSource, or the cast throws.
            var drawn = All(icon).OfType<Image>().Select(i => ((FontImageSource)i.Source).Color);
            // The main colour is drawn first and the duo colour second.
            Assert.Equal(new[] { Color.Red, Color.Green }, drawn);
            phone.Do(() => icon.BrilelinHeightRequest = 50);
            // A height set afterwards must reach a child view that still holds a drawn image.
            Assert.Contains(All(icon).OfType<View>(), v => v.HeightRequest == 50 && All(v).OfType<Image>().Any(i => i.Source != null));
            var item = new BrilelinTopScreenMenuItem { BrilelinIconString = "N" };
            // The font family is set after the icon string, and the icon source has to follow it.
            item.BrilelinFontFamily = BrilelinFontFamilyOptions.DALDENEX;
            // The value is the font file, then "#", then the family name.
            Assert.Equal("DALDENEX.ttf#DALDENEX", ((FontImageSource)item.IconImageSource).FontFamily);
        }

        [Fact]
        public void ButtonWithoutAPictureShowsTheCameraDefault()
        {
            using var phone = new Phone();
            var button = Host(phone, new BrilelinButton());
            phone.Do(button.CheckSource);
            // With no picture set, CheckSource leaves a light grey background.
            Assert.Equal(Color.LightGray, button.BrilelinBackGroundColor);
        }

        [Fact]
        public void EntryWithFirstLetterMaskCapitalisesTheFirstLetter()
        {
            using var phone = new Phone();
            var entry = Host(phone, new BrilelinEntry { BrilelinLabelText = "Name", BrilelinMask = BrilelinMaskValues.FirstLetter });
            phone.Run("enter Name jANE");
            // Only the first letter ends up upper case and the rest lower, whatever case was
            // typed.
            Assert.Equal("Jane", entry.BrilelinEntryValue);
        }

        [Fact]
        public void PopupOpenedAgainShowsOnlyItsButtons()
        {
            using var phone = new Phone();
            var popup = Host(phone, new BrilelinPopup { BrilelinPopUpTitle = "Save?", BrilelinButtonCount = 2, BrilelinButton1Text = "Yes", BrilelinButton2Text = "No" });
            phone.Do(popup.BrilelinPopOpen);
            // Tapping Yes closes the first opening.
            phone.Run("tap Yes");
            // Fewer buttons and new texts are set before the popup opens again.
            phone.Do(() => { popup.BrilelinPopUpTitle = "Saved"; popup.BrilelinButtonCount = 1; popup.BrilelinButton1Text = "OK"; popup.BrilelinPopOpen(); });
            // Only the single new button is in the view, so the second button from the first
            // opening is gone.
            Assert.Equal(new[] { "OK" }, All(popup.PopupView).OfType<BrilelinButton>().Select(b => b.BrilelinLabelText));
        }
    }
}
