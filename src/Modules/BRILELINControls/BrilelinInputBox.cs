/*
 * Builds a pop-up input dialog over a host grid and applies input masks to an entry field. The
 * caller sets BrilelinMainPageGrid, BrilelinIcon and BrilelinInputBoxText, then calls
 * BrilelinInputBoxVisible. That adds an overlay with a title, a message, an entry and OK/Cancel
 * labels to the host grid. Tapping either label removes the overlay, stores the tapped text and
 * raises BrilelinButtonReturn. Three entry handlers drive the masking: focus strips formatting,
 * each edit runs CheckMask, and unfocus reformats. They share the BrilelinEntryTextLoopCheck flag
 * so that the code's own writes to the entry's Text do not re-enter the mask logic.
 */
using ValroNia.Modules.ScreenGenFunctions;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Syncfusion.XForms.PopupLayout;
using XamStorage;
using System.Collections.Generic;
namespace ValroNia.Modules.BRILELINControls
{
    internal class BrilelinInputBox : StackLayout
    {
        private Grid _MainPageGrid;
        private BrilelinGrid p_BackGroundgrid;
        private BrilelinGrid p_PopUpContent;
        private string p_IconText;
        private BrilelinInputBoxIcons _boxIcon = BrilelinInputBoxIcons.Question;
        private string _InputBoxContent = "";
        /// <summary>
        /// Holds "NONE" until a label is tapped. TapButEvent then replaces it with the upper-cased
        /// label text.
        /// </summary>
        private string _buttonClickedValue = "NONE";
        private string _BrilelinTable;
        private bool _DaldeNex;
        private string _DaldeNexID;
        private string _BrilelinName;
        private string _labeltext;
        private bool _mandatory;
        private string _BrilelinFieldName;
        private BrilelinMaskValues _masked;
        private Entry _entry;
        /// <summary>
        /// Set to true around every programmatic write to _entry.Text. Such a write raises
        /// TextChanged again, and BrilelinEntryTextChange skips CheckMask while this flag is true.
        /// </summary>
        private bool BrilelinEntryTextLoopCheck = false;

        public BrilelinInputBox()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Creates a new overlay and entry on each call and adds the overlay to _MainPageGrid. It
        /// reads p_IconText and _InputBoxContent at build time, so later changes to BrilelinIcon or
        /// BrilelinInputBoxText do not show until it is called again.
        /// </summary>
        public void BrilelinInputBoxVisible()
        {
            p_BackGroundgrid = new BrilelinGrid();
            p_PopUpContent = new BrilelinGrid();
            _entry = new Entry();
            // The three handlers attach to this fresh entry. A BrilelinMask set before this call
            // wrote its keyboard to whatever entry _entry held then.
            _entry.TextChanged += BrilelinEntryTextChange;
            _entry.Focused += BrilelinFocusInBox;
            _entry.Unfocused += BrilelinNotFocusInBox;
            Frame EntryFrame = new Frame()
            {
                BorderColor = BrilelinGlobals.g_themecolor2,
                HasShadow = true,
                CornerRadius = 30,
                Margin = new Thickness(5, 5, 5, 5),
                Padding = new Thickness(0, 0, 0, 0),
                Content = p_PopUpContent

            };

            p_BackGroundgrid.Margin = new Thickness(5, 5, 5, 5);
            // Five equal star rows and four equal star columns split the host area into fifths
            // vertically and quarters horizontally.
            p_BackGroundgrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            p_BackGroundgrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            p_BackGroundgrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            p_BackGroundgrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            p_BackGroundgrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            p_BackGroundgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            p_BackGroundgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            p_BackGroundgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            p_BackGroundgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            p_BackGroundgrid.BackgroundColor = Color.FromHex("#C0808080");
            // Grid Add(view, left, right, top, bottom) places the frame over columns 0 to 3 and
            // rows 1 to 2. It therefore spans the full width and two fifths of the height, with
            // one row above and two rows below.
            p_BackGroundgrid.Children.Add(EntryFrame, 0, 4, 1, 3);

            // The title and button rows size to their content. The message and entry rows share
            // the remaining height equally.
            p_PopUpContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            p_PopUpContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            p_PopUpContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            p_PopUpContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            Label IconLabel = new Label
            {
                Text = p_IconText,
                TextColor = Color.White,
                BackgroundColor = BrilelinGlobals.g_themecolor1,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = BrilelinScreenGenStruct.AdjustFontSize(20)

            };
            // Each platform resolves the bundled icon font by a different path or family name. On
            // any other platform the label keeps the default font, so the icon glyph at the start
            // of p_IconText may not render.
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                    IconLabel.FontFamily = "/Assets/Font Awesome 5 Free-Solid-900.otf#Font Awesome 5 Free";
                    break;
                case Device.Android:
                    IconLabel.FontFamily = "Font Awesome 5 Free-Solid-900.otf#Font Awesome 5 Free Solid";
                    break;
                case Device.iOS:
                    IconLabel.FontFamily = "Font Awesome 5 Free";
                    break;
            }

