/*
 * Shows a modal message or input dialog using a Syncfusion SfPopupLayout held inside a
 * StackLayout. The caller sets the icon, button mode, message mode and texts through properties,
 * then calls BrilelinMessageBoxVisible, which rebuilds the header, content and footer templates
 * from those fields and opens the popup. Tapping a footer label runs one of four close handlers.
 * Each handler records a result string, copies the entry text in Input mode, closes the popup and
 * raises BrilelinMessageClosing. The caller reads BrilelinButtonReturnValue and BrilelinEntryValue
 * from that event. Settings changed after the popup opens only take effect the next time
 * BrilelinMessageBoxVisible runs.
 */
using System;
using Xamarin.Forms;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.SfSchedule.XForms;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfPicker.XForms;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.BRILELINControls;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SignaturePad;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Syncfusion.XForms.Buttons;
using System.Xml.Serialization;
namespace ValroNia.Modules.BRILELINControls
{
   /// <summary>
   /// The popup is this layout's single child. It is built once in the constructor and then reused
   /// for every showing; only its templates are replaced.
   /// </summary>
   public class BrilelinMessageBox : StackLayout
    {
        /// <summary>
        /// Created in InitializeComponent and never replaced, so styling set there carries over to
        /// every dialog this instance shows.
        /// </summary>
        private SfPopupLayout pPopUp;


        /// <summary>
        /// Body text, used only when _messageboxmode is Message; starts as an empty string.
        /// </summary>
        string _MessageBoxContent = "";
        /// <summary>
        /// These three fields are read only while the templates are built or instantiated, so they
        /// must be set before BrilelinMessageBoxVisible is called.
        /// </summary>
        private BrilelinMessageButtonMode _buttonMode;
        private BrilelinMessageMode _messageboxmode;
        private BrilelinMessageBoxIcons _boxIcon;

        /// <summary>
        /// Holds "OK", "CANCEL", "YES" or "NO" after a tap. Opening the dialog does not reset it,
        /// so it keeps the last result until the next tap or until the caller sets it.
        /// </summary>
        string _messagebuttonValue = "";

        /// <summary>
        /// Question shown above the entry box in Input mode.
        /// </summary>
        private string _entryquestiontext;
        /// <summary>
        /// Each recognizer and label is recreated only by the button modes that use it; in other
        /// modes the field keeps whatever an earlier showing left there.
        /// </summary>
        private TapGestureRecognizer p_oktapevent;
        private TapGestureRecognizer p_yestapevent;
        private TapGestureRecognizer p_notapevent;
        private TapGestureRecognizer p_canceltapevent;
        private Label p_okbtn;
        private Label p_yesbtn;
        private Label p_nobtn;
        private Label p_cancelbtn;
        /// <summary>
        /// Assigned only when the content template is instantiated in Input mode. The close
        /// handlers read it only in that mode.
        /// </summary>
        private Entry _eistxtbox;
        /// <summary>
        /// Entry text captured at close time, exposed through BrilelinEntryValue.
        /// </summary>
        private string _brilelinEntryTxt;

        /// <summary>
        /// Raised with null event args after the popup has been closed and the result fields have
        /// been updated; the sender is this message box.
        /// </summary>
        public event EventHandler BrilelinMessageClosing;

        /// <summary>
        /// Builds and styles the popup at once, so the public properties can be set in any order
        /// before showing.
        /// </summary>
        public BrilelinMessageBox()
        {         
          InitializeComponent();
        }

        /// <summary>
        /// Applies fixed styling: a blue bold centred header, rounded corners and a popup height of
        /// 530 that does not depend on the content. The header font size goes through
        /// AdjustFontSize and is then passed through Convert.ToInt32.
        /// </summary>
        private void InitializeComponent()
        {
            pPopUp = new SfPopupLayout();          
            pPopUp.PopupView.PopupStyle.CornerRadius = 5;
           pPopUp.PopupView.HeightRequest = 530;
            pPopUp.PopupView.PopupStyle.HeaderBackgroundColor = Color.CornflowerBlue;
            pPopUp.PopupView.PopupStyle.HeaderFontAttribute = FontAttributes.Bold;
            pPopUp.PopupView.PopupStyle.HeaderFontSize = Convert.ToInt32(BrilelinScreenGenStruct.AdjustFontSize(25));
            pPopUp.PopupView.PopupStyle.HeaderTextAlignment = TextAlignment.Center;
            pPopUp.PopupView.PopupStyle.HeaderTextColor = Color.White;
            Children.Add(pPopUp);
        }

