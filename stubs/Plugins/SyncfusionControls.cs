// Stand-in for Syncfusion Essential Studio for Xamarin.Forms (not served here): buttons, radio group, picker, calendar, schedule, image editor, busy indicator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SkiaSharp;
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    public class SfBorder : ContentView
    {
        public Thickness CornerRadius { get; set; }
    }
}

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// Unlike Syncfusion's SfButton, this one has no Text, Command or CommandParameter property.
    /// Its properties are plain ones rather than bindable properties, so they cannot be bound.
    /// </summary>
    public class SfButton : Syncfusion.XForms.Border.SfBorder
    {
        public ImageSource BackgroundImage { get; set; }
        public Color BorderColor { get; set; } = Color.Default;
        public double BorderWidth { get; set; }
        public double FontSize { get; set; } = 14;
        public Color TextColor { get; set; } = Color.Default;
        public TextAlignment HorizontalTextAlignment { get; set; } = TextAlignment.Center;
        public TextAlignment VerticalTextAlignment { get; set; } = TextAlignment.Center;
        public event EventHandler Clicked;

        // Host: a tap on the button.
        public void SendClicked() { if (IsEnabled) Clicked?.Invoke(this, EventArgs.Empty); }
    }

    public class StateChangedEventArgs : EventArgs { public bool? IsChecked { get; internal set; } }

    public class ToggleButton : View
    {
        bool? isChecked = false;
        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public Color CheckedColor { get; set; } = Color.Default;
        public Color UncheckedColor { get; set; } = Color.Default;
        public event EventHandler<StateChangedEventArgs> StateChanged;

        public bool? IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                OnChecked();
                StateChanged?.Invoke(this, new StateChangedEventArgs { IsChecked = value });
            }
        }

        private protected virtual void OnChecked() { }

        // Host: a tap on the button (toggles it; a radio button only gets checked).
        public virtual void SendClicked() { if (IsEnabled) IsChecked = IsChecked != true; }
    }

    public class SfRadioButton : ToggleButton
    {
        // Checking one radio button unchecks the others in the same SfRadioGroup (at any depth below it).
        private protected override void OnChecked()
        {
            if (IsChecked != true) return;
            Element g = Parent;
            while (g != null && g is not SfRadioGroup) g = g.Parent;
            if (g != null)
                foreach (var other in Below(g).OfType<SfRadioButton>().Where(r => r != this && r.IsChecked == true).ToList()) other.IsChecked = false;
        }

        static IEnumerable<Element> Below(Element e) => e.LogicalChildren.SelectMany(c => Below(c).Prepend(c));

        public override void SendClicked() { if (IsEnabled) IsChecked = true; }
    }

    public class SfRadioGroup : StackLayout { }
}

namespace Syncfusion.SfPicker.XForms
{
    public enum PickerMode { Default, Dialog }

    public class SfPicker : View
    {
        View footerView;
        // The wheels start on the first item of each column; as in Syncfusion's picker, SelectedItem stays null until a wheel is turned.
        public object ItemsSource { get; set; }
        /// <summary>
        /// Setting SelectedItem raises no event here, whereas Syncfusion's SfPicker raises
        /// SelectionChanged when the selection changes.
        /// </summary>
        public object SelectedItem { get; set; }
        public bool IsOpen { get; set; }
        public PickerMode PickerMode { get; set; }
        public object HeaderText { get; set; }
        public object ColumnHeaderText { get; set; }
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool ShowColumnHeader { get; set; }
        public double HeaderHeight { get; set; }
        public double ColumnHeaderHeight { get; set; }
        public double ItemHeight { get; set; }
        public double PickerHeight { get; set; }
        public double PickerWidth { get; set; }
        public Color HeaderBackgroundColor { get; set; } = Color.Default;
        public Color HeaderTextColor { get; set; } = Color.Default;
        public Color SelectedItemTextColor { get; set; } = Color.Default;
        public Color UnSelectedItemTextColor { get; set; } = Color.Default;
        public Color SelectionBackgroundColor { get; set; } = Color.Default;
        public View FooterView { get => footerView; set { footerView = value; if (value != null) value.Parent = this; } }

        bool Multi => (ItemsSource as IEnumerable)?.Cast<object>().Any(x => x is IEnumerable and not string) == true;

        // The picker's columns (one for a flat ItemsSource, one per inner collection otherwise).
        public IReadOnlyList<IReadOnlyList<object>> Columns =>
            ItemsSource is not IEnumerable items ? null
            : Multi ? items.Cast<IEnumerable>().Select(c => (IReadOnlyList<object>)c.Cast<object>().ToList()).ToList()
            : new[] { (IReadOnlyList<object>)items.Cast<object>().ToList() };

