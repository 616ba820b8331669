// Stand-in for Xamarin.Forms (no registry serves it here): bindable objects, bindings, elements, value types, Device, Application.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms;

public sealed class BindableProperty
{
    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
    public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
    public string PropertyName { get; private init; }
    public Type ReturnType { get; private init; }
    public object DefaultValue { get; private init; }
    internal ValidateValueDelegate Validate;
    internal BindingPropertyChangedDelegate Changed;

    /// <summary>
    /// defaultBindingMode is accepted but stored nowhere. Bindings in this stub flow only from the
    /// BindingContext to the target, so a TwoWay binding never writes a changed target value back
    /// to its source as it does in Xamarin.Forms.
    /// </summary>
    public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
        BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null) =>
        new() { PropertyName = propertyName, ReturnType = returnType, Validate = validateValue, Changed = propertyChanged,
            DefaultValue = defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null) };
}

public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

public abstract class BindingBase { }

// Path binding against the BindingContext (plain properties, DataRowView columns via TypeDescriptor, DataRow columns).
public sealed class Binding : BindingBase
{
    public string Path { get; set; }
    public Binding(string path) { Path = path; }
    internal object Evaluate(object v)
    {
        if (Path != ".")
            foreach (var part in Path.Split('.'))
                v = v is DataRow r ? (r.Table.Columns.Contains(part) ? r[part] : null) : v == null ? null : TypeDescriptor.GetProperties(v)[part]?.GetValue(v);
        return v is DBNull ? null : v;
    }
}

public abstract class BindableObject
{
    readonly Dictionary<BindableProperty, object> values = new();
    readonly Dictionary<BindableProperty, Binding> bindings = new();
    object context; bool contextSet;

    public object GetValue(BindableProperty property) => values.TryGetValue(property, out var v) ? v : property.DefaultValue;

    /// <summary>
    /// No PropertyChanging or PropertyChanged event is raised here, unlike Xamarin.Forms'
    /// BindableObject, so only the property's own propertyChanged callback sees a change. A value
    /// of any type is stored without the conversion or type check Xamarin.Forms applies before
    /// storing.
    /// </summary>
    public void SetValue(BindableProperty property, object value)
    {
        if (property.Validate != null && !property.Validate(this, value)) throw new ArgumentException($"Value is invalid for {property.PropertyName}", nameof(value));
        var old = GetValue(property);
        values[property] = value;
        if (!Equals(old, value)) property.Changed?.Invoke(this, old, value);
    }

    public void SetBinding(BindableProperty targetProperty, BindingBase binding)
    {
        bindings[targetProperty] = (Binding)binding;
        Apply(targetProperty, (Binding)binding);
    }

    // Inherited from the parent element unless set on this object.
    public object BindingContext
    {
        get => contextSet ? context : (this as Element)?.Parent?.BindingContext;
        set { context = value; contextSet = true; ApplyBindings(); }
    }

    // Nothing is applied while there is no BindingContext.
    void Apply(BindableProperty p, Binding b)
    {
        if (BindingContext == null) return;
        var v = b.Evaluate(BindingContext);
        var t = Nullable.GetUnderlyingType(p.ReturnType) ?? p.ReturnType;
        SetValue(p, v == null ? p.DefaultValue : t.IsInstanceOfType(v) ? v : t == typeof(string) ? Convert.ToString(v, CultureInfo.CurrentCulture) : Convert.ChangeType(v, t, CultureInfo.CurrentCulture));
    }

    internal void ApplyBindings()
    {
        foreach (var kv in bindings.ToArray()) Apply(kv.Key, kv.Value);
        if (this is Element e)
            foreach (var child in e.LogicalChildren)
                if (!child.contextSet) child.ApplyBindings();
    }
}

public class Element : BindableObject
{
    Element parent;
    public Element Parent
    {
        get => parent;
        set { var old = BindingContext; parent = value; if (!Equals(old, BindingContext)) ApplyBindings(); }
    }

    // Every element below this one (layout children, Content, pages); other stand-ins override it too.
    public virtual IReadOnlyList<Element> LogicalChildren => Array.Empty<Element>();

    // Sets the parent of a new child element and clears it on the old one; returns the new one.
    protected T Adopt<T>(T old, T value) where T : Element
    {
        if (old != null && old != value && old.Parent == this) old.Parent = null;
        if (value != null) value.Parent = this;
        return value;
    }
}

// Collection of child elements that keeps Parent in step.
internal class ElementList<T> : Collection<T> where T : Element
{
    readonly Element owner;
    public ElementList(Element owner) { this.owner = owner; }
    // As in Xamarin.Forms, a child already in the collection is not added twice.
    protected override void InsertItem(int index, T item) { if (Contains(item)) return; base.InsertItem(index, item); item.Parent = owner; }
    protected override void SetItem(int index, T item) { Orphan(this[index]); base.SetItem(index, item); item.Parent = owner; }
    protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); Orphan(item); }
    protected override void ClearItems() { var items = this.ToList(); base.ClearItems(); items.ForEach(Orphan); }
    // A child that has since been added elsewhere keeps its new parent.
    void Orphan(T item) { if (item.Parent == owner) item.Parent = null; }
}

public abstract class ElementTemplate
{
    internal Func<object> LoadTemplate;
    public object CreateContent() => LoadTemplate();
}