            StackLayout TitleStack = new StackLayout
            {
                BackgroundColor = BrilelinGlobals.g_themecolor1,
                Padding = new Thickness(10, 10, 10, 10),
                Children =
                   {
                        IconLabel
                    }
            };
            p_PopUpContent.Children.Add(TitleStack, 0, 0);
            Label ContentLabel = new Label
            {
                Text = _InputBoxContent,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = BrilelinScreenGenStruct.AdjustFontSize(20)

            };
            p_PopUpContent.Children.Add(ContentLabel, 0, 1);
            p_PopUpContent.Children.Add(_entry, 0, 2);
            // Labels with tap recognizers stand in for buttons. Their Text is what TapButEvent
            // reports back to the caller.
            var DataButtonCancelBut = new Label();
            var DataButtonOKBut = new Label();
            DataButtonOKBut.Text = "OK";
            DataButtonOKBut.TextColor = Color.Black;
            DataButtonOKBut.BackgroundColor = Color.LightGray;
            DataButtonOKBut.HorizontalTextAlignment = TextAlignment.Center;
            DataButtonOKBut.VerticalTextAlignment = TextAlignment.Center;
            DataButtonOKBut.FontSize = BrilelinScreenGenStruct.AdjustFontSize(20);
            var tapButGestureRecognizerOK = new TapGestureRecognizer();
            // Both labels share TapButEvent. The handler tells them apart only by the tapped
            // label's Text.
            tapButGestureRecognizerOK.Tapped += TapButEvent;
            tapButGestureRecognizerOK.NumberOfTapsRequired = 1;
            DataButtonOKBut.GestureRecognizers.Add(tapButGestureRecognizerOK);
            DataButtonCancelBut.Text = "Cancel";
            DataButtonCancelBut.TextColor = Color.Black;
            DataButtonCancelBut.BackgroundColor = Color.LightGray;
            DataButtonCancelBut.HorizontalTextAlignment = TextAlignment.Center;
            DataButtonCancelBut.VerticalTextAlignment = TextAlignment.Center;
            DataButtonCancelBut.FontSize = BrilelinScreenGenStruct.AdjustFontSize(20);
            var tapButGestureRecognizerCancel = new TapGestureRecognizer();
            tapButGestureRecognizerCancel.Tapped += TapButEvent;
            tapButGestureRecognizerCancel.NumberOfTapsRequired = 1;
            DataButtonCancelBut.GestureRecognizers.Add(tapButGestureRecognizerCancel);
            var InputButton = new BrilelinGrid();
            InputButton.BackgroundColor = Color.White;
            InputButton.ColumnSpacing = 2;
            InputButton.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            InputButton.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            InputButton.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            InputButton.Children.Add(DataButtonOKBut, 0, 0);
            InputButton.Children.Add(DataButtonCancelBut, 1, 0);
            var InputButStackFrame = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Padding = new Thickness(5, 5, 5, 5),
                Children =
                {
                    InputButton
                }
            };
            p_PopUpContent.Children.Add(InputButStackFrame, 0, 3);
            // _MainPageGrid must be assigned through BrilelinMainPageGrid before this call, or
            // this line throws a NullReferenceException.
            _MainPageGrid.Children.Add(p_BackGroundgrid);

        }
        // lets BrilelinEntry use the mask handling of the box on its own entry
        internal void BrilelinMaskEntry(Entry p_entry)
        {
            _entry = p_entry;
            _entry.TextChanged += BrilelinEntryTextChange;
            _entry.Focused += BrilelinFocusInBox;
            _entry.Unfocused += BrilelinNotFocusInBox;
        }
        /// <summary>
        /// The setter fills p_IconText with a glyph plus a caption for the title bar. The getter
        /// returns the stored enum. Because the field starts as Question without running the
        /// setter, p_IconText stays null until this property is assigned.
        /// </summary>
        public BrilelinInputBoxIcons BrilelinIcon
        {
            get { return _boxIcon; }
            set
            {
                _boxIcon = value;
                switch (value)
                {
                    case BrilelinInputBoxIcons.Information:
                        p_IconText = "\uf05a Information ";
                        break;
                    case BrilelinInputBoxIcons.Alert:
                        p_IconText = "\uf071 Alert !";
                        break;
                    case BrilelinInputBoxIcons.Cancel:
                        p_IconText = "\uf057 Cancel ";
                        break;
                    case BrilelinInputBoxIcons.Question:
                        p_IconText = "\uf059 Need Input ";
                        break;
                    case BrilelinInputBoxIcons.Success:
                        p_IconText = "\uf058 Success ";
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Hides and detaches the overlay and drops both grid references. _entry is kept, so
        /// BrilelinEntryValue can still be read from inside the BrilelinButtonReturn handler.
        /// </summary>
        private void TapButEvent(object sender, EventArgs e)
        {
            p_BackGroundgrid.IsVisible = false;
            _MainPageGrid.Children.Remove(p_BackGroundgrid);
            p_PopUpContent = null;
            p_BackGroundgrid = null;
            var lab = (Label)sender;
            // Upper-casing the label text gives the caller "OK" or "CANCEL" through
            // BrilelinButtonReturnValue.
            _buttonClickedValue = lab.Text.ToUpper();
            // Subscribers receive null event args and must read BrilelinButtonReturnValue for the
            // result.
            BrilelinButtonReturn?.Invoke(this, null); 

        }
        public string BrilelinButtonReturnValue
        {
            get { return _buttonClickedValue; }
            set { _buttonClickedValue = value; }
        }

        public bool BrilelinMandatoryText
        {
            get
            {
                return _mandatory;

            }
            set
            {
                _mandatory = value;

            }
        }
        public Grid BrilelinMainPageGrid
        {
            get
            {
                return _MainPageGrid;

            }
            set
            {
                _MainPageGrid = value;

            }
        }
        public string BrilelinInputBoxText
        {
            get { return _InputBoxContent; }
            set { _InputBoxContent = value; }
        }
        public string BrilelinFieldName
        {
            get { return _BrilelinFieldName; }
            set { _BrilelinFieldName = value; }
        }
        public string BrilelinLabelText
        {
            get { return _labeltext; }
            set { _labeltext = value; }
        }
        public string BrilelinTable
        {
            get { return _BrilelinTable; }
            set { _BrilelinTable = value; }
        }
        public string BrilelinName
        {
            get { return _BrilelinName; }
            set { _BrilelinName = value; }
        }
        public bool DaldeNex
        {
            get { return _DaldeNex; }
            set { _DaldeNex = value; }
        }
        public string DaldeNexID
        {
            get { return _DaldeNexID; }
            set { _DaldeNexID = value; }
        }
        /// <summary>
        /// Removes display formatting on focus so the user edits raw characters. A null Text is
        /// left alone.
        /// </summary>
        private void BrilelinFocusInBox(object sender, EventArgs e)
        {
            if (_entry.Text == null)
            {
                return;
            }
            string data = _entry.Text;
            switch (_masked)
            {

                case BrilelinMaskValues.Money:
                    BrilelinEntryTextLoopCheck = true;
                    // For example, "$1,234.50" becomes "1234.50". Only "$" and "," are removed.
                    _entry.Text = data.Replace("$", "").Replace(",", "");
                    BrilelinEntryTextLoopCheck = false;
                    break;

                case BrilelinMaskValues.Date:
                    BrilelinEntryTextLoopCheck = true;
                    _entry.Text = data.Replace("/", "");
                    BrilelinEntryTextLoopCheck = false;
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Reformats the raw text on focus loss, the reverse of BrilelinFocusInBox.
        /// </summary>
        private void BrilelinNotFocusInBox(object sender, EventArgs e)
        {
            if (_entry.Text == null)
            {
                return;
            }
            string data = _entry.Text;
            switch (_masked)
            {

                case BrilelinMaskValues.Money:
                    BrilelinEntryTextLoopCheck = true;
                    double dataMoney;
                    if (Double.TryParse(data, out dataMoney))
                    {
                        // Text that does not parse as a double is left unchanged. For example,
                        // "1234.5" becomes the current culture's currency form, such as
                        // "$1,234.50" under en-US.
                        _entry.Text = dataMoney.ToString("C");
                    }
                    BrilelinEntryTextLoopCheck = false;
                    break;

                case BrilelinMaskValues.Date:
                    BrilelinEntryTextLoopCheck = true;
                    string tempString = "";
                    // Inserts "/" after the 2nd and 4th characters. For example, "12252023"
                    // becomes "12/25/2023", and "1225" becomes "12/25/".
                    for (int i = 0; i < data.Length; i++)
                    {
                        tempString += data.Substring(i, 1);

                        if (i==1 || i==3)
                        {
                            tempString += "/";
                        }
                    }
                    // Only text at least eight characters long is parsed and reformatted as
                    // MM/dd/yyyy. A parse failure keeps the slashed text and turns it red.
                    if (tempString.Length >= 8)
                    {
                        try
                        {
                            _entry.Text = DateTime.Parse(tempString).ToString("MM/dd/yyyy");
                            _entry.TextColor = Color.Default;
                        }
                        catch
                        {
                            _entry.TextColor = Color.Red;
                        }

                    }
                    else
                    {
                        // A short input keeps its inserted slashes and is not validated here.
                        _entry.Text = tempString;
                    }
                    BrilelinEntryTextLoopCheck = false;
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Runs after every text change. It exits on null text and does nothing when the change
        /// came from the code's own write, as marked by the flag.
        /// </summary>
        private void BrilelinEntryTextChange(object sender, TextChangedEventArgs e)
        {
            if (_entry.Text == null)
            {
                return;
            }

            // The flag stays set through CheckMask so that its writes to _entry.Text are ignored
            // when they raise this event again.
            if (!BrilelinEntryTextLoopCheck)
            {
                BrilelinEntryTextLoopCheck = true;

                if (_masked != BrilelinMaskValues.None)
                {
                    CheckMask(e);
                }
                BrilelinEntryTextLoopCheck = false;
            }
        }
        /// <summary>
        /// Picks the mask template and validity check for _masked. Some cases rewrite the text
        /// directly. Template masks go through the shared insertion step at the end. Validity is
        /// shown only through TextColor, never by rejecting input.
        /// </summary>
        private void CheckMask(TextChangedEventArgs e)
        {
            string _mask = "";
            bool _validEntries = false;
            bool _ApplyMask = false;
            IDictionary<int, char> CharLocationKeyValue;

            switch (_masked)
            {
                case BrilelinMaskValues.Phone:
                    _mask = "XXX-XXX-XXXX";
                    // Inside a character class the commas are literal, so digits, commas and
                    // hyphens count as valid.
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[0-9,-]+$");
                    _entry.TextColor = _validEntries ? Color.Default : Color.Red;
                    _ApplyMask = true;
                    break;
                case BrilelinMaskValues.Date:
                    // Validates the date while it is typed, using the same slash-insertion rule as
                    // BrilelinNotFocusInBox but without rewriting the text. Anything under eight
                    // characters after insertion is shown red.
                    string DateText = _entry.Text.Replace("/", "");
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[0-9,/]+$");
                    BrilelinEntryTextLoopCheck = true;
                    string TextMask = "";
                    for (int i = 0; i < DateText.Length; i++)
                    {
                        TextMask += DateText.Substring(i, 1);

                        if (i == 1 || i == 3)
                        {
                            TextMask += "/";
                        }
                    }
                    if (TextMask.Length >= 8)
                    {
                        try
                        {
                            DateTime.Parse(TextMask);
                            _entry.TextColor = Color.Default;
                        }
                        catch
                        {
                            _entry.TextColor = Color.Red;
                        }

                    }
                    else
                    {
                        _entry.TextColor = Color.Red;
                    }
                    BrilelinEntryTextLoopCheck = false;
                    _ApplyMask = false;
                    break;
                case BrilelinMaskValues.SSN:
                    _mask = "XXX-XX-XXXX";
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[0-9,-]+$");
                    _entry.TextColor = _validEntries ? Color.Default : Color.Red;
                    _ApplyMask = true;
                    break;
                case BrilelinMaskValues.Zip:
                    _mask = "XXXXX-XXXX";
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[0-9,-]+$");
                    _entry.TextColor = _validEntries ? Color.Default : Color.Red;
                    _ApplyMask = true;
                    break;

                // Upper-cases all text on each change. The match result is computed, but TextColor
                // is not changed in this case.
                case BrilelinMaskValues.Upper:
                    _mask = "";
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[0-9,a-z,A-Z, ,-]+$");
                    _ApplyMask = false;
                    BrilelinEntryTextLoopCheck = true;
                    _entry.Text = _entry.Text.ToUpper();
                    BrilelinEntryTextLoopCheck = false;
                    break;

                case BrilelinMaskValues.State:
                    _mask = "XX";
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[a-z,A-Z, ,-]+$");
                    _entry.TextColor = _validEntries ? Color.Default : Color.Red;
                    _ApplyMask = true;
                    break;
                case BrilelinMaskValues.Money:
                    // Text is only colored here. Currency formatting waits for focus loss.
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[0-9,.,,-]+$");
                    _entry.TextColor = _validEntries ? Color.Default : Color.Red;
                    _ApplyMask = false;
                    break;
                case BrilelinMaskValues.Lower:
                    _mask = "";
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[0-9,a-z,A-Z, ,-]+$");
                    _ApplyMask = false;
                    BrilelinEntryTextLoopCheck = true;
                    _entry.Text = _entry.Text.ToLower();
                    BrilelinEntryTextLoopCheck = false;
                    break;

                case BrilelinMaskValues.FEIN:
                    _mask = "XX-XXXXXXX";
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[0-9,-]+$");
                    _entry.TextColor = _validEntries ? Color.Default : Color.Red;
                    _ApplyMask = true;
                    break;
                case BrilelinMaskValues.Email:
                    // Only TextColor reflects the match. The text itself is never altered for
                    // email.
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$");
                    _entry.TextColor = _validEntries ? Color.Default : Color.Red;
                    _ApplyMask = false;
                    break;
                case BrilelinMaskValues.FirstLetter:
                    _mask = "";
                    _validEntries = Regex.IsMatch(e.NewTextValue, @"^[0-9,a-z,A-Z, ,-]+$");
                    _ApplyMask = false;
                    BrilelinEntryTextLoopCheck = true;
                    // The guard avoids calling Substring on an empty string. For example, "hELLO"
                    // becomes "Hello".
                    if (_entry.Text != "")
                    {
                        _entry.Text = _entry.Text.Substring(0, 1).ToUpper() + _entry.Text.Substring(1).ToLower();
                    }
                    BrilelinEntryTextLoopCheck = false;
                    break;
                default:
                    _mask = "";
                    _ApplyMask = false;
                    break;
            }


            // Reached only for the Phone, SSN, Zip, State and FEIN cases.
            if (_ApplyMask)
            {
                if (string.IsNullOrEmpty(_mask))
                {
                    CharLocationKeyValue = null;
                    return;
                }
                // Records every non-X template position and its literal. For example,
                // "XXX-XXX-XXXX" gives {3:'-', 7:'-'}, and "XX" gives an empty map.
                CharLocationKeyValue = new Dictionary<int, char>();
                for (int i = 0; i < _mask.Length; i++)
                {
                    if (_mask[i] != 'X')
                        CharLocationKeyValue.Add(i, _mask[i]);
                }
                string text = _entry.Text;
                if (string.IsNullOrWhiteSpace(text) || CharLocationKeyValue == null)
                    return;
                // Text longer than the template loses its last character. For example, a
                // 13-character phone text is cut back to 12.
                if (text.Length > _mask.Length)
                {
                    BrilelinEntryTextLoopCheck = true;
                    _entry.Text = text.Remove(text.Length - 1);
                    BrilelinEntryTextLoopCheck = false;
                    return;
                }
                // Inserts each literal at its position once the text reaches it. For example,
                // "1234" becomes "123-4", while key 7 is skipped because the text is still shorter
                // than 8.
                foreach (var item in CharLocationKeyValue)
                {
                    if (text.Length >= item.Key + 1)
                    {
                        string maskCharacter = item.Value.ToString();
                        if (text.Substring(item.Key, 1) != maskCharacter)
                            text = text.Insert(item.Key, maskCharacter);
                    }
                }
                // Writes back only when insertion changed something, which avoids a redundant
                // TextChanged.
                if (_entry.Text != text)
                {
                    BrilelinEntryTextLoopCheck = true;
                    _entry.Text = text;
                    BrilelinEntryTextLoopCheck = false;
                }
            }
        }
        /// <summary>
        /// Needs _entry from BrilelinInputBoxVisible or BrilelinMaskEntry, otherwise it throws a
        /// NullReferenceException.
        /// </summary>
        public string BrilelinEntryValue
        {
            get { return _entry.Text; }
            set { _entry.Text = value; }
        }
        public BrilelinMaskValues BrilelinMask
        {

            get { return _masked; }
            // Stores the mask and sets the matching soft keyboard on the current _entry, which
            // must already exist.
            set
            {
                _masked = value;
                switch (value)
                {
                   
                    case BrilelinMaskValues.SSN:
                        _entry.Keyboard = Keyboard.Numeric;
                        break;
                    case BrilelinMaskValues.Zip:
                        _entry.Keyboard = Keyboard.Numeric;
                        break;
                    case BrilelinMaskValues.Upper:
                        _entry.Keyboard = Keyboard.Default;
                        break;
                    case BrilelinMaskValues.State:
                        _entry.Keyboard = Keyboard.Text;
                        break;
                    case BrilelinMaskValues.Money:
                        _entry.Keyboard = Keyboard.Numeric;
                        break;
                    case BrilelinMaskValues.Lower:
                        _entry.Keyboard = Keyboard.Default;
                        break;
                    case BrilelinMaskValues.FEIN:
                        _entry.Keyboard = Keyboard.Numeric;
                        break;
                    case BrilelinMaskValues.Email:
                        _entry.Keyboard = Keyboard.Default;
                        break;
                    case BrilelinMaskValues.Phone:
                        _entry.Keyboard = Keyboard.Telephone;
                        break;
                    case BrilelinMaskValues.FirstLetter:
                        _entry.Keyboard = Keyboard.Text;
                        break;
                    case BrilelinMaskValues.Date:
                        _entry.Keyboard = Keyboard.Numeric;
                        break;
                    default:
                        _entry.Keyboard = Keyboard.Default;
                        break;


                }
            }
        }
        public event EventHandler BrilelinButtonReturn;
    }
}
