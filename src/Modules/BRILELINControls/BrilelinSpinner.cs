/*
 * Builds the loading overlay: a full-size, initially hidden grey panel holding a card with a title
 * bar and a message line. Owners show or hide it through IsVisible. They change its text through
 * the message and title properties or through BrilelinShow and BrilelinUpdate.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using ValroNia.Modules.ScreenGenFunctions;


namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinSpinner : BrilelinStackLayout
    {

        private BrilelinGrid _BrilelinGrid;
        private BrilelinStackLayout _BrilelinStackLayout;
        private BrilelinTabView _BrilelinTabView;
        private bool _BrilelinCurrentON;
        private bool _BrilelinDontHideScreen;

        private string _message = "";
        private string _Title = "ValroNia";

        private BrilelinLabel MessageTitle = new BrilelinLabel();
        private BrilelinLabel MessageText = new BrilelinLabel();


        public BrilelinSpinner()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The outer grid is 4x4 and the card spans columns 1–2 of row 2. If the grid gets 400 by
        /// 800, the card is 320 wide starting at x=40 and 200 high starting at y=400. Inside the
        /// card, the title takes 40% of the height and the message 60%.
        /// </summary>
        private void InitializeComponent()
        {


            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.BackgroundColor = Color.FromHex("ededed");
            this.IsVisible = false;

            BrilelinGrid MessageBoxGrid = new BrilelinGrid();
            MessageBoxGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(10, GridUnitType.Star)
            });
            MessageBoxGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(40, GridUnitType.Star)
            });
            MessageBoxGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(40, GridUnitType.Star)
            });
            MessageBoxGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(10, GridUnitType.Star)
            });

            MessageBoxGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(25, GridUnitType.Star)
            });
            MessageBoxGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(25, GridUnitType.Star)
            });
            MessageBoxGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(25, GridUnitType.Star)
            });
            MessageBoxGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(25, GridUnitType.Star)
            });
            MessageBoxGrid.BackgroundColor = Color.FromHex("ededed");

            BrilelinGrid MessageVBoxGrid = new BrilelinGrid();
            MessageVBoxGrid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            MessageVBoxGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(40, GridUnitType.Star)
            });
            MessageVBoxGrid.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(60, GridUnitType.Star)
            });

            MessageVBoxGrid.RowSpacing = 0;
            MessageVBoxGrid.BackgroundColor = Color.White;

            MessageTitle.BackgroundColor = Color.CornflowerBlue;
            MessageTitle.TextColor = Color.White;
            MessageTitle.HorizontalTextAlignment = TextAlignment.Center;
            MessageTitle.VerticalTextAlignment = TextAlignment.Center;
            MessageTitle.HorizontalOptions = LayoutOptions.FillAndExpand;
            MessageTitle.VerticalOptions = LayoutOptions.FillAndExpand;
            MessageTitle.Text = _Title;

            MessageText.BackgroundColor = Color.White;
            MessageText.TextColor = Color.CornflowerBlue;
            MessageText.HorizontalTextAlignment = TextAlignment.Center;
            MessageText.VerticalTextAlignment = TextAlignment.Center;
            MessageText.HorizontalOptions = LayoutOptions.FillAndExpand;
            MessageText.VerticalOptions = LayoutOptions.FillAndExpand;

            MessageVBoxGrid.Children.Add(MessageTitle, 0, 1, 0, 1);
            MessageVBoxGrid.Children.Add(MessageText, 0, 1, 1, 2);
            MessageBoxGrid.Children.Add(MessageVBoxGrid, 1, 3, 2, 3);

            this.Children.Add(MessageBoxGrid);



        }

        public Boolean BrilelinSpinnerOn
        {
            get { return _BrilelinCurrentON; }
            set { _BrilelinCurrentON = value; }
        }

        public Boolean BrilelinDontHideScreen
        {
            get { return _BrilelinDontHideScreen; }
            set { _BrilelinDontHideScreen = value; }
        }

        public BrilelinGrid BrilelinGridLink
        {
            get { return _BrilelinGrid; }
            set { _BrilelinGrid = value; }
        }

        public BrilelinTabView BrilelinTabViewLink
        {
            get { return _BrilelinTabView; }
            set { _BrilelinTabView = value; }
        }

        public BrilelinStackLayout BrilelinStackLayoutLink
        {
            get { return _BrilelinStackLayout; }
            set { _BrilelinStackLayout = value; }
        }

        public string BrilelinSpinnerMessage
        {
            get { return _message; }
            set
            {
                _message = value;
                MessageText.Text = _message;
            }
        }

        public string BrilelinSpinnerTitle
        {
            get { return _Title; }
            set
            {
                _Title = value;
                MessageTitle.Text = _Title;
            }
        }

        /// <summary>
        /// Writes the label only when the new text differs from the stored one.
        /// </summary>
        public void BrilelinShow(string p_message = "")  //Just changes message
        {
            if (p_message != _message)
            {
                _message = p_message;
                MessageText.Text = _message;
            }
        }
        public void BrilelinUpdate(string p_message = "")// Always sets the message
        {
            _message = p_message;
            MessageText.Text = _message;
        }



    }
}