public class DataTemplate : ElementTemplate
{
    public DataTemplate(Func<object> loadTemplate) { LoadTemplate = loadTemplate; }
}

public record struct Color(double R, double G, double B, double A)
{
    public static readonly Color Default = new(-1, -1, -1, -1), Accent = FromHex("#FF33B5E5"), Transparent = FromRgba(255, 255, 255, 0),
        White = FromHex("#FFFFFF"), Black = FromHex("#000000"), Red = FromHex("#FF0000"), Green = FromHex("#008000"), Blue = FromHex("#0000FF"),
        Gray = FromHex("#808080"), DarkGray = FromHex("#A9A9A9"), LightGray = FromHex("#D3D3D3"), Silver = FromHex("#C0C0C0"), CornflowerBlue = FromHex("#6495ED");
    public bool IsDefault => this == Default;
    public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
    public static Color FromRgba(int r, int g, int b, int a) => new(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

    // "#RGB", "#ARGB", "#RRGGBB" or "#AARRGGBB" ('#' optional); anything else gives Default.
    public static Color FromHex(string hex)
    {
        hex = hex?.TrimStart('#') ?? "";
        if (hex.Length is 3 or 4) hex = string.Concat(hex.Select(c => $"{c}{c}"));
        if (hex.Length == 6) hex = "FF" + hex;
        if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) return Default;
        return FromRgba((int)(v >> 16) & 255, (int)(v >> 8) & 255, (int)v & 255, (int)(v >> 24));
    }
}

public record struct Thickness(double Left, double Top, double Right, double Bottom)
{
    public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
    public static implicit operator Thickness(double uniformSize) => new(uniformSize);
}

public enum GridUnitType { Absolute, Star, Auto }
public record struct GridLength(double Value, GridUnitType GridUnitType)
{
    public static implicit operator GridLength(double absoluteValue) => new(absoluteValue, GridUnitType.Absolute);
}

public enum LayoutAlignment { Start, Center, End, Fill }
public record struct LayoutOptions(LayoutAlignment Alignment, bool Expands)
{
    public static readonly LayoutOptions Start = new(LayoutAlignment.Start, false), Center = new(LayoutAlignment.Center, false),
        End = new(LayoutAlignment.End, false), Fill = new(LayoutAlignment.Fill, false), StartAndExpand = new(LayoutAlignment.Start, true),
        CenterAndExpand = new(LayoutAlignment.Center, true), EndAndExpand = new(LayoutAlignment.End, true), FillAndExpand = new(LayoutAlignment.Fill, true);
}

public record struct Rectangle(double X, double Y, double Width, double Height);

public enum TextAlignment { Start, Center, End }
public enum FontAttributes { None, Bold, Italic }
public enum TextType { Text, Html }
public enum Aspect { AspectFit, AspectFill, Fill }
public enum StackOrientation { Vertical, Horizontal }
public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }
public enum ScrollBarVisibility { Default, Always, Never }
public enum ScrollToPosition { MakeVisible, Start, Center, End }
public enum ToolbarItemOrder { Default, Primary, Secondary }
[Flags] public enum AbsoluteLayoutFlags { None = 0, XProportional = 1, YProportional = 2, WidthProportional = 4, HeightProportional = 8, PositionProportional = 3, SizeProportional = 12, All = 15 }

public sealed record Keyboard(string Name)
{
    public static readonly Keyboard Default = new("Default"), Numeric = new("Numeric"), Text = new("Text"), Telephone = new("Telephone");
}

public static class Device
{
    public const string iOS = "iOS", Android = "Android", UWP = "UWP";
    /// <summary>
    /// Settable and starts as Android in this stub, while in Xamarin.Forms it is read-only and
    /// reports the platform the app runs on.
    /// </summary>
    public static string RuntimePlatform { get; set; } = Android;

    // Repeats every interval while callback returns true; runs on the SynchronizationContext current at the call, if any.
    public static void StartTimer(TimeSpan interval, Func<bool> callback)
    {
        // Xamarin.Forms always runs the callback on the main thread. This stub posts it to the
        // context that is current at the call, and with no context it runs the callback on a
        // thread-pool timer thread.
        var context = SynchronizationContext.Current;
        Timer timer = null;
        void Tick(object _) { if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan); else timer.Dispose(); }
        timer = new Timer(_ => { if (context != null) context.Post(Tick, null); else Tick(null); });
        timer.Change(interval, Timeout.InfiniteTimeSpan);
    }
}

public class Application : Element
{
    Page mainPage;
    internal readonly List<Page> Modals = new();
    public Application() { Current = this; }
    public static Application Current { get; set; }

    // Showing a new main page hides the old one.
    public Page MainPage
    {
        get => mainPage;
        set { mainPage?.SendDisappearing(); Adopt(mainPage, mainPage = value); value?.SendAppearing(); }
    }

    public override IReadOnlyList<Element> LogicalChildren => new Page[] { mainPage }.Concat(Modals).Where(p => p != null).ToList();
}

public class Easing { }

public static class ViewExtensions
{
    // Nothing is animated: the final value is set at once; false = not cancelled.
    public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
    {
        view.Scale = scale;
        return Task.FromResult(false);
    }
}
