/*
 * Wraps a toolbar item whose icon is drawn from a font glyph. The icon setters store the family,
 * glyph, size or colour and call ResetIcon, which rebuilds IconImageSource through
 * BrilelinDFunctions.BrilelinFontImageGet from all four values. The order, text and priority
 * setters copy straight into the base ToolbarItem. Hiding works by turning the icon colour
 * transparent and remembering the previous colour for when the icon is shown again.
 */
using Xamarin.Forms;

using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.DaldeNexfunctons;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinTopScreenMenuItem : ToolbarItem
    {
        private ToolbarItemOrder _BrilelinOrder;
        private int _BrilelinPriority;
        private string _BrilelinText = "";
        private string _BrilelinIconString;
        private string _BrilelinIconName = "";
        private BrilelinFontFamilyOptions _BrilelinFontFamily = BrilelinFontFamilyOptions.FontAwsome;
        private string _BrilelinFontFamilyString = BrilelinGlobals.g_fontawesomeString;
        private int _BrilelinIconSize = 12;

        private Color _BrilelinIconColor = Color.White;

        private BrilelinContentPage _BrilelinContentPage;

        // visibility 
        private bool _BrilelinVisible = true;
        /// <summary>
        /// The colour remembered while the icon is hidden and restored by BrilelinVisibleToolBar.
        /// It starts as white, like the icon colour.
        /// </summary>
        private Color _BrilelinVisibleColor = Color.White;

        public BrilelinTopScreenMenuItem()
        {
            this.InitializeComponent();
        }

        void InitializeComponent()
        {
          
        }

        /// <summary>
        /// Only the icon colour changes, and the item stays in the toolbar. With a yellow icon,
        /// setting false stores yellow in _BrilelinVisibleColor and paints the icon transparent,
        /// and setting true restores yellow. Setting BrilelinIconColor while hidden shows the icon
        /// in that colour at once.
        /// </summary>
        public bool BrilelinVisibleToolBar
        {
            get {
                return this._BrilelinVisible;
            }
            set { 
                this._BrilelinVisible = value;
                if(this._BrilelinVisible)
                {
                    if (this._BrilelinIconColor == Color.Transparent)
                        this._BrilelinIconColor = this._BrilelinVisibleColor;
                    this.ResetIcon();
                }
                else
                {
                    // This guard keeps a second hide from overwriting the remembered colour with
                    // Transparent.
                    if (this._BrilelinIconColor != Color.Transparent)
                        this._BrilelinVisibleColor = this._BrilelinIconColor;
                    this._BrilelinIconColor = Color.Transparent;
                    this.ResetIcon();
                }
                
            }
        }

        public BrilelinContentPage BrilelinContentPage
        {
            get { return this._BrilelinContentPage; }
            set { this._BrilelinContentPage = value; }
        }



        /// <summary>
        /// Mirrors into ToolbarItem.Order, which chooses between the primary toolbar and the
        /// secondary overflow menu.
        /// </summary>
        public ToolbarItemOrder BrilelinOrder
        {
            get
            {
                return this._BrilelinOrder;
            }
            set
            {
                this._BrilelinOrder = value;
                this.Order = this._BrilelinOrder;
            }
        }
        public string BrilelinText
        {

            get
            {
                return this._BrilelinText;
            }
            set
            {
                this._BrilelinText = value;
                this.Text = this._BrilelinText;

            }
        }
        public int BrilelinPriority
        {
            get { return this._BrilelinPriority; }
            set
            {
                this._BrilelinPriority = value;
                this.Priority = this._BrilelinPriority;
            }
        }
        public int BrilelinIconSize
        {
            get { return this._BrilelinIconSize; }
            set
            {
                this._BrilelinIconSize = value;
                this.ResetIcon();
            }
        }
        public Color BrilelinIconColor
        {
            get { return this._BrilelinIconColor; }
            set
            {
                this._BrilelinIconColor = value;
                this.ResetIcon();
            }
        }

        public BrilelinFontFamilyOptions BrilelinFontFamily
        {
            get { return this._BrilelinFontFamily; }
            set
            {
                // Only DALDENEX selects g_DALDENEXFontString. Every other option, FontAwsome
                // included, uses g_fontawesomeString.
                if (value == BrilelinFontFamilyOptions.DALDENEX)
                    this._BrilelinFontFamilyString = BrilelinGlobals.g_DALDENEXFontString;
                else
                    this._BrilelinFontFamilyString = BrilelinGlobals.g_fontawesomeString;
                this._BrilelinFontFamily = value;
                this.ResetIcon();
            }
        }

        public string BrilelinIconString
        {
            get
            {
                return this._BrilelinIconString;
            }
            set
            {
                this._BrilelinIconString = value;
                this.ResetIcon();

            }
        }

        /// <summary>
        /// Rebuilds the icon from the current family, glyph, size and colour, so each icon setter
        /// shows its change at once. An empty glyph string leaves the current icon as it is.
        /// </summary>
        void ResetIcon()
        {
            if (this._BrilelinIconString != "")
                this.IconImageSource = BrilelinDFunctions.BrilelinFontImageGet(this._BrilelinFontFamily, this._BrilelinIconString, this._BrilelinIconSize, this._BrilelinIconColor);
        }
    }
}