        /// <summary>
        /// Rebuilds all three templates from the current field values. BrilelinMessageBoxVisible
        /// calls it before each opening, so property changes made between showings are picked up.
        /// </summary>
        private void BrilelinCreateMessBox()
        {
         
            // Clears the previous templates first so nothing from the last showing stays attached
            // while the new ones are built.
            pPopUp.PopupView.ContentTemplate = null;
            pPopUp.PopupView.FooterTemplate = null;
            pPopUp.PopupView.HeaderTemplate = null;

            // The lambda runs when the popup instantiates the header, and it reads _boxIcon at
            // that moment. An icon value not matched below leaves the image with no source and an
            // empty title.
            DataTemplate HeaderTemp = new DataTemplate(() =>
            {
                StackLayout headerStack = new StackLayout();
                headerStack.Margin = new Thickness(10, 10, 10, 10);
                BrilelinGrid iconGrid = new BrilelinGrid();
                BrilelinGrid iconInnerGrid = new BrilelinGrid();
                iconGrid.VerticalOptions = LayoutOptions.Fill;
                iconGrid.HorizontalOptions = LayoutOptions.Fill;
                           
                iconInnerGrid.HorizontalOptions = LayoutOptions.Center;
                iconInnerGrid.VerticalOptions = LayoutOptions.Center;
                Image iconImage = new Image();                
                Label headerLabel = new Label();
                headerLabel.Text = "";
                switch (_boxIcon)
                {                                         
                    case BrilelinMessageBoxIcons.Alert:
                        iconImage.Source =BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "exclamation-triangle", 20, Color.White);
                        headerLabel.Text = "Alert !";
                        break;
                    case BrilelinMessageBoxIcons.Cancel:
                        iconImage.Source = BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "times-circle", 20, Color.White);
                        headerLabel.Text = "Cancel";
                        break;
                    case BrilelinMessageBoxIcons.Information:
                        iconImage.Source = BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "info-circle", 20, Color.White);
                        headerLabel.Text = "Information";
                        break;
                    case BrilelinMessageBoxIcons.Question:
                        iconImage.Source = BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "question-circle", 20, Color.White);
                        headerLabel.Text = "Question";
                        break;
                    case BrilelinMessageBoxIcons.Success:
                        iconImage.Source = BrilelinDFunctions.BrilelinFontImageGet(BrilelinFontFamilyOptions.FontAwsome, "check-circle", 20, Color.White);
                        headerLabel.Text = "Success";
                        break;
                }
               
