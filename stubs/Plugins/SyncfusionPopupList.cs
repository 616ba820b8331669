// Stand-in for Syncfusion Essential Studio for Xamarin.Forms (not served here): SfPopupLayout and SfListView, built from the app's DataTemplates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public class PopupStyle
    {
        public double CornerRadius { get; set; }
        public Color HeaderBackgroundColor { get; set; } = Color.Default;
        public FontAttributes HeaderFontAttribute { get; set; }
        public double HeaderFontSize { get; set; }
        public TextAlignment HeaderTextAlignment { get; set; }
        public Color HeaderTextColor { get; set; } = Color.Default;
    }

    public class PopupView : View
    {
        List<Element> shown = new();
        public PopupStyle PopupStyle { get; } = new();
        public DataTemplate HeaderTemplate { get; set; }
        public DataTemplate ContentTemplate { get; set; }
        public DataTemplate FooterTemplate { get; set; }
        public bool ShowHeader { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        /// <summary>
        /// ShowCloseButton is stored but no close button is built, while Syncfusion puts a close
        /// button in the popup's header that dismisses the popup.
        /// </summary>
        public bool ShowCloseButton { get; set; }
        public string HeaderTitle { get; set; }

        // While the popup is open: the views its header, content and footer templates made (each run once per opening;
        // header and footer only when ShowHeader / ShowFooter).
        public override IReadOnlyList<Element> LogicalChildren => shown;

        internal void Build()
        {
            // Build runs only the templates, so HeaderTitle appears in no view of this stub, while
            // Syncfusion shows HeaderTitle as the header when no HeaderTemplate is given; the
            // example host reads HeaderTitle directly instead.
            shown = new[] { ShowHeader ? HeaderTemplate : null, ContentTemplate, ShowFooter ? FooterTemplate : null }
                .Select(t => t?.CreateContent() as Element).Where(v => v != null).ToList();
            foreach (var v in shown) v.Parent = this;
        }

        internal void Clear()
        {
            foreach (var v in shown) if (v.Parent == this) v.Parent = null;
            shown = new();
        }
    }

    public class SfPopupLayout : Layout<View>
    {
        static readonly List<SfPopupLayout> open = new();
        bool isOpen;

        // Host: the popups now open, oldest first (an open popup need not be in any page's tree).
        public static IReadOnlyList<SfPopupLayout> OpenPopups => open.ToList();

        public SfPopupLayout() { PopupView = new PopupView { Parent = this }; }
        public PopupView PopupView { get; }
        public bool StaysOpen { get; set; }
        public event EventHandler Opened, Closed;

        public bool IsOpen
        {
            get => isOpen;
            set
            {
                if (isOpen == value) return;
                isOpen = value;
                if (value) { PopupView.Build(); open.Add(this); Opened?.Invoke(this, EventArgs.Empty); }
                else { open.Remove(this); PopupView.Clear(); Closed?.Invoke(this, EventArgs.Empty); }
            }
        }

        /// <summary>
        /// isFullScreen is ignored here, while Syncfusion's Show(true) opens the popup over the
        /// full screen; both Show and Dismiss only flip IsOpen.
        /// </summary>
        public void Show(bool isFullScreen = false) => IsOpen = true;
        public void Dismiss() => IsOpen = false;

        // Host: a tap outside the popup; it closes unless StaysOpen.
        public void SendTapOutside() { if (!StaysOpen) IsOpen = false; }

        public override IReadOnlyList<Element> LogicalChildren => isOpen ? base.LogicalChildren.Append(PopupView).ToList() : base.LogicalChildren;
    }
}

namespace Syncfusion.ListView.XForms
{
    public enum AutoFitMode { Height, DynamicHeight }
    public enum SelectionMode { None }
    public enum SwipeDirection { Left, Right }

    public class ListViewLoadedEventArgs : EventArgs { }
    public class ItemTappedEventArgs : EventArgs { public object ItemData { get; internal set; } }
    public class SwipeStartedEventArgs : EventArgs
    {
        public object ItemData { get; internal set; }
        public SwipeDirection SwipeDirection { get; internal set; }
        public bool Cancel { get; set; }
    }
    public class SwipeEndedEventArgs : EventArgs
    {
        public object ItemData { get; internal set; }
        public SwipeDirection SwipeDirection { get; internal set; }
        public double SwipeOffset { get; set; }
    }

