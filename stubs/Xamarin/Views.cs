// Stand-in for Xamarin.Forms (no registry serves it here): visual elements, views, images, gestures, menu items. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Xamarin.Forms;

/// <summary>
/// Elements keep plain properties and raise their events when the Send methods are called, standing
/// in for user input. Focus is tracked in one static field shared by all visual elements, and
/// Navigation wraps the element in a new NavigationProxy on each read.
/// </summary>
public class NavigableElement : Element
{
    public INavigation Navigation => new NavigationProxy(this);
}

public class FocusEventArgs : EventArgs
{
    public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
    public VisualElement VisualElement { get; }
    public bool IsFocused { get; }
}

public class VisualElement : NavigableElement
{
    static VisualElement focused;
    public Color BackgroundColor { get; set; } = Color.Default;
    public bool IsVisible { get; set; } = true;
    public bool IsEnabled { get; set; } = true;
    public double HeightRequest { get; set; } = -1;
    public double WidthRequest { get; set; } = -1;
    public double Opacity { get; set; } = 1;
    public double Scale { get; set; } = 1;
    public bool IsFocused { get; private set; }
    public event EventHandler<FocusEventArgs> Focused, Unfocused;

    // One element has the focus at a time: focusing this one unfocuses the previous one.
    public bool Focus()
    {
        if (IsFocused) return true;
        focused?.Unfocus();
        focused = this;
        IsFocused = true;
        Focused?.Invoke(this, new FocusEventArgs(this, true));
        return true;
    }

    public void Unfocus()
    {
        if (!IsFocused) return;
        if (focused == this) focused = null;
        IsFocused = false;
        Unfocused?.Invoke(this, new FocusEventArgs(this, false));
    }
}

public class View : VisualElement
{
    public Thickness Margin { get; set; }
    public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
    public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
    public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
}

public interface IGestureRecognizer { }
public class GestureRecognizer : Element, IGestureRecognizer { }

public sealed class TapGestureRecognizer : GestureRecognizer
{
    public int NumberOfTapsRequired { get; set; } = 1;
    public event EventHandler Tapped;
    public void SendTapped(View sender) => Tapped?.Invoke(sender, EventArgs.Empty);
}

public class Label : View
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public Color TextColor { get; set; } = Color.Default;
    public double FontSize { get; set; } = 14;
    public string FontFamily { get; set; }
    public FontAttributes FontAttributes { get; set; }
    public TextAlignment HorizontalTextAlignment { get; set; }
    public TextAlignment VerticalTextAlignment { get; set; }
    public TextType TextType { get; set; }
    public Thickness Padding { get; set; }
}

public class Button : View
{
    public string Text { get; set; }
    public Color TextColor { get; set; } = Color.Default;
    public event EventHandler Clicked;
    public void SendClicked() { if (IsEnabled) Clicked?.Invoke(this, EventArgs.Empty); }
}

public class BoxView : View { }

public class TextChangedEventArgs : EventArgs
{
    public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
    public string OldTextValue { get; }
    public string NewTextValue { get; }
}

public class InputView : View
{
    string text;
    public string Text
    {
        get => text;
        set { var old = text; text = value; if (old != value) TextChanged?.Invoke(this, new TextChangedEventArgs(old, value)); }
    }
    public Keyboard Keyboard { get; set; } = Keyboard.Default;
    public Color TextColor { get; set; } = Color.Default;
    public string Placeholder { get; set; }
    public event EventHandler<TextChangedEventArgs> TextChanged;
}

public class Entry : InputView
{
    public event EventHandler Completed;
    public void SendCompleted() { if (IsEnabled) Completed?.Invoke(this, EventArgs.Empty); }
}

public class Editor : InputView { }

public abstract class ImageSource : Element
{
    public static ImageSource FromFile(string file) => new FileImageSource { File = file };
    public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = stream };
    /// <summary>
    /// Every string becomes a FileImageSource here, while Xamarin.Forms turns an absolute URI that
    /// is not a file URI into a UriImageSource.
    /// </summary>
    public static implicit operator ImageSource(string source) => FromFile(source);
}

public sealed class FileImageSource : ImageSource
{
    public string File { get; set; }
    public override string ToString() => "File: " + File;
}

public sealed class StreamImageSource : ImageSource
{
    public Func<Stream> Stream { get; set; }
}

public class FontImageSource : ImageSource
{
    public Color Color { get; set; } = Color.Default;
    public string FontFamily { get; set; }
    public string Glyph { get; set; }
    public double Size { get; set; } = 30;
}

public class Image : View
{
    public ImageSource Source { get; set; }
    public Aspect Aspect { get; set; }
}

public abstract class Cell : Element { }

public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
{
    public IEnumerable ItemsSource { get; set; }
}

public class ListView : ItemsView<Cell> { }

public class BaseMenuItem : Element { }

public class MenuItem : BaseMenuItem
{
    public string Text { get; set; }
    public ImageSource IconImageSource { get; set; }
    public event EventHandler Clicked;
    public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
}

public class ToolbarItem : MenuItem
{
    public ToolbarItemOrder Order { get; set; }
    public int Priority { get; set; }
}
