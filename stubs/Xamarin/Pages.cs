// Stand-in for Xamarin.Forms (no registry serves it here): pages, navigation stacks with Appearing/Disappearing, alerts, platform configuration.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>
    /// Pages track whether they are shown, so SendAppearing and SendDisappearing run OnAppearing or
    /// OnDisappearing and the event once per change. A NavigationPage keeps its pages in Stack with
    /// the root first and passes appearing, disappearing and the back button to the top page; Push
    /// and Pop switch the shown page only while the NavigationPage is itself shown. NavigationProxy
    /// finds the nearest NavigationPage among an element's parents and keeps modals in the
    /// application's list, hiding the page beneath each pushed modal and showing it again after a
    /// pop.
    /// </summary>
    public class Page : VisualElement
    {
        // (title, message, accept, cancel) -> answer; when null every alert answers true.
        public static Func<string, string, string, string, Task<bool>> AlertRequested;
        private protected bool shown;
        public Page() { ToolbarItems = new ElementList<ToolbarItem>(this); }
        public string Title { get; set; }
        public IList<ToolbarItem> ToolbarItems { get; }
        public event EventHandler Appearing, Disappearing;
        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }

        public virtual void SendAppearing()
        {
            if (shown) return;
            shown = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        public virtual void SendDisappearing()
        {
            if (!shown) return;
            shown = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        public virtual bool SendBackButtonPressed() => false;
        /// <summary>
        /// Unlike Xamarin.Forms, where this task ends when the user dismisses the alert, here it
        /// ends with the handler's task, with null passed as accept, or at once without a handler.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel) => AlertRequested?.Invoke(title, message, null, cancel) ?? Task.FromResult(true);
        public IPlatformElementConfiguration<T, Page> On<T>() where T : IConfigPlatform => new PlatformElementConfiguration<T, Page>(this);
    }

    public class TemplatedPage : Page { }

    public class ContentPage : TemplatedPage
    {
        View content;
        public View Content { get => content; set => content = Adopt(content, value); }
        public override IReadOnlyList<Element> LogicalChildren => content == null ? [] : [content];
    }

    public class FlyoutPage : Page { public bool IsPresented { get; set; } }
    public class MasterDetailPage : FlyoutPage { }

    public class NavigationPage : Page
    {
        internal readonly List<Page> Stack = new();
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.Create("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public NavigationPage(Page root) { Stack.Add(Adopt(null, root)); }
        public Page CurrentPage => Stack[^1];
        public override IReadOnlyList<Element> LogicalChildren => Stack;
        public override void SendAppearing() { base.SendAppearing(); CurrentPage.SendAppearing(); }
        public override void SendDisappearing() { CurrentPage.SendDisappearing(); base.SendDisappearing(); }
        public override bool SendBackButtonPressed() => CurrentPage.SendBackButtonPressed() || (Stack.Count > 1 && Pop() != null);

        internal void Push(Page page)
        {
            var old = CurrentPage;
            Stack.Add(Adopt(null, page));
            if (shown) { old.SendDisappearing(); page.SendAppearing(); }
        }

        // The root page is never popped: null is returned instead.
        internal Page Pop()
        {
            if (Stack.Count < 2) return null;
            var page = CurrentPage;
            Stack.RemoveAt(Stack.Count - 1);
            if (shown) { page.SendDisappearing(); CurrentPage.SendAppearing(); }
            page.Parent = null;
            return page;
        }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
    }

    // Navigation of an element: the nearest NavigationPage above it, and the application's modal stack.
    sealed class NavigationProxy : INavigation
    {
        static readonly List<Page> orphanModals = new();
        readonly Element owner;
        public NavigationProxy(Element owner) { this.owner = owner; }
        static List<Page> Modals => Application.Current?.Modals ?? orphanModals;

        NavigationPage Nav
        {
            get { for (var e = owner; e != null; e = e.Parent) if (e is NavigationPage n) return n; return null; }
        }

        NavigationPage Host => Nav ?? throw new InvalidOperationException("PushAsync and PopAsync need the page to be inside a NavigationPage.");
        static Page Top => Modals.Count > 0 ? Modals[^1] : Application.Current?.MainPage;
        public IReadOnlyList<Page> NavigationStack => Nav?.Stack.AsReadOnly() ?? (IReadOnlyList<Page>)Array.Empty<Page>();
        public IReadOnlyList<Page> ModalStack => Modals.AsReadOnly();
        public Task PushAsync(Page page) { Host.Push(page); return Task.CompletedTask; }
        public Task<Page> PopAsync() => Task.FromResult(Host.Pop());

        public Task PushModalAsync(Page page)
        {
            Top?.SendDisappearing();
            page.Parent = Application.Current;
            Modals.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            if (Modals.Count == 0) throw new InvalidOperationException("PopModalAsync failed because the modal stack is empty.");
            var page = Modals[^1];
            Modals.RemoveAt(Modals.Count - 1);
            page.SendDisappearing();
            page.Parent = null;
            Top?.SendAppearing();
            return Task.FromResult(page);
        }
    }

    public interface IConfigPlatform { }
    public interface IPlatformElementConfiguration<out TPlatform, out TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        TElement Element { get; }
    }

    sealed class PlatformElementConfiguration<TPlatform, TElement>(TElement element) : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        public TElement Element => element;
    }

    // Reached by On<iOS>().SetUseSafeArea(true) with or without the iOSSpecific using (iOSSpecific.Page's method is not an extension, so both never compete).
    public static class PlatformConfigurationExtensions
    {
        public static IPlatformElementConfiguration<PlatformConfiguration.iOS, Page> SetUseSafeArea(this IPlatformElementConfiguration<PlatformConfiguration.iOS, Page> config, bool value) =>
            PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(config, value);
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class iOS : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public static class Page
    {
        // Nothing is laid out, so the safe area changes nothing.
        public static IPlatformElementConfiguration<iOS, Forms.Page> SetUseSafeArea(IPlatformElementConfiguration<iOS, Forms.Page> config, bool value) => config;
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific { internal static class Placeholder { } }
namespace Xamarin.Forms.Xaml { internal static class Placeholder { } }