    public class SfListView : Grid
    {
        object itemsSource;
        List<object> shownItems = new();
        List<View> shownViews = new();
        DataTemplate shownTemplate;
        View swipeView;

        public object ItemsSource
        {
            get => itemsSource;
            set { itemsSource = value; Loaded?.Invoke(this, new ListViewLoadedEventArgs()); }
        }
        public DataTemplate ItemTemplate { get; set; }
        public DataTemplate LeftSwipeTemplate { get; set; }
        public DataTemplate RightSwipeTemplate { get; set; }
        public AutoFitMode AutoFitMode { get; set; }
        public SelectionMode SelectionMode { get; set; }
        public Color SelectionBackgroundColor { get; set; } = Color.Default;
        public bool AllowSwiping { get; set; }
        public double SwipeOffset { get; set; }
        public double SwipeThreshold { get; set; }
        public event EventHandler<ListViewLoadedEventArgs> Loaded;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SwipeStartedEventArgs> SwipeStarted;
        public event EventHandler<SwipeEndedEventArgs> SwipeEnded;

        // The items now in ItemsSource (a DataTable gives its DataRowViews).
        public IReadOnlyList<object> Items =>
            ((ItemsSource as IListSource)?.GetList() ?? ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        // One view per item, made by ItemTemplate with the item as BindingContext; kept while the item stays at its place.
        public IReadOnlyList<View> ItemViews
        {
            get
            {
                var items = Items;
                if (shownTemplate != ItemTemplate) { shownItems.Clear(); shownTemplate = ItemTemplate; }
                var views = new List<View>();
                for (int i = 0; i < items.Count; i++)
                {
                    if (i < shownItems.Count && Equals(shownItems[i], items[i])) { views.Add(shownViews[i]); continue; }
                    var v = ItemTemplate?.CreateContent() as View ?? new Label { Text = items[i]?.ToString() };
                    v.BindingContext = items[i];
                    v.Parent = this;
                    views.Add(v);
                }
                shownItems = items.ToList();
                return shownViews = views;
            }
        }

        // Layout children, then the item views, then the swipe view of a swiped item.
        public override IReadOnlyList<Element> LogicalChildren =>
            base.LogicalChildren.Concat(ItemViews).Concat(swipeView == null ? Array.Empty<View>() : new[] { swipeView }).ToList();

        // Host: a tap on an item.
        public void SendItemTapped(object item) => ItemTapped?.Invoke(this, new ItemTappedEventArgs { ItemData = item });

        // Host: a finger swipes the item (Right shows LeftSwipeTemplate, Left shows RightSwipeTemplate) by offset (default SwipeOffset, a full swipe). False when swiping is off or SwipeStarted cancelled it.
        public bool SendSwipe(object item, SwipeDirection direction, double? offset = null)
        {
            if (!AllowSwiping) return false;
            var started = new SwipeStartedEventArgs { ItemData = item, SwipeDirection = direction };
            SwipeStarted?.Invoke(this, started);
            if (started.Cancel) return false;
            swipeView = (direction == SwipeDirection.Right ? LeftSwipeTemplate : RightSwipeTemplate)?.CreateContent() as View;
            if (swipeView != null) { swipeView.BindingContext = item; swipeView.Parent = this; }
            SwipeEnded?.Invoke(this, new SwipeEndedEventArgs { ItemData = item, SwipeDirection = direction, SwipeOffset = offset ?? SwipeOffset });
            return true;
        }

        /// <summary>
        /// canAnimate is ignored and the swipe view is dropped at once, while Syncfusion can
        /// animate the item back into place.
        /// </summary>
        public void ResetSwipe(bool canAnimate = true) => swipeView = null;
    }
}

namespace Syncfusion.SfPopupLayout.XForms { internal static class Placeholder { } }
namespace Syncfusion.XForms.Popup { internal static class Placeholder { } }
namespace Syncfusion.XForms.ListView { internal static class Placeholder { } }
namespace Syncfusion.XForms.Calendar { internal static class Placeholder { } }
namespace Syncfusion.Data.Extensions { internal static class Placeholder { } }
