/*
 * Keeps the app's shared state in public static fields, so any code can read and write it without
 * an instance. The state covers the server call helper and its returned values, the application
 * being filled in, the current screen and its controls, image folders and upload counts, and
 * screen size, fonts and colours. The fields are initialized in declaration order the first time
 * the class is used. The example host assigns the screen size here before it creates App.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ValroNia.Modules.BRILELINControls;
using ValroNia.Modules.ScreenGenFunctions;
using ValroNia.Modules.DaldeNexfunctons;

namespace ValroNia
{
    public static class BrilelinGlobals
    {
        // ... server calls and their return values
        public static BrileLinAsyncCalls g_BrilelinServerCall = new BrileLinAsyncCalls();
        public static List<BRILELINReturnValues> g_returnDBValues = new List<BRILELINReturnValues>();
        public static string dbNum;
        public static string g_Pepper;
        public static string g_Pepper2;
        public static string g_userID;
        public static string g_TimeZone;
        public static string g_AzureAudioContainer = "audio";

        // ... application being filled in
        public static string g_appID = "";
        /// <summary>
        /// These four start as empty strings, while g_countyID and the other text fields with no
        /// initializer start null, so a test for a value not yet set has to match how each field
        /// starts.
        /// </summary>
        public static string g_appNumber = "";
        public static string g_signKey = "";
        public static string g_AppEmail = "";
        public static string g_countyID;
        public static string g_CurrentStateAbbv;
        public static string g_ConsentText;
        public static string g_EndingText;
        public static bool g_ReturningClient;
        public static bool g_ComingFromBack;
        public static List<BrilelinFieldOptions> g_countyList = new List<BrilelinFieldOptions>();

        // ... current screen
        public static string g_currentScreen;
        public static string g_currentScreenKey = "";
        public static string g_currentScreenState;
        public static string g_currentHoldingScreenName = "";
        public static List<BrilelinPageControlArray> g_pageControls = new List<BrilelinPageControlArray>();
        public static Type g_ScreenTypeMethodBase;
        public static object g_ScreenThisForMethodBase;
        public static bool g_ScreenGenAndFill;
        public static bool g_disappearing_callback;
        public static BRILELINMenuItems gHomePageObj;
        public static MasterDetailPage g_MasterPage;

        // ... images - full folder paths ending in '/', the file name is added on
        public static string g_imageplace_dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create) + "/imageplace/";
        /// <summary>
        /// For all three folder paths, GetFolderPath with SpecialFolderOption.Create creates the
        /// local application data folder if it is missing, but the subfolder name appended to it is
        /// only text and that subfolder is not created here.
        /// </summary>
        public static string g_imageplace_full_dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create) + "/imageplace_full/";
        public static string g_imageplace_fullview_dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create) + "/imageplace_fullview/";
        public static List<EISAPIWebFENRINORImageQueryItem> g_ImageArrayNotAzure = new List<EISAPIWebFENRINORImageQueryItem>();
        public static int g_UploadImageCount;
        public static string g_ImageGroupId;
        public static string g_ImageDefaultID;

        // ... screen size, fonts and colours
        public static double g_ScreenHeight;
        /// <summary>
        /// Both stay 0 until assigned; the example host sets them on the UI thread before it
        /// creates App, at 411 by 823 unless given other sizes.
        /// </summary>
        public static double g_ScreenWidth;
        /// <summary>
        /// g_fontratio and g_marginratio start at 0, so a size multiplied by either before it is
        /// assigned comes out as 0.
        /// </summary>
        public static double g_fontratio;
        public static double g_marginratio;
        public static string g_fontawesomeString;
        public static string g_DALDENEXFontString;
        public static Color g_themecolor1 = Color.CornflowerBlue;
        public static Color g_themecolor2 = Color.FromHex("#3676e8");
        public static Color g_themecolor3 = Color.FromHex("#ededed");

        // ... timer button of the title bars (kept last, it reads the values above when built)
        public static BrilelinTimer g_BrilelinTimer = new BrilelinTimer();
    }
}