                iconInnerGrid.Children.Add(iconImage);
                iconGrid.Children.Add(iconInnerGrid);
                
               
                // These options override the Fill options set above. The icon grid expands toward
                // its end and the label toward its start, so the icon and the title meet in the
                // centre of the header.
                iconGrid.HorizontalOptions = LayoutOptions.EndAndExpand ;
                iconGrid.VerticalOptions = LayoutOptions.Center;
                headerLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                headerLabel.VerticalOptions = LayoutOptions.Center;
                headerLabel.TextColor = Color.White;
                headerStack.Orientation = StackOrientation.Horizontal;
                headerStack.Children.Add(iconGrid);
                headerStack.Children.Add(headerLabel);
                return headerStack;
            });
            // The footer grid is built here, outside its template, so the template returns this
            // one instance each time it is invoked.
            Grid p_footergrid = new Grid();
            p_footergrid.RowDefinitions.Add(new RowDefinition());
            // Each button gets its own column of equal default width. A mode value not listed
            // leaves the grid without columns or labels, so the dialog has no footer control that
            // closes it.
            switch (_buttonMode)
            {                  
                // A single column: the OK label records "OK".
                case BrilelinMessageButtonMode.OK:
                    p_footergrid.ColumnDefinitions.Add(new ColumnDefinition());
                    p_okbtn = new Label();
                    p_okbtn.Text = "OK";
                    p_okbtn.FontAttributes = FontAttributes.Bold;
                    p_okbtn.BackgroundColor = Color.CornflowerBlue;
                    p_okbtn.TextColor = Color.White;
                    p_okbtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);                    
                    p_okbtn.HorizontalTextAlignment = TextAlignment.Center;
                    p_okbtn.VerticalTextAlignment = TextAlignment.Center;
                    p_oktapevent = new TapGestureRecognizer();
                    p_oktapevent.Tapped += PositveClose;
                    p_oktapevent.NumberOfTapsRequired = 1;
                    p_okbtn.GestureRecognizers.Add(p_oktapevent);
                    p_footergrid.Children.Add(p_okbtn, 0, 0);
                    break;
                // Two columns: the OK label records "OK" and the Cancel label records "CANCEL".
                case BrilelinMessageButtonMode.OKCancel:
                    p_footergrid.ColumnDefinitions.Add(new ColumnDefinition());
                    p_footergrid.ColumnDefinitions.Add(new ColumnDefinition());
                    p_okbtn = new Label();
                    p_okbtn.Text = "OK";
                    p_okbtn.FontAttributes = FontAttributes.Bold;
                    p_okbtn.BackgroundColor = Color.CornflowerBlue;
                    p_okbtn.TextColor = Color.White;
                    p_okbtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);                    
                    p_okbtn.HorizontalTextAlignment = TextAlignment.Center;
                    p_okbtn.VerticalTextAlignment = TextAlignment.Center;
                    p_oktapevent = new TapGestureRecognizer();
                    p_oktapevent.Tapped += PositveClose;
                    p_oktapevent.NumberOfTapsRequired = 1;
                    p_okbtn.GestureRecognizers.Add(p_oktapevent);
                    p_cancelbtn = new Label();
                    p_cancelbtn.Text = "Cancel";
                    p_cancelbtn.FontAttributes = FontAttributes.Bold;
                    p_cancelbtn.BackgroundColor = Color.CornflowerBlue;
                    p_cancelbtn.TextColor = Color.White;
                    p_cancelbtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);                    
                    p_cancelbtn.HorizontalTextAlignment = TextAlignment.Center;
                    p_cancelbtn.VerticalTextAlignment = TextAlignment.Center;
                    p_canceltapevent = new TapGestureRecognizer();
                    p_canceltapevent.Tapped += CancelClose;
                    p_canceltapevent.NumberOfTapsRequired = 1;
                    p_cancelbtn.GestureRecognizers.Add(p_canceltapevent);
                    p_footergrid.Children.Add(p_okbtn, 0, 0);
                    p_footergrid.Children.Add(p_cancelbtn, 1, 0);
                    break;
                // Two columns wired to YesClose and NoClose: the first label records "YES" and the
                // second records "NO", whatever text they show.
                case BrilelinMessageButtonMode.YesNo:
                    p_footergrid.ColumnDefinitions.Add(new ColumnDefinition());
                    p_footergrid.ColumnDefinitions.Add(new ColumnDefinition());
                    p_yesbtn = new Label();
                    p_yesbtn.Text = "OK";
                    p_yesbtn.FontAttributes = FontAttributes.Bold;
                    p_yesbtn.BackgroundColor = Color.CornflowerBlue;
                    p_yesbtn.TextColor = Color.White;
                    p_yesbtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);                    
                    p_yesbtn.HorizontalTextAlignment = TextAlignment.Center;
                    p_yesbtn.VerticalTextAlignment = TextAlignment.Center;
                    p_yestapevent = new TapGestureRecognizer();
                    p_yestapevent.Tapped += YesClose;
                    p_yestapevent.NumberOfTapsRequired = 1;
                    p_yesbtn.GestureRecognizers.Add(p_yestapevent);

                    p_nobtn = new Label();
                    p_nobtn.Text = "Cancel";
                    p_nobtn.FontAttributes = FontAttributes.Bold;
                    p_nobtn.BackgroundColor = Color.CornflowerBlue;
                    p_nobtn.TextColor = Color.White;
                    p_nobtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);
                
                    p_nobtn.HorizontalTextAlignment = TextAlignment.Center;
                    p_nobtn.VerticalTextAlignment = TextAlignment.Center;
                    p_notapevent = new TapGestureRecognizer();
                    p_notapevent.Tapped += NoClose;
                    p_notapevent.NumberOfTapsRequired = 1;
                    p_nobtn.GestureRecognizers.Add(p_notapevent);
                    p_footergrid.Children.Add(p_yesbtn, 0, 0);
                    p_footergrid.Children.Add(p_nobtn, 1, 0);
                    break;
                // Three columns, left to right: the first label records "YES", the second "NO" and
                // the third "CANCEL".
                case BrilelinMessageButtonMode.YesNoCancel:
                    p_footergrid.ColumnDefinitions.Add(new ColumnDefinition());
                    p_footergrid.ColumnDefinitions.Add(new ColumnDefinition());
                    p_footergrid.ColumnDefinitions.Add(new ColumnDefinition());
                    p_yesbtn = new Label();
                    p_yesbtn.Text = "OK";
                    p_yesbtn.FontAttributes = FontAttributes.Bold;
                    p_yesbtn.BackgroundColor = Color.CornflowerBlue;
                    p_yesbtn.TextColor = Color.White;
                    p_yesbtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);                   
                    p_yesbtn.HorizontalTextAlignment = TextAlignment.Center;
                    p_yesbtn.VerticalTextAlignment = TextAlignment.Center;
                    p_yestapevent = new TapGestureRecognizer();
                    p_yestapevent.Tapped += YesClose;
                    p_yestapevent.NumberOfTapsRequired = 1;
                    p_yesbtn.GestureRecognizers.Add(p_yestapevent);

                    p_nobtn = new Label();
                    p_nobtn.Text = "No";
                    p_nobtn.FontAttributes = FontAttributes.Bold;
                    p_nobtn.BackgroundColor = Color.CornflowerBlue;
                    p_nobtn.TextColor = Color.White;
                    p_nobtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);                 
                    p_nobtn.HorizontalTextAlignment = TextAlignment.Center;
                    p_nobtn.VerticalTextAlignment = TextAlignment.Center;
                    p_notapevent = new TapGestureRecognizer();
                    p_notapevent.Tapped += NoClose;
                    p_notapevent.NumberOfTapsRequired = 1;
                    p_nobtn.GestureRecognizers.Add(p_notapevent);

                    p_cancelbtn = new Label();
                    p_cancelbtn.Text = "Cancel";
                    p_cancelbtn.FontAttributes = FontAttributes.Bold;
                    p_cancelbtn.BackgroundColor = Color.CornflowerBlue;
                    p_cancelbtn.TextColor = Color.White;
                    p_cancelbtn.FontSize = BrilelinScreenGenStruct.AdjustFontSize(16);                    
                    p_cancelbtn.HorizontalTextAlignment = TextAlignment.Center;
                    p_cancelbtn.VerticalTextAlignment = TextAlignment.Center;
                    p_canceltapevent = new TapGestureRecognizer();
                    p_canceltapevent.Tapped += CancelClose;
                    p_canceltapevent.NumberOfTapsRequired = 1;
                    p_cancelbtn.GestureRecognizers.Add(p_canceltapevent);
                    p_footergrid.Children.Add(p_yesbtn, 0, 0);
                    p_footergrid.Children.Add(p_nobtn, 1, 0);
                    p_footergrid.Children.Add(p_cancelbtn, 2, 0);
                    break;
            }
            
         
            // Hands back the grid prepared above rather than building a new one on each call.
            DataTemplate FooterTemp = new DataTemplate(() =>
            {                
                return p_footergrid;
        
            });

           // In Message mode the content is a single label. Any other mode shows the question
           // label and a new Entry, which replaces _eistxtbox each time the template is
           // instantiated.
           DataTemplate ContentTemp = new DataTemplate(() =>
            {
                StackLayout contentStack = new StackLayout();
                if(_messageboxmode == BrilelinMessageMode.Message)
                {
                    Label p_conln = new Label();
                    p_conln.Text =_MessageBoxContent;                   
                    contentStack.Children.Add(p_conln);
                }
                else
                {
                    Label p_conln = new Label();
                    p_conln.Text = _entryquestiontext;
                    // Stored in a field so the close handlers can read what the user typed.
                    _eistxtbox = new Entry();
                    
                    contentStack.Children.Add(p_conln);
                    contentStack.Children.Add(_eistxtbox);
                }
              
               
                return contentStack;
            });
            // The templates are attached only after all three are built, so the popup never holds
            // a partial set.
            pPopUp.PopupView.ContentTemplate = ContentTemp;
            pPopUp.PopupView.HeaderTemplate = HeaderTemp;
            pPopUp.PopupView.FooterTemplate = FooterTemp;
        }

        /// <summary>
        /// The public way to show the dialog. With StaysOpen set to true, a tap outside does not
        /// close it, so only the footer buttons end it.
        /// </summary>
        public void BrilelinMessageBoxVisible()
        {
            BrilelinCreateMessBox();
            pPopUp.StaysOpen = true; pPopUp.IsOpen = true;
        }

        /// <summary>
        /// Plain accessors. Setting these while the dialog is open changes nothing until the next
        /// BrilelinMessageBoxVisible call.
        /// </summary>
        public BrilelinMessageButtonMode BrilelinButtonView { get { return _buttonMode; } set { _buttonMode = value; } }
        public BrilelinMessageMode BrilelinMessageBoxMode { get { return _messageboxmode; } set { _messageboxmode = value; } }

        /// <summary>
        /// Question text for Input mode; ignored in Message mode.
        /// </summary>
        public string BrilelinEntryLabelText { get { return _entryquestiontext; } set { _entryquestiontext = value; } }

        /// <summary>
        /// Selects the header icon and title; Alert, Cancel, Information, Question and Success are
        /// handled.
        /// </summary>
        public BrilelinMessageBoxIcons BrilelinIcon { get { return _boxIcon; } set { _boxIcon = value; } }

        /// <summary>
        /// Shared close pattern: record the result, capture the entry text, close the popup, then
        /// notify. The order matters, because subscribers read the result properties inside the
        /// event.
        /// </summary>
        private void PositveClose(object sender,EventArgs e)
        {
            _messagebuttonValue = "OK";
            if(_messageboxmode == BrilelinMessageMode.Input)
            {
                // Reads the Entry that the content template created for this showing.
                _brilelinEntryTxt = _eistxtbox.Text;
            }
            pPopUp.IsOpen = false;
            // The null check skips the raise when nobody has subscribed.
            if (BrilelinMessageClosing != null)
            {
                BrilelinMessageClosing(this, null);
            }
        }

        /// <summary>
        /// Same sequence as PositveClose, but records "CANCEL".
        /// </summary>
        private void CancelClose(object sender,EventArgs e)
        {
            _messagebuttonValue = "CANCEL";
            if (_messageboxmode == BrilelinMessageMode.Input)
            {
                _brilelinEntryTxt = _eistxtbox.Text;
            }
            pPopUp.IsOpen = false;
            if (BrilelinMessageClosing != null)
            {
                BrilelinMessageClosing(this, null);
            }
        }

        /// <summary>
        /// Same sequence, but records "YES"; used by the first label in the YesNo and YesNoCancel
        /// modes.
        /// </summary>
        private void YesClose(object sender,EventArgs e)
        {
            _messagebuttonValue = "YES";
            if (_messageboxmode == BrilelinMessageMode.Input)
            {
                _brilelinEntryTxt = _eistxtbox.Text;
            }
            pPopUp.IsOpen = false;
            if (BrilelinMessageClosing != null)
            {
                BrilelinMessageClosing(this, null);
            }
        }

        /// <summary>
        /// Same sequence, but records "NO"; used by the second label in the YesNo and YesNoCancel
        /// modes.
        /// </summary>
        private void NoClose(object sender,EventArgs e)
        {
            _messagebuttonValue = "NO";
            if (_messageboxmode == BrilelinMessageMode.Input)
            {
                _brilelinEntryTxt = _eistxtbox.Text;
            }
            pPopUp.IsOpen = false;
            if (BrilelinMessageClosing != null)
            {
                BrilelinMessageClosing(this, null);
            }
        }

        /// <summary>
        /// The result of the last tap. The setter lets a caller clear it between showings, since
        /// opening the dialog does not reset it.
        /// </summary>
        public string BrilelinButtonReturnValue
        {
            get { return _messagebuttonValue; }
            set { _messagebuttonValue = value; }
        }

        /// <summary>
        /// Updated only when the dialog closes in Input mode. After a Message-mode close it still
        /// holds the previous input.
        /// </summary>
        public string BrilelinEntryValue { get { return _brilelinEntryTxt; } set { _brilelinEntryTxt = value; } }

        /// <summary>
        /// Body text for Message mode, read when the content template is instantiated.
        /// </summary>
        public string BrilelinMessageBoxText
        {
            get { return _MessageBoxContent; }
            set { _MessageBoxContent = value; }
        }


    }
}
