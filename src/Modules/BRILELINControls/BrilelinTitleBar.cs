/*
 * Builds a one-row title bar with a back or menu button at the left, a title label, and up to four
 * icon buttons on the right chosen by the TitleBarOptions list. Callers set TitleBarOptions,
 * BrilelinBtnFoundOnPage and the layout flags, then call BrilelinTitleBarGen. BrilelinTitleBarGen
 * first runs BrilelinAddOption, which turns each listed type into a configured button in the next
 * free slot from BrilelinOption1 to BrilelinOption4; it then places the back button, the title and
 * the filled slots in the grid. Clicks on Note, Help and Measure buttons lock the clicked button
 * and are re-raised as EventNotes, EventHelp and EventMeasure. A Timer entry reuses the shared
 * BrilelinGlobals.g_BrilelinTimer instead of a new button and records which slot it took.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinTitleBar:BrilelinGrid
    {
        /// <summary>
        /// Rebuilt in the constructor with chevron icons, and the BrilelinHamburger property
        /// switches it to the bars icon. BrilelinTitleBarGen adds it to column 0 unless
        /// BrilelinNoBackBtn is true.
        /// </summary>
        public BrilelinButton BrilelinBackBtn = new BrilelinButton();
        /// <summary>
        /// Raised from BtnMeasure, BtnNotes and BtnHelp with the clicked button as sender. With no
        /// subscriber, a click only locks the button.
        /// </summary>
        public event EventHandler EventMeasure;
        public event EventHandler EventNotes;
        public event EventHandler EventHelp;

        public BrilelinLabel BrilelinTitle = new BrilelinLabel();
        /// <summary>
        /// BrilelinAddOption fills these slots in order. A slot stays null when fewer options are
        /// listed, and BrilelinTitleBarGen places only the non-null slots.
        /// </summary>
        public BrilelinButton BrilelinOption1;
        public BrilelinButton BrilelinOption2;
        public BrilelinButton BrilelinOption3;
        public BrilelinButton BrilelinOption4;
        /// <summary>
        /// Read only in BrilelinTitleBarGen, so it must be set before that call.
        /// </summary>
        public bool BrilelinNoBackBtn = false;
        /// <summary>
        /// Also read only in BrilelinTitleBarGen. When true, the title is centred across columns 1
        /// to 4 whatever the option count.
        /// </summary>
        public bool CenterTitle = false;
        public bool BrilelinHamburgerInsteadOfBackButton = false;  // If want the left side to be Bars and not an <
        /// <summary>
        /// Set through BrilelinBtnFoundOnPage and copied into each option button and into the
        /// shared timer by BrilelinAddOption. It must therefore be assigned before
        /// BrilelinTitleBarGen runs, and a later change does not reach buttons already built.
        /// </summary>
        private BrilelinContentPage _BrilelinBtnFoundOnPage;
        /// <summary>
        /// The next free slot, from 1 to 4. It is reset to 1 at the start of each BrilelinAddOption
        /// and advanced once per list entry.
        /// </summary>
        private int CurrentOpenBtn = 1;
        /// <summary>
        /// The slot number, from 1 to 4, that received the shared timer. It stays 0 until a Timer
        /// entry is placed.
        /// </summary>
        public int BrilelinTimerSlotNumber = 0;

        /// <summary>
        /// The order of entries decides the slot order from left to right, and only the first four
        /// entries receive a slot.
        /// </summary>
        public List<BrilelinButtonTypeName> TitleBarOptions = new List<BrilelinButtonTypeName>();
        public BrilelinTitleBar()
        {
            this.RowSpacing = 0;
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Six columns on a 100-star total. Column 0 (12%) holds the back button, column 1
            // (40%) starts the title, and columns 2 to 5 (12% each) hold the option buttons.
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.BackgroundColor = Color.CornflowerBlue;

            BrilelinBackBtn = new BrilelinButton();
            BrilelinBackBtn.BrilelinButtonStateMode = BrilelinButtonState.Icon;
            BrilelinBackBtn.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
            BrilelinBackBtn.BrilelinIconColor = Color.White;
            BrilelinBackBtn.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(50);

            BrilelinBackBtn.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
            BrilelinBackBtn.HasShadow = false;
            BrilelinBackBtn.BrilelinBorderColor = Color.Transparent;
            BrilelinBackBtn.Margin = new Thickness(3, 3, 3, 3);


            if (BrilelinHamburgerInsteadOfBackButton)
            {
                BrilelinBackBtn.BrilelinIconString = "bars-primary";
                BrilelinBackBtn.BrilelinIconDuoString = "bars-secondary";
            }
            else
            {
                BrilelinBackBtn.BrilelinIconString = "chevron-circle-left-primary";
                BrilelinBackBtn.BrilelinIconDuoString = "chevron-circle-left-secondary";

            }

            BrilelinTitle = new BrilelinLabel();
            BrilelinTitle.TextColor = Color.White;
            BrilelinTitle.HorizontalTextAlignment = TextAlignment.Start;
            BrilelinTitle.VerticalTextAlignment = TextAlignment.Center;
            BrilelinTitle.VerticalOptions = LayoutOptions.Center;

            BrilelinTitle.FontSize = BrilelinScreenGenStruct.AdjustFontSize(24);
    
           

        }
        /// <summary>
        /// Lays the bar out from the current fields, so it should be called after the options, the
        /// page and the flags are configured.
        /// </summary>
        public void BrilelinTitleBarGen()
        {

            // Runs first because the placement below reads the BrilelinOption slots that this call
            // fills.
            this.BrilelinAddOption();


            if (this.BrilelinNoBackBtn == false)
                this.Children.Add(this.BrilelinBackBtn, 0, 1, 0, 1);


            // Options are right-aligned: the first one goes in column 6 minus the count, so the
            // last filled slot ends in column 5. With 2 options p_columnPos is 4 and they take
            // columns 4 and 5; with none it is 6.
            int p_size = TitleBarOptions.Count;

            int p_columnPos = 0;

            switch (p_size)
            {
                case 0:
                    p_columnPos = 6;
                    break;
                case 1:
                    p_columnPos = 5;
                    break;
                case 2:
                    p_columnPos = 4;
                    break;
                case 3:
                    p_columnPos = 3;
                    break;
                case 4:
                    p_columnPos = 2;
                    break;

            }
            if (this.CenterTitle)
            {
                this.BrilelinTitle.HorizontalTextAlignment = TextAlignment.Center;
                this.Children.Add(this.BrilelinTitle, 1, 5, 0, 1);

            }
            else
                this.Children.Add(this.BrilelinTitle, 1, Math.Max(p_columnPos - 1, 2), 0, 1);

            // Each filled slot takes the next column and moves the position one to the right.
            if (BrilelinOption1 != null)
            {
                this.Children.Add(this.BrilelinOption1, p_columnPos, p_columnPos + 1, 0, 1);
                p_columnPos++;
            }
            if (BrilelinOption2 != null)
            {
                this.Children.Add(this.BrilelinOption2, p_columnPos, p_columnPos + 1, 0, 1);
                p_columnPos++;
            }
            if (BrilelinOption3 != null)
            {
                this.Children.Add(this.BrilelinOption3, p_columnPos, p_columnPos + 1, 0, 1);
                p_columnPos++;
            }
            if (BrilelinOption4 != null)
            {
                this.Children.Add(this.BrilelinOption4, p_columnPos, p_columnPos + 1, 0, 1);
            }

        }
        /// <summary>
        /// Turns each TitleBarOptions entry into a button. Note, Help, Measure, House and View each
        /// get a new duotone icon button tied to the owning page, and Note, Help and Measure also
        /// get a click handler that forwards to the matching event. The button then goes into the
        /// slot numbered by CurrentOpenBtn.
        /// </summary>
        public void BrilelinAddOption()
        {
            this.CurrentOpenBtn = 1;

           
            foreach (BrilelinButtonTypeName btnType in this.TitleBarOptions)
            {

                BrilelinButton btn = new BrilelinButton();

                switch (btnType)
                {
                    case BrilelinButtonTypeName.Note:
                        {

                            btn.BrilelinButtonStateMode = BrilelinButtonState.Icon;
                            btn.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(44);
                            btn.BrilelinIconString = "microphone-primary";
                            btn.BrilelinIconDuoString = "microphone-secondary";
                            btn.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
                            btn.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
                            btn.BrilelinIconColor = Color.White;
                            btn.IsVisible = true;
                            btn.BrilelinBorderColor = Color.Transparent;
                            btn.BrilelinContentPage = this._BrilelinBtnFoundOnPage;
                            btn.BrilelinBtnClick += BtnNotes;
                            break;
                        }
					case BrilelinButtonTypeName.Help:
						{

							btn.BrilelinButtonStateMode = BrilelinButtonState.Icon;
							btn.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(44);
							btn.BrilelinIconString = "question-circle-primary";
							btn.BrilelinIconDuoString = "question-circle-secondary";
							btn.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
							btn.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
							btn.BrilelinIconColor = Color.White;
							btn.IsVisible = true;
							btn.BrilelinBorderColor = Color.Transparent;
							btn.BrilelinContentPage = this._BrilelinBtnFoundOnPage;
							btn.BrilelinBtnClick += BtnHelp;
							break;
						}
					case BrilelinButtonTypeName.Measure:
                        {

                            btn.BrilelinButtonStateMode = BrilelinButtonState.Icon;
                            btn.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(44);
                            btn.BrilelinIconString = "clipboard-list-primary";
                            btn.BrilelinIconDuoString = "clipboard-list-secondary";
                            btn.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
                            btn.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
                            btn.BrilelinIconColor = Color.White;
                            btn.IsVisible = true;
                            btn.BrilelinBorderColor = Color.Transparent;
                            btn.BrilelinContentPage = this._BrilelinBtnFoundOnPage;
                            btn.BrilelinButtonTypeName = BrilelinButtonTypeName.Measure;
                            btn.BrilelinBtnClick += BtnMeasure;
                            break;
                        }
                    // No click handler is attached here for House or View.
                    case BrilelinButtonTypeName.House:
                        {

                            btn.BrilelinButtonStateMode = BrilelinButtonState.Icon;
                            btn.BrilelinBorderColor = Color.Transparent;
                            btn.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(44);
                            btn.BrilelinIconString = "house-primary";
                            btn.BrilelinIconDuoString = "house-secondary";
                            btn.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
                            btn.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
                            btn.BrilelinIconColor = Color.White;
                            btn.IsVisible = true;
                            btn.BrilelinContentPage = this._BrilelinBtnFoundOnPage;
                            btn.BrilelinButtonTypeName = BrilelinButtonTypeName.House;
                            break;
                        }
                    case BrilelinButtonTypeName.View:
                        {

                            btn.BrilelinButtonStateMode = BrilelinButtonState.Icon;
                            btn.BrilelinIconFontSize = BrilelinScreenGenStruct.AdjustFontSize(44);
                            btn.BrilelinBorderColor = Color.Transparent;
                            btn.BrilelinIconString = "eye-primary";
                            btn.BrilelinIconDuoString = "eye-secondary";
                            btn.BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsomeDuo;
                            btn.BrilelinIconDuoColor = Color.FromHex("#a9c4f5");
                            btn.BrilelinIconColor = Color.White;
                            btn.IsVisible = true;
                            btn.BrilelinContentPage = this._BrilelinBtnFoundOnPage;
                            btn.BrilelinButtonTypeName = BrilelinButtonTypeName.View;
                            break;
                        }
                    // Timer builds no button of its own. The single shared timer from
                    // BrilelinGlobals is rebound to this bar's page and placed in the slot, so
                    // building another bar with a Timer entry points the timer at that bar's page
                    // instead.
                    case BrilelinButtonTypeName.Timer:
                        {
                            BrilelinGlobals.g_BrilelinTimer.BrilelinContentPage = this._BrilelinBtnFoundOnPage;
                            BrilelinGlobals.g_BrilelinTimer.BrilelinCallingPage = this._BrilelinBtnFoundOnPage;
                            BrilelinGlobals.g_BrilelinTimer.IsVisible = true;
                            BrilelinGlobals.g_BrilelinTimer.Margin = new Thickness(3, 3, 3, 3);
                            btn = BrilelinGlobals.g_BrilelinTimer;
                            break;
                        }

                }
               
                // Slots beyond the fourth have no case, so a fifth entry's button is built but not
                // stored. Every stored button, the shared timer included, loses its shadow and
                // border and gets a 3-unit margin.
                switch (this.CurrentOpenBtn)
                {
                    case 1:
                        this.BrilelinOption1 = btn;
                        this.BrilelinOption1.HasShadow = false;
                        this.BrilelinOption1.BrilelinBorderColor = Color.Transparent;
                        this.BrilelinOption1.Margin = new Thickness(3, 3, 3, 3);


                        break;
                    case 2:
                        this.BrilelinOption2 = btn;
                        this.BrilelinOption2.HasShadow = false;
                        this.BrilelinOption2.BrilelinBorderColor = Color.Transparent;
                        this.BrilelinOption2.Margin = new Thickness(3, 3, 3, 3);
                        break;
                    case 3:
                        this.BrilelinOption3 = btn;
                        this.BrilelinOption3.HasShadow = false;
                        this.BrilelinOption3.BrilelinBorderColor = Color.Transparent;
                        this.BrilelinOption3.Margin = new Thickness(3, 3, 3, 3);
                        break;
                    case 4:
                        this.BrilelinOption4 = btn;
                        this.BrilelinOption4.HasShadow = false;
                        this.BrilelinOption4.BrilelinBorderColor = Color.Transparent;
                        this.BrilelinOption4.Margin = new Thickness(3, 3, 3, 3);
                        break;

                }
                // Records the slot before CurrentOpenBtn advances, so the number matches the
                // BrilelinOptionN field that holds the timer.
                if (btnType == BrilelinButtonTypeName.Timer)
                    this.BrilelinTimerSlotNumber = this.CurrentOpenBtn;

                this.CurrentOpenBtn += 1;

            }

        }
        /// <summary>
        /// Setting this updates both the flag and the back button's icon pair at once. Writing
        /// BrilelinHamburgerInsteadOfBackButton directly changes only the flag.
        /// </summary>
        public bool BrilelinHamburger
        {
            get
            {
                return this.BrilelinHamburgerInsteadOfBackButton;
            }
            set
            {
                this.BrilelinHamburgerInsteadOfBackButton = value;
                if (value == true)
                {
                    this.BrilelinBackBtn.BrilelinIconString = "bars-primary";
                    this.BrilelinBackBtn.BrilelinIconDuoString = "bars-secondary";
                }
                else
                {
                    this.BrilelinBackBtn.BrilelinIconString = "chevron-circle-left-primary";
                    this.BrilelinBackBtn.BrilelinIconDuoString = "chevron-circle-left-secondary";

                }

            }
        }
        public BrilelinContentPage BrilelinBtnFoundOnPage
        {
            get { return _BrilelinBtnFoundOnPage; }
            set
            {
                _BrilelinBtnFoundOnPage = value;

            }
        }
        /// <summary>
        /// Sets the clicked button's lock flag, then forwards the click. The cast expects the
        /// sender to be a BrilelinButton, which holds for the buttons wired in BrilelinAddOption.
        /// </summary>
        void BtnMeasure(object sender, System.EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;

            // With no subscriber nothing is raised, but the button has already been locked.
            if (EventMeasure != null)
            {
                EventMeasure(sender, e);
            }

        }
        void BtnNotes(object sender, System.EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;

            if (EventNotes != null)
            {
                EventNotes(sender, e);
            }

        }
        void BtnHelp(object sender, System.EventArgs e)
        {
            ((BrilelinButton)sender).BrilelinButtonLockBtn = true;

            if (EventHelp != null)
            {
                EventHelp(sender, e);
            }

        }
    }


}