        // The footer shows inline (Default mode) or while the dialog is open (Dialog mode).
        public override IReadOnlyList<Element> LogicalChildren =>
            ShowFooter && footerView != null && (PickerMode == PickerMode.Default || IsOpen) ? new Element[] { footerView } : Array.Empty<Element>();

        // Host: turn the wheels to these values (one per column; matched by value or by text). SelectedItem becomes the item, or an ObservableCollection<object> of the items for several columns.
        public void SendSelect(params object[] values)
        {
            var cols = Columns ?? throw new InvalidOperationException("SfPicker has no ItemsSource");
            if (values.Length != cols.Count) throw new ArgumentException($"SfPicker has {cols.Count} column(s), {values.Length} value(s) given");
            var chosen = cols.Select((c, i) => c.FirstOrDefault(x => Equals(x, values[i]) || x?.ToString() == values[i]?.ToString())
                ?? throw new ArgumentException($"'{values[i]}' is not in column {i}")).ToList();
            SelectedItem = Multi ? new ObservableCollection<object>(chosen) : chosen[0];
        }
    }
}

namespace Syncfusion.SfCalendar.XForms
{
    /// <summary>
    /// Only SingleSelection exists here, while Syncfusion's SfCalendar also offers multiple and
    /// range selection modes.
    /// </summary>
    public enum SelectionMode { SingleSelection }

    public class MonthViewSettings
    {
        public Color CurrentMonthBackgroundColor { get; set; } = Color.Default;
        public Color CurrentMonthTextColor { get; set; } = Color.Default;
        public Color PreviousMonthBackgroundColor { get; set; } = Color.Default;
        public Color PreviousMonthTextColor { get; set; } = Color.Default;
        public Color DateSelectionColor { get; set; } = Color.Default;
        public Color SelectedDayTextColor { get; set; } = Color.Default;
        public Color TodayTextColor { get; set; } = Color.Default;
        public double DayFontSize { get; set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public List<DateTime> DateAdded { get; internal set; } = new();
        public List<DateTime> DateRemoved { get; internal set; } = new();
    }

    public class SfCalendar : View
    {
        DateTime? selected;
        public SelectionMode SelectionMode { get; set; }
        public MonthViewSettings MonthViewSettings { get; set; } = new();
        public DateTime MoveToDate { get; set; } = DateTime.Today;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public DateTime? SelectedDate
        {
            get => selected;
            set
            {
                if (selected == value) return;
                var e = new SelectionChangedEventArgs();
                if (selected is { } o) e.DateRemoved.Add(o);
                if (value is { } n) e.DateAdded.Add(n);
                selected = value;
                SelectionChanged?.Invoke(this, e);
            }
        }

        // Host: a tap on a day of the month.
        public void SendSelectDate(DateTime day) { MoveToDate = day.Date; SelectedDate = day.Date; }
    }
}

namespace Syncfusion.SfSchedule.XForms
{
    /// <summary>
    /// Only WorkWeekView is defined here, while Syncfusion's ScheduleView also has day, week, month
    /// and timeline views.
    /// </summary>
    public enum ScheduleView { WorkWeekView }

    // Names of the appointment object's properties the schedule reads.
    public class ScheduleAppointmentMapping
    {
        public string SubjectMapping { get; set; }
        public string StartTimeMapping { get; set; }
        public string EndTimeMapping { get; set; }
        public string ColorMapping { get; set; }
    }

    public class CellTappedEventArgs : EventArgs
    {
        public object Appointment { get; internal set; }
        public DateTime Datetime { get; internal set; }
    }

