/*
 * Builds a confirmation or message dialog on a Syncfusion popup layout, stacking a header label, a
 * message label and a footer row of one to four tappable buttons in a single grid. Either
 * constructor wires a tap recognizer to every button, and all of them route through _ButtonClick,
 * which closes the popup and then forwards the tap to BrilelinBtnClickEvent. The height and the
 * texts are pushed to their views as soon as they are set. The row weights and the button count
 * are only stored, and BrilelinPopOpen reads them to rebuild the grid before showing it, so
 * callers set properties first and call BrilelinPopOpen last.
 */
using System;
using Xamarin.Forms;
using Syncfusion.XForms.PopupLayout;
using static ValroNia.Modules.ScreenGenFunctions.BrilelinScreenGenStruct;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinPopup : SfPopupLayout
    {
        /// <summary>
        /// Public so callers can restyle a button or read it back; each one gets its own tap
        /// recognizer in the constructor, and BrilelinPopOpen decides how many of them are placed
        /// in the footer.
        /// </summary>
        public BrilelinButton _button1 = new BrilelinButton();
        public BrilelinButton _button2 = new BrilelinButton();
        public BrilelinButton _button3 = new BrilelinButton();
        public BrilelinButton _button4 = new BrilelinButton();

        /// <summary>
        /// Kept as fields so each recognizer stays attached to its button; all four feed the same
        /// _ButtonClick handler.
        /// </summary>
        TapGestureRecognizer _button1Tap;
        TapGestureRecognizer _button2Tap;
        TapGestureRecognizer _button3Tap;
        TapGestureRecognizer _button4Tap;

        /// <summary>
        /// A public delegate field rather than an event, so outside code can also assign or invoke
        /// it directly. The parameterless constructor leaves it null, so there a tap only closes
        /// the popup until a handler is added.
        /// </summary>
        public EventHandler BrilelinBtnClickEvent;

        /// <summary>
        /// _messageGrid is the popup's whole content, and _footerGrid sits in its third row holding
        /// the buttons; both are reused and rebuilt on every BrilelinPopOpen.
        /// </summary>
        BrilelinGrid _messageGrid =   new BrilelinGrid();
        BrilelinGrid _footerGrid =    new BrilelinGrid();

        BrilelinLabel brilelinHeader_Label = new BrilelinLabel();
        public BrilelinLabel BrilelinMessage_Label = new BrilelinLabel();

        /// <summary>
        /// Presets read by the second constructor: Copy and Delete use fixed titles, while
        /// DisplayText and TextSupplied use the caller's text as the title.
        /// </summary>
        public enum PopupType
        {
            Copy = 0,
            Delete = 1,
            DisplayText = 2,
            TextSupplied = 3
        }

       /// <summary>
       /// Backing values for the text properties; each setter also copies the text onto its label
       /// or button, so these fields and the views stay in step.
       /// </summary>
       string _BrilelinHeaderTitleText = "";
        string _BrilelinMessageText = "";
        string _button1Text = "";
        string _button2Text = "";
        string _button3Text = "";
        string _button4Text = "";
        /// <summary>
        /// Number of footer buttons BrilelinPopOpen lays out; only the values 1 to 4 place any
        /// button, and any other value leaves the footer empty.
        /// </summary>
        int _BrilelinButtonCount = 4;

        /// <summary>
        /// Star weights of the header, message and footer rows, relative to each other rather than
        /// true percentages: 20, 50 and 30 of a 200-unit popup give rows of about 40, 100 and 60
        /// before margins.
        /// </summary>
        int _BrilelinHeadPert = 20;
        int _BrilelinMiddelPert = 50;
        int _BrilelinFooterPert = 30;
        /// <summary>
        /// Starting popup height, applied to PopupView in both constructors and changed later
        /// through BrilelinPopUpHeight.
        /// </summary>
        double _BrilelinHeight = 200;
        

        
        /// <summary>
        /// Sets up a 300-wide popup with four styled text buttons and the header look, leaving
        /// counts, weights and texts at their field defaults; no click handler is attached here.
        /// </summary>
        public BrilelinPopup()
        {
            this.PopupView.PopupStyle.CornerRadius = 5;
            this.PopupView.HeightRequest = _BrilelinHeight;
            this.PopupView.WidthRequest = 300;
            // Syncfusion's own close button, header and footer are hidden because the header,
            // message and buttons are drawn inside _messageGrid instead.
            this.PopupView.ShowCloseButton = false;
            this.PopupView.ShowFooter = false;
            this.PopupView.ShowHeader = false;

            _button1Tap = new TapGestureRecognizer();
            _button1.BrilelinButtonStateMode = BrilelinButtonState.Text;
            // The tapped button arrives as the sender that BrilelinBtnClickEvent handlers receive,
            // so the BrilelinName set next, "Button1" to "Button4", is what tells the buttons
            // apart.
            _button1Tap.Tapped += this._ButtonClick;
            _button1Tap.NumberOfTapsRequired = 1;
            _button1.BrilelinName = "Button1";
            _button1.GestureRecognizers.Add(_button1Tap);
            _button1.BrilelinBackGroundColor = Color.CornflowerBlue;
            _button1.BrilelinTextColor = Color.White;
            _button1.BrilelinBorderColor = Color.Transparent;
            _button1.HasShadow = false;
           
            _button2Tap = new TapGestureRecognizer();
            _button2.BrilelinButtonStateMode = BrilelinButtonState.Text;
            _button2Tap.Tapped += this._ButtonClick;
            _button2Tap.NumberOfTapsRequired = 1;
            _button2.BrilelinName = "Button2";
            _button2.GestureRecognizers.Add(_button2Tap);
            _button2.BrilelinBackGroundColor = Color.CornflowerBlue;
            _button2.BrilelinTextColor = Color.White;
            _button2.BrilelinBorderColor = Color.Transparent;
            _button2.HasShadow = false;

            _button3Tap = new TapGestureRecognizer();
            _button3.BrilelinButtonStateMode = BrilelinButtonState.Text;
            _button3Tap.Tapped += this._ButtonClick;
            _button3Tap.NumberOfTapsRequired = 1;
            _button3.BrilelinName = "Button3";
            _button3.GestureRecognizers.Add(_button3Tap);
            _button3.BrilelinBackGroundColor = Color.CornflowerBlue;
            _button3.BrilelinTextColor = Color.White;
            _button3.BrilelinBorderColor = Color.Transparent;
            _button3.HasShadow = false;

            _button4Tap = new TapGestureRecognizer();
            _button4Tap.Tapped += this._ButtonClick;
            _button4Tap.NumberOfTapsRequired = 1;
            _button4.BrilelinName = "Button4";
            _button4.GestureRecognizers.Add(_button4Tap);
            _button4.BrilelinBackGroundColor = Color.CornflowerBlue;
            _button4.BrilelinTextColor = Color.White;
            _button4.BrilelinButtonStateMode = BrilelinButtonState.Text;
            _button4.BrilelinBorderColor = Color.Transparent;
            _button4.HasShadow = false;

            brilelinHeader_Label.BackgroundColor = Color.CornflowerBlue;
            brilelinHeader_Label.TextColor = Color.White;
            brilelinHeader_Label.FontSize = AdjustFontSize(16);
            brilelinHeader_Label.HorizontalTextAlignment = TextAlignment.Center;
            brilelinHeader_Label.VerticalTextAlignment = TextAlignment.Center;
          
            // The template hands back the same _messageGrid instance each time, so the rebuilding
            // done by BrilelinPopOpen shows in the popup without replacing the template.
            DataTemplate contentTemplate = new DataTemplate(() =>
            {
                return _messageGrid;
            });
            this.PopupView.ContentTemplate = contentTemplate;
        }
        /// <summary>
        /// Builds a preset dialog with the same styling as the parameterless constructor but 350
        /// wide. It applies the height, weights, title, button count and button texts for
        /// popupType, then subscribes popupClickEvent. popupText is used only by DisplayText and
        /// TextSupplied.
        /// </summary>
        public BrilelinPopup(BrilelinPopup.PopupType popupType, EventHandler popupClickEvent, String popupText = "")
        {
            this.PopupView.PopupStyle.CornerRadius = 5;
            this.PopupView.HeightRequest = _BrilelinHeight;
            this.PopupView.WidthRequest = 350;
            this.PopupView.ShowCloseButton = false;
            this.PopupView.ShowFooter = false;
             this.PopupView.ShowHeader = false;

            _button1Tap = new TapGestureRecognizer();

            _button1Tap.Tapped += this._ButtonClick;
            _button1Tap.NumberOfTapsRequired = 1;
            _button1.BrilelinName = "Button1";
            _button1.GestureRecognizers.Add(_button1Tap);
            _button1.BrilelinBackGroundColor = Color.CornflowerBlue;
            _button1.BrilelinTextColor = Color.White;
            _button1.BrilelinButtonStateMode = BrilelinButtonState.Text;
            _button1.BrilelinBorderColor = Color.Transparent;
            _button1.HasShadow = false;

            _button2Tap = new TapGestureRecognizer();

            _button2Tap.Tapped += this._ButtonClick;
            _button2Tap.NumberOfTapsRequired = 1;
            _button2.BrilelinName = "Button2";
            _button2.GestureRecognizers.Add(_button2Tap);
            _button2.BrilelinBackGroundColor = Color.CornflowerBlue;
            _button2.BrilelinTextColor = Color.White;
            _button2.BrilelinButtonStateMode = BrilelinButtonState.Text;
            _button2.BrilelinBorderColor = Color.Transparent;
            _button2.HasShadow = false;

            _button3Tap = new TapGestureRecognizer();

            _button3Tap.Tapped += this._ButtonClick;
            _button3Tap.NumberOfTapsRequired = 1;
            _button3.BrilelinName = "Button3";
            _button3.GestureRecognizers.Add(_button3Tap);
            _button3.BrilelinBackGroundColor = Color.CornflowerBlue;
            _button3.BrilelinTextColor = Color.White;
            _button3.BrilelinButtonStateMode = BrilelinButtonState.Text;
            _button3.BrilelinBorderColor = Color.Transparent;
            _button3.HasShadow = false;

            _button4Tap = new TapGestureRecognizer();

            _button4Tap.Tapped += this._ButtonClick;
            _button4Tap.NumberOfTapsRequired = 1;
            _button4.BrilelinName = "Button4";
            _button4.GestureRecognizers.Add(_button4Tap);
            _button4.BrilelinBackGroundColor = Color.CornflowerBlue;
            _button4.BrilelinTextColor = Color.White;
            _button4.BrilelinButtonStateMode = BrilelinButtonState.Text;
            _button4.BrilelinBorderColor = Color.Transparent;
            _button4.HasShadow = false;

            brilelinHeader_Label.BackgroundColor = Color.CornflowerBlue;
            brilelinHeader_Label.TextColor = Color.White;
            brilelinHeader_Label.FontSize = AdjustFontSize(16);
            brilelinHeader_Label.HorizontalTextAlignment = TextAlignment.Center;
            brilelinHeader_Label.VerticalTextAlignment = TextAlignment.Center;
           
            DataTemplate contentTemplate = new DataTemplate(() =>
            {
                return _messageGrid;
            });

            // Values go through the properties, so the height and texts reach the views at once
            // while the weights and count wait for BrilelinPopOpen. A value outside the enum
            // matches no case and keeps the defaults: height 200, weights 20/50/30, and four
            // buttons with empty text.
            switch (popupType)
            {
                case PopupType.Copy:
                    // The confirm presets split a 100-unit popup 30:5:65, giving roughly 30 for
                    // the title, 5 for the message and 65 for the Yes and No buttons, so the
                    // question is carried by the title rather than the message label.
                    this.BrilelinPopUpHeight = 100;
                    this.BrilelinMiddelPert = 5;
                    this.BrilelinHeadPert = 30;
                    this.BrilelinFooterPert = 65;
                    this.BrilelinPopUpTitle = "Are you sure you want to Copy?";
                    this.BrilelinButtonCount = 2;
                    this.BrilelinButton1Text = "Yes";
                    this.BrilelinButton2Text = "No";
                    break;
                case PopupType.Delete:
                    this.BrilelinPopUpHeight = 100;
                    this.BrilelinMiddelPert = 5;
                    this.BrilelinHeadPert = 30;
                    this.BrilelinFooterPert = 65;
                    this.BrilelinPopUpTitle = "Are you sure you want to Delete?";
                    this.BrilelinButtonCount = 2;
                    this.BrilelinButton1Text = "Yes";
                    this.BrilelinButton2Text = "No";
                    break;
                case PopupType.TextSupplied:
                    this.BrilelinPopUpHeight = 100;
                    this.BrilelinMiddelPert = 5;
                    this.BrilelinHeadPert = 30;
                    this.BrilelinFooterPert = 65;
                    this.BrilelinPopUpTitle = popupText;
                    this.BrilelinButtonCount = 2;
                    this.BrilelinButton1Text = "Yes";
                    this.BrilelinButton2Text = "No";
                    break;
                // A message weight of 0 gives the message label no height, so the 70:30 split of
                // 200 leaves about 140 for the title text and 60 for the single OK button.
                case PopupType.DisplayText:
                    this.BrilelinPopUpHeight = 200;
                    this.BrilelinMiddelPert = 0;
                    this.BrilelinHeadPert = 70;
                    this.BrilelinFooterPert = 30;
                    this.BrilelinPopUpTitle = popupText;
                    this.BrilelinButtonCount = 1;
                    this.BrilelinButton1Text = "OK";
                    break;
            }
            // Added with +=, so a null popupClickEvent leaves the delegate unchanged, and further
            // handlers can still be added later.
            this.BrilelinBtnClickEvent += popupClickEvent;
            this.PopupView.ContentTemplate = contentTemplate;
        }

        /// <summary>
        /// Closes the popup before calling the handler, so a handler that reopens it, for instance
        /// through BrilelinPopOpen, is not undone by the close. The null check lets popups without
        /// a handler simply close.
        /// </summary>
        void _ButtonClick(object obj, EventArgs e)
        {
            this.IsOpen = false;
            if (this.BrilelinBtnClickEvent != null)
            {
                this.BrilelinBtnClickEvent(obj, e);
            }
        }
        /// <summary>
        /// The three weight setters only store the value; the new weight takes effect at the next
        /// BrilelinPopOpen.
        /// </summary>
        public int BrilelinHeadPert
        {
            get { return _BrilelinHeadPert; }
            set
            {
                _BrilelinHeadPert = value;
                  
            }
        }
        public int BrilelinMiddelPert
        {
            get { return _BrilelinMiddelPert; }
            set
            {
                _BrilelinMiddelPert = value;
            }
        }
        public int BrilelinFooterPert
        {
            get { return _BrilelinFooterPert; }
            set
            {
                _BrilelinFooterPert = value;
            }
        }

        /// <summary>
        /// Rebuilds the layout from the current weights and button count, then shows the popup. Row
        /// and column definitions and the footer's children are cleared first, so repeated calls do
        /// not keep adding rows, columns or buttons.
        /// </summary>
        public void BrilelinPopOpen()
        {
            
            _messageGrid.RowDefinitions.Clear();
            _messageGrid.ColumnDefinitions.Clear();
            _footerGrid.RowDefinitions.Clear();
            _footerGrid.ColumnDefinitions.Clear();
            _footerGrid.Children.Clear();
            // Row 0 holds the title, row 1 the message and row 2 the footer grid, each sized by
            // the star weight from its Pert property.
            _messageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(BrilelinHeadPert, GridUnitType.Star) });  // header
            _messageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(BrilelinMiddelPert, GridUnitType.Star) }); // message
            _messageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(BrilelinFooterPert, GridUnitType.Star) }); // button row
            // Children.Add(view, left, right, top, bottom) treats right and bottom as exclusive
            // edges, so 0, 1, 0, 1 means column 0, row 0.
            _messageGrid.Children.Add(brilelinHeader_Label, 0, 1, 0, 1);
            _messageGrid.Children.Add(BrilelinMessage_Label, 0, 1, 1, 2);
            BrilelinMessage_Label.Margin = new Thickness(10, 10, 10, 10);
            _messageGrid.Margin = new Thickness(0, 0, 0, 0);



            // Twelve equal columns (all weight 8, so each is one twelfth of the width) let one to
            // four buttons share the footer evenly with spans of 12, 6, 4 or 3 columns.
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12


            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12

            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });   // divide screen 12
            _footerGrid.BackgroundColor = Color.CornflowerBlue;
            _messageGrid.Children.Add(_footerGrid, 0, 1, 2, 3);
         

          
            // For example, a count of 3 places buttons over columns 0-3, 4-7 and 8-11, each a
            // third of the footer. A count of 0 or above 4 adds no button, leaving a bare footer
            // with nothing to tap.
            switch (_BrilelinButtonCount)
            {
                case 1:
                    _footerGrid.Children.Add(_button1, 0, 12, 0, 1);
                    break;
                case 2:
                    _footerGrid.Children.Add(_button1, 0, 6, 0, 1);
                    _footerGrid.Children.Add(_button2, 6, 12, 0, 1);
                    break;
                case 3:
                    _footerGrid.Children.Add(_button1, 0, 4, 0, 1);
                    _footerGrid.Children.Add(_button2, 4, 8, 0, 1);
                    _footerGrid.Children.Add(_button3, 8, 12, 0, 1);
                    break;
                case 4:
                    _footerGrid.Children.Add(_button1, 0, 3, 0, 1);
                    _footerGrid.Children.Add(_button2, 3, 6, 0, 1);
                    _footerGrid.Children.Add(_button3, 6, 9, 0, 1);
                    _footerGrid.Children.Add(_button4, 9, 12, 0, 1);
                    break;
            }
            // StaysOpen keeps a tap outside the popup from dismissing it, so the popup closes only
            // through a button tap in _ButtonClick.
            this.StaysOpen = true;
            this.IsOpen = true;
        }
        /// <summary>
        /// The setter writes straight to the header label, so the title can change while the popup
        /// is open.
        /// </summary>
        public string BrilelinPopUpTitle
        {
            get { return _BrilelinHeaderTitleText; }
            set 
            { 
                _BrilelinHeaderTitleText = value;
                brilelinHeader_Label.Text = _BrilelinHeaderTitleText;
            }
        }
        /// <summary>
        /// Shown in row 1; with a message weight of 0 or 5, as in the presets, there is little or
        /// no room for it.
        /// </summary>
        public string BrilelinMessageText
        {
            get { return _BrilelinMessageText; }
            set
            {
                _BrilelinMessageText = value;
                BrilelinMessage_Label.Text = _BrilelinMessageText;
            }
        }
        /// <summary>
        /// Each button text setter updates its button at once, but a button only appears if
        /// BrilelinButtonCount reaches its position when BrilelinPopOpen runs.
        /// </summary>
        public string BrilelinButton1Text
        {
            get { return _button1Text; }
            set 
            {
                _button1Text = value;
                _button1.BrilelinLabelText = _button1Text;
            }
        }
        public string BrilelinButton2Text
        {
            get { return _button2Text; }
            set
            {
                _button2Text = value;
                _button2.BrilelinLabelText = _button2Text;
            }
        }
        public string BrilelinButton3Text
        {
            get { return _button3Text; }
            set
            {
                _button3Text = value;
                _button3.BrilelinLabelText = _button3Text;
            }
        }
        public string BrilelinButton4Text
        {
            get { return _button4Text; }
            set
            {
                _button4Text = value;
                _button4.BrilelinLabelText = _button4Text;
            }
        }
        /// <summary>
        /// Unlike the row weights, the height goes to PopupView immediately.
        /// </summary>
        public double BrilelinPopUpHeight
        {
            get { return _BrilelinHeight; }
            set
            {
                _BrilelinHeight = value;
                this.PopupView.HeightRequest = _BrilelinHeight;
            }
        }
        /// <summary>
        /// Read only by BrilelinPopOpen, so a change made after opening shows at the next call.
        /// </summary>
        public int BrilelinButtonCount
        {
            get { return _BrilelinButtonCount; }
            set { _BrilelinButtonCount = value; }
        }

        /// <summary>
        /// Applies the size as given, without AdjustFontSize as used in the constructors, and
        /// affects only the header label, not the message label.
        /// </summary>
        public void BrilelinPopupLabelSetFontSize(int FontSize)
        {
            brilelinHeader_Label.FontSize = FontSize;
        }

      void PositveClose(object sender, EventArgs e)
        {
            this.IsOpen = false;
        }
        void CancelClose(object sender, EventArgs e)
        {
            this.IsOpen = false;
        }
    }
}
