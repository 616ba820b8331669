/*
 * A labelled input field: a rounded grey frame holds a small caption above a single-line Entry and
 * a 100-high Editor, and only one of the two inputs is visible at a time. Each input records the
 * field's value when it gains focus and compares it when it loses focus, raising
 * BrilelinEntryChange only when the two differ. Setting the value in code raises nothing, because
 * only the unfocus handler raises the event. A mask box formats the single-line entry, and the
 * handlers are subscribed around it in a fixed order.
 */
using System;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinEntry : StackLayout
    {
        /* ******************************************************* CLASS VARIABLES  ******************************************************* */
        private BrilelinFrame _frame = new BrilelinFrame();
        BrilelinLabel _EntryLabel = new BrilelinLabel();
        Entry _entry = new Entry();
        Editor _editor = new Editor();
        BrilelinInputBox _BrilelinMaskBox = new BrilelinInputBox(); // its mask code formats _entry
        private string _BrilelinName;
        private string _BrilelinFieldName;
        /// <summary>
        /// Set only through BrilelinSETDataValue; typing in either input does not change it.
        /// </summary>
        private string _BrilelinOldData;
        /// <summary>
        /// Snapshot of BrilelinEntryValue taken on focus, read back on unfocus.
        /// </summary>
        private string _BrilelinFocusText;
        private bool _mandatory;
        /// <summary>
        /// Chooses which input BrilelinEntryValue reads and which input is visible.
        /// </summary>
        private bool _BrilelinEntryMulti;
        private BrilelinGroupBox _BrilelinGroupBox;
        /* ******************************************************* CONSTRUCTORS  ******************************************************* */
        public BrilelinEntry() : base()
        {
            _frame.CornerRadius = 5;
            _frame.HasShadow = false;
            _frame.BorderColor = Color.Transparent;
            _frame.BackgroundColor = Color.FromHex("#e1e1e1");
            _frame.Padding = new Thickness(11, 5, 5, 0);

            _EntryLabel.Text = "";
            _EntryLabel.FontSize = 12;
            _EntryLabel.TextColor = Color.FromHex("#737373");

            _entry.Text = "";
            _editor.Text = "";
            _editor.HeightRequest = 100;
            // Hidden until BrilelinEntryMulti is set, so a new field shows the single-line entry.
            _editor.IsVisible = false;

            _entry.Focused += BrilelinEntryFocused;     // before the mask code takes the formatting off
            // The subscription order matters because a multicast event runs its handlers in the
            // order they were added.
            _BrilelinMaskBox.BrilelinMaskEntry(_entry);
            _entry.Unfocused += BrilelinEntryUnfocused; // after the mask code puts the formatting back
            // The editor is never handed to the mask box, so its handlers need no ordering.
            _editor.Focused += BrilelinEntryFocused;
            _editor.Unfocused += BrilelinEntryUnfocused;

            // Both inputs always stay in the stack, and visibility decides which one takes up
            // space.
            StackLayout _stack = new StackLayout();
            _stack.Spacing = 0;
            _stack.Children.Add(_EntryLabel);
            _stack.Children.Add(_entry);
            _stack.Children.Add(_editor);
            _frame.Content = _stack;

            // Control
            Padding = 5;
            Margin = 0;
            Children.Add(_frame);
        }
        /* ******************************************************* EVENTS  ******************************************************* */
        // raised when the field loses focus after its value was changed
        public event EventHandler<FocusEventArgs> BrilelinEntryChange;

        /// <summary>
        /// The snapshot comes from the input chosen by BrilelinEntryMulti, not necessarily from the
        /// sender.
        /// </summary>
        private void BrilelinEntryFocused(object sender, FocusEventArgs e)
        {
            _BrilelinFocusText = BrilelinEntryValue;
        }

        private void BrilelinEntryUnfocused(object sender, FocusEventArgs e)
        {
            // For example, focus on "abc", type "abd" and leave: the event fires. If the text goes
            // back to "abc" before leaving, the event does not fire.
            if (BrilelinEntryValue != _BrilelinFocusText)
            {
                if (BrilelinEntryChange != null) { BrilelinEntryChange.Invoke(this, e); }
            }
        }
        /* ******************************************************* PROPERTIES  ******************************************************* */
        public string BrilelinEntryValue
        {
            get { return _BrilelinEntryMulti ? _editor.Text : _entry.Text; }
            set
            {
                // Both inputs are written, so a value set in code shows in either mode.
                _entry.Text = value;
                _editor.Text = value;
            }
        }

        public string BrilelinSETDataValue
        {
            get { return _BrilelinOldData; }
            // After an edit, this getter still returns the loaded value while BrilelinEntryValue
            // returns the edited one.
            set { _BrilelinOldData = value; BrilelinEntryValue = value; }
        }

        public string BrilelinLabelText
        {
            get { return _EntryLabel.Text; }
            set { _EntryLabel.Text = value; }
        }

        public BrilelinMaskValues BrilelinMask
        {
            get { return _BrilelinMaskBox.BrilelinMask; }
            // The mask lives on the mask box, which only formats the single-line entry, so a
            // multi-line field is unmasked.
            set { _BrilelinMaskBox.BrilelinMask = value; }
        }

        public string BrilelinName
        {
            get { return _BrilelinName; }
            set { _BrilelinName = value; }
        }

        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }
        }

        public BrilelinGroupBox BrilelinGroupBox
        {
            // Only stored; nothing in this class reads it.
            get { return _BrilelinGroupBox; }
            set { _BrilelinGroupBox = value; }
        }

        public bool BrilelinMandatory
        {
            get { return _mandatory; }
            set
            {
                // Setting this overwrites any colour set through BrilelinEntryBackColor. A later
                // BrilelinEntryBackColor set replaces the colour without changing this flag.
                _mandatory = value;
                if (value) { BrilelinEntryBackColor = Color.FromHex("#c0d3f7"); }
                else
                {
                    BrilelinEntryBackColor = Color.FromHex("#e1e1e1");
                }
            }
        }

        public Color BrilelinEntryBackColor
        {
            get { return _frame.BackgroundColor; }
            set { _frame.BackgroundColor = value; }
        }

        // multi line entry: the editor is shown instead of the single line entry
        public bool BrilelinEntryMulti
        {
            get { return _BrilelinEntryMulti; }
            set
            {
                _BrilelinEntryMulti = value;
                _entry.IsVisible = !value;
                _editor.IsVisible = value;
            }
        }
    }
}