    public class AppointmentDragStartingEventArgs : EventArgs
    {
        public object Appointment { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class AppointmentDropEventArgs : EventArgs
    {
        public object Appointment { get; internal set; }
        public DateTime DropTime { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class SfSchedule : View
    {
        public ScheduleView ScheduleView { get; set; }
        public bool AllowAppointmentDrag { get; set; }
        public ScheduleAppointmentMapping AppointmentMapping { get; set; }
        public IEnumerable DataSource { get; set; }
        public event EventHandler<CellTappedEventArgs> CellTapped;
        public event EventHandler<AppointmentDragStartingEventArgs> AppointmentDragStarting;
        public event EventHandler<AppointmentDropEventArgs> AppointmentDrop;

        // The appointments shown (the items of DataSource).
        public IReadOnlyList<object> Appointments => DataSource?.Cast<object>().ToList() ?? new List<object>();

        // Host: a tap on a cell, on an appointment or (appointment null) on an empty time slot.
        public void SendCellTapped(object appointment, DateTime? time = null) =>
            CellTapped?.Invoke(this, new CellTappedEventArgs { Appointment = appointment, Datetime = time ?? Read<DateTime>(appointment, AppointmentMapping?.StartTimeMapping) });

        // Host: drag an appointment and drop it at dropTime. Unless cancelled, the appointment then starts at dropTime and keeps its length (through the mapped start/end properties). True when dropped.
        public bool SendAppointmentDrop(object appointment, DateTime dropTime)
        {
            if (!AllowAppointmentDrag) return false;
            var start = new AppointmentDragStartingEventArgs { Appointment = appointment };
            AppointmentDragStarting?.Invoke(this, start);
            if (start.Cancel) return false;
            var drop = new AppointmentDropEventArgs { Appointment = appointment, DropTime = dropTime };
            AppointmentDrop?.Invoke(this, drop);
            if (drop.Cancel) return false;
            var m = AppointmentMapping;
            var length = Read<DateTime>(appointment, m?.EndTimeMapping) - Read<DateTime>(appointment, m?.StartTimeMapping);
            Write(appointment, m?.StartTimeMapping, dropTime);
            Write(appointment, m?.EndTimeMapping, dropTime + length);
            return true;
        }

        static T Read<T>(object o, string name) => o?.GetType().GetProperty(name ?? "")?.GetValue(o) is T v ? v : default;
        static void Write(object o, string name, object value) { var p = o?.GetType().GetProperty(name ?? ""); if (p?.CanWrite == true) p.SetValue(o, value); }
    }
}

namespace Syncfusion.SfImageEditor.XForms
{
    public class ToolbarSettings { public bool IsVisible { get; set; } = true; }

    public class ImageSavingEventArgs : EventArgs
    {
        public Stream Stream { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class ImageSavedEventArgs : EventArgs { public string Location { get; internal set; } }

    public class SfImageEditor : View
    {
        public ImageSource Source { get; set; }
        public bool EnableZooming { get; set; } = true;
        public ToolbarSettings ToolbarSettings { get; } = new();
        public event EventHandler<ImageSavingEventArgs> ImageSaving;
        public event EventHandler<ImageSavedEventArgs> ImageSaved;
        /// <summary>
        /// Quarter turns are the only edit kept here, and nothing is redrawn on screen.
        /// Syncfusion's editor also crops, flips and adds text and shapes, and this stub does none
        /// of these.
        /// </summary>
        int turns;

        // The toolbar's rotate: a quarter turn clockwise of the image being edited.
        public void Rotate() => turns = (turns + 1) % 4;

        // The save button: the edited image (the Source, decoded, turned and encoded as PNG with SkiaSharp) goes to ImageSaving; unless cancelled there it is written to <app data>/Pictures and ImageSaved gives its location.
        public void Save()
        {
            byte[] png;
            var bitmap = SKBitmap.Decode(SourceBytes()) ?? throw new InvalidOperationException("SfImageEditor: the Source is not an image");
            for (int t = 0; t < turns; t++)
            {
                var turned = new SKBitmap(bitmap.Height, bitmap.Width);
                using (var canvas = new SKCanvas(turned)) { canvas.Translate(turned.Width, 0); canvas.RotateDegrees(90); canvas.DrawBitmap(bitmap, 0, 0); }
                bitmap.Dispose();
                bitmap = turned;
            }
            using (bitmap)
            using (var image = SKImage.FromBitmap(bitmap))
            using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
                png = data.ToArray();
            var saving = new ImageSavingEventArgs { Stream = new MemoryStream(png) };
            ImageSaving?.Invoke(this, saving);
            if (saving.Cancel) return;
            // Saved images go to a Pictures folder under the app data folder and get a random
            // name, while Syncfusion's editor saves to the device's picture gallery.
            var dir = Path.Combine(XamStorage.AppData.Dir, "Pictures");
            Directory.CreateDirectory(dir);
            var location = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(location, png);
            ImageSaved?.Invoke(this, new ImageSavedEventArgs { Location = location });
        }

        // A relative file name is looked up in the app's data folder when it is not found as given.
        byte[] SourceBytes()
        {
            switch (Source)
            {
                case FileImageSource f:
                    var p = File.Exists(f.File) ? f.File
                        : Path.Combine(XamStorage.AppData.Dir, f.File ?? "");
                    return File.ReadAllBytes(p);
                case StreamImageSource s:
                    using (var src = s.Stream()) using (var m = new MemoryStream()) { src.CopyTo(m); return m.ToArray(); }
                default:
                    throw new InvalidOperationException("SfImageEditor has no file or stream Source");
            }
        }
    }
}

namespace Syncfusion.SfBusyIndicator.XForms
{
    public class SfBusyIndicator : View
    {
        /// <summary>
        /// IsBusy only holds a value here; nothing is drawn or animated, unlike Syncfusion's
        /// indicator.
        /// </summary>
        public bool IsBusy { get; set; }
        public string Title { get; set; }
        public double TextSize { get; set; }
        public double ViewBoxWidth { get; set; }
        public double ViewBoxHeight { get; set; }
    }
}
