// Stand-in for Xamarin.Forms (no registry serves it here): layouts keep their children and content; nothing is measured or drawn.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms;

/// <summary>
/// Layouts hold their children and single content: Layout&lt;T&gt; builds its child list on first
/// use through NewChildren, which Grid overrides so Children also takes cell positions. Those
/// positions are written to the child as Column, Row and span values before it is added.
/// ContentView, Frame and ScrollView keep one Content set through Adopt, and each LogicalChildren
/// reports what that layout holds.
/// </summary>
public abstract class Layout : View
{
    public Thickness Padding { get; set; }
    public bool IsClippedToBounds { get; set; }
}

public abstract class Layout<T> : Layout where T : View
{
    IList<T> children;
    public IList<T> Children => children ??= NewChildren();
    private protected virtual IList<T> NewChildren() => new ElementList<T>(this);
    public override IReadOnlyList<Element> LogicalChildren => (IReadOnlyList<T>)Children;
}

public class StackLayout : Layout<View>
{
    public StackOrientation Orientation { get; set; }
    public double Spacing { get; set; } = 6;
}

public class FlexLayout : Layout<View> { }

public class AbsoluteLayout : Layout<View>
{
    public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.Create("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, AutoSize, AutoSize));
    public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.Create("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout));
    public static double AutoSize => -1;
    public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
    public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
}

public sealed class RowDefinition : BindableObject { public GridLength Height { get; set; } = new(1, GridUnitType.Star); }
public sealed class ColumnDefinition : BindableObject { public GridLength Width { get; set; } = new(1, GridUnitType.Star); }
public class DefinitionCollection<T> : List<T> where T : BindableObject { }
public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition> { }
public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition> { }

public class Grid : Layout<View>
{
    public static readonly BindableProperty RowProperty = BindableProperty.Create("Row", typeof(int), typeof(Grid));
    public static readonly BindableProperty ColumnProperty = BindableProperty.Create("Column", typeof(int), typeof(Grid));
    public static readonly BindableProperty RowSpanProperty = BindableProperty.Create("RowSpan", typeof(int), typeof(Grid), 1);
    public static readonly BindableProperty ColumnSpanProperty = BindableProperty.Create("ColumnSpan", typeof(int), typeof(Grid), 1);

    public interface IGridList<T> : IList<T> where T : View
    {
        void Add(View view, int left, int top);
        void Add(View view, int left, int right, int top, int bottom);
    }

    sealed class GridList : ElementList<View>, IGridList<View>
    {
        public GridList(Grid owner) : base(owner) { }
        public void Add(View view, int left, int top) => Add(view, left, left + 1, top, top + 1);
        public void Add(View view, int left, int right, int top, int bottom)
        {
            if (left < 0 || top < 0 || right <= left || bottom <= top) throw new ArgumentOutOfRangeException(nameof(view), "Grid cell must start at 0 or more and span at least one row and column");
            view.SetValue(ColumnProperty, left);
            view.SetValue(RowProperty, top);
            view.SetValue(ColumnSpanProperty, right - left);
            view.SetValue(RowSpanProperty, bottom - top);
            Add(view);
        }
    }

    private protected override IList<View> NewChildren() => new GridList(this);
    public new IGridList<View> Children => (IGridList<View>)base.Children;
    public RowDefinitionCollection RowDefinitions { get; set; } = new();
    public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new();
    public double RowSpacing { get; set; } = 6;
    public double ColumnSpacing { get; set; } = 6;
}

public class TemplatedView : Layout { }

public class ContentView : TemplatedView
{
    View content;
    public View Content { get => content; set => content = Adopt(content, value); }
    public override IReadOnlyList<Element> LogicalChildren => content == null ? [] : [content];
}

public class Frame : ContentView
{
    public bool HasShadow { get; set; } = true;
    public float CornerRadius { get; set; } = -1;
    public Color BorderColor { get; set; } = Color.Default;
}

public class ScrollView : Layout
{
    View content;
    public View Content { get => content; set => content = Adopt(content, value); }
    public override IReadOnlyList<Element> LogicalChildren => content == null ? [] : [content];
    public ScrollOrientation Orientation { get; set; }
    public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
    public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated) => Task.CompletedTask; // nothing scrolls
}
