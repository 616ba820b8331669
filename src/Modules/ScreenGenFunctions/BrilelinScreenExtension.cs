/*
 * Plain data holders for the screen code. BrilelinImageMoveCall carries an image as Base64 text
 * together with its key, mode, database number, thumbnail flag and status. BrilelinDrawLineWall
 * and BrilelinDrawLineArea describe sketch segments by their start and end points, ids, image
 * links and true/false flags. None of the three types has behaviour beyond the wallStructures and
 * areaStructures properties.
 */
using System;
using System.Collections.Generic;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.BRILELINControls;
using Xamarin.Forms;

using Plugin.Media;
using SkiaSharp;
using Plugin.Media.Abstractions;
using System.Net.Http;

using XamForms.Controls;
using XamStorage;
using XamStorage.Abstractions;

using SignaturePad.Forms;

using SkiaSharp.Views.Forms;

////////////////// Start of ExtensionClasses
namespace ValroNia.Modules.ScreenGenFunctions
{    
    /// <summary>
    /// BrilelinImageMoveCall
    /// Data and status of an image move
    /// </summary>
    public class BrilelinImageMoveCall
    {       
        /// <summary>
        /// The image travels as Base64 text rather than as raw bytes.
        /// </summary>
        public String Base64Image { get; set; }
        public String azurekey { get; set; }
        public String mode { get; set; }
        public String dbNum { get; set; }
        public bool thumbnail { get; set; }
        public String status { get; set; }
    }

    /// <summary>
    /// A value type, so assigning or passing a wall copies every field, but the wallStructures list
    /// is a reference that all copies share. Changing a wall taken out of a list affects the list
    /// only after the copy is written back.
    /// </summary>
    public struct BrilelinDrawLineWall
    {
        public string WallID;
        public string sketchObjectID;
        public string sketchViewID;
        public string sketch_id;
        public float startpoint_x;
        public float startpoint_y;
        public float endpoint_x;
        public float endpoint_y;
        public float lastrotate_x;
        public float lastrotate_y;
        public float wallMeasurement;
        public float multiplier;
        public string location;
        public string orientation;
        public string view_name;
        public string name;
        public bool isDrawn;
        public bool rotateStop;
        public bool selected;
        public string wallType;
        public bool angle;
        public double angleVal;
        /// <summary>
        /// Backing field for wallStructures; it is null in a default wall, so a list must be
        /// assigned before items can be added.
        /// </summary>
        private List<BrilelinDrawRectArray> _wallStructures;
        public int order;
        public string moveIndex;
        public string ImgGroupID;
        public string ImgDefaultID;
        public string ViewEntryID;
        public string FoundationtypeID;
        public string FoundationID;
        public string FoundationImageGroup_ID;
        public string FoundationImageDefault_ID;
        public string FinishedAtticID;
        public string FinishedAtticImageGroup_ID;
        public string FinishedAtticImageDefault_ID;
        public string UnfinishedAtticID;
        public string UnfinishedAtticImageGroup_ID;
        public string UnfinishedAtticImageDefault_ID;
        public bool IsFoundationWall;
        public bool IsKneeWall;
        public int FoundationWallNum;
        public bool hasSill;
        public float sillWidth;
        public bool WallWiring;
        public bool WallWaterLeak;
        public bool WallMoisture;
        public bool WallLeadPaint;
        public bool WallSidingAsbestos;
        public bool WallOther;

        public bool saveNew;
        public bool saveUpdate;

        public List<BrilelinDrawRectArray> wallStructures
        {
            get => _wallStructures;
            set { _wallStructures = value; }
        }
    }
    /// <summary>
    /// Shares the wall's endpoint, id, image and save fields, but an area carries a colour, a
    /// blower zone and a set of household equipment flags in place of the wall's measurement, sill
    /// and Wall* flags.
    /// </summary>
    public struct BrilelinDrawLineArea
    {
        public string areaID;
        public string sketchObjectID;
        public string sketchViewID;
        public string sketch_id;
        public float startpoint_x;
        public float startpoint_y;
        public float endpoint_x;
        public float endpoint_y;
        public float lastrotate_x;
        public float lastrotate_y;
        public float multiplier;
        public string location;
        public string name;
        public bool isDrawn;
        public bool rotateStop;
        public bool angle;
        public string areaType;
        public bool selected;
        /// <summary>
        /// Null until a list is assigned; copies of an area share whatever list is assigned here.
        /// </summary>
        private List<BrilelinDrawRectArray> _areaStructures;
        public int order;
        public string moveIndex;
        /// <summary>
        /// Held as a Xamarin.Forms Color, unlike the string and numeric fields around it.
        /// </summary>
        public Xamarin.Forms.Color color;
        public string ImgGroupID;
        public string ImgDefaultID;
        public string ViewEntryID;
        public string FoundationtypeID;
        public string LightingID;

        public string FoundationID;
        public string FoundationImageGroup_ID;
        public string FoundationImageDefault_ID;
        public string FinishedAtticID;
        public string FinishedAtticImageGroup_ID;
        public string FinishedAtticImageDefault_ID;
        public string UnfinishedAtticID;
        public string UnfinishedAtticImageGroup_ID;
        public string UnfinishedAtticImageDefault_ID;
        public string BlowerZone;

        public bool HouseSmokeDetector;
        public bool HouseCOMonitor;
        public bool SpaceHeating;
        public bool WaterHeating;
        public bool CookOven;
        public bool WoodStoveFirePlace;
        public bool ClothesDryer;
        public bool ExhaustFan;

        public bool saveNew;
        public bool saveUpdate;

        public List<BrilelinDrawRectArray> areaStructures
        {
            get => _areaStructures;
            set { _areaStructures = value; }
        }
    }
   
}
