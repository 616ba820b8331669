/*
 * Maps a screen's page name to values the screen-generation code needs. BrilelinGetScreenData
 * supplies the procedure number that BrilelinScreenDataCalls.CreateScreenSyncDB passes to
 * BrilelinScreenFillDBCall when it reads a record's values. BrilelinGetNoteTitle turns a page name
 * into a notes title string. Both are stateless lookups with no side effects.
 */
using System;
using ValroNia.Modules.DaldeNexfunctons;
using ValroNia.Modules.BRILELINControls;
using Xamarin.Forms;
using Plugin.Media;
using SkiaSharp;
using Plugin.Media.Abstractions;
using System.Net.Http;

namespace ValroNia.Modules.ScreenGenFunctions
{
    public static class BrilelinScreenAPI
    {
        /// <summary>
        /// Returns the integer value of Enums.StoredProcedure.GetApp whatever the page and mode
        /// are, since neither argument is read. Every screen's record values are therefore read
        /// through this one procedure number.
        /// </summary>
        public static Int32 BrilelinGetScreenData(string pPage, string p_mode)
        {
            return (int)Enums.StoredProcedure.GetApp;
        }
       
        /// <summary>
        /// Picks a title by exact, case-sensitive match on the page name, and several page names
        /// share one title. For example "HeatingBoiler" and "ShellHeatingOil" both give "Heating
        /// Notes".
        /// </summary>
        public static string BrilelinGetNoteTitle(string pPage)
        {
            // No case matches an unknown page name, an empty string or null, so each of these
            // returns this default "Notes".
            string vtitle = "Notes";
            switch (pPage)
            {
                case "ShellHeatingNaturalGas":
                case "ShellHeatingOil":
                case "ShellHeatingElectricity":
                case "ShellHeatingOther":
                case "ShellHeatingCoal":
                case "ShellHeatingWood":
                case "ShellHeatingPropane":
                case "ShellHeatingHeatPump":
                case "ShellHeatingKerosene":
                case "ShellHeatingSpaceHeater":
                case "HeatingOpTest":
                case "HeatingFurnace":
                case "HeatingBoiler":
                case "HeatingVentTest":
                case "HeatingThermo":
                case "HeatingInspection":
                    vtitle = "Heating Notes"; break;
                case "HealthAndSafty_WholeHouse":
                case "HealthAndSafty_Equipment":
                case "HealthAndSafty_BuildingShell":
                case "ASHRAE":
                    vtitle = "Health and Safety Notes"; break;
                case "BaseLoads_LightingSystems":
                    vtitle = "Lighting Notes"; break;
                case "BaseLoads_WaterHeating":
                case "WaterHeater_OperationalTest":
                case "WaterHeater_Inspections":
                case "WaterHeater_VentTests":
                    vtitle = "Water Heating Notes"; break;
                case "Cooling":
                    vtitle = "Cooling Notes"; break;
                case "ShellWall":
                    vtitle = "Wall Notes"; break;
                case "ShellDoor":
                    vtitle = "Door Notes"; break;
                case "ShellWindow":
                    vtitle = "Window Notes"; break;
                case "ShellFoundation":
                    vtitle = "Foundation Notes"; break;
                case "ShellUnfinishedAttic":
                    vtitle = "Unfinished Attic Notes"; break;
                case "ShellFinishedAttic":
                    vtitle = "Finished Attic Notes"; break;
                case "JobOvCheck":
                    vtitle = "Job Overview Notes"; break;
                case "SketchArea":
                    vtitle = "Overall Stech Notes"; break;
                case "ItemizedCosts":
                    vtitle = "Itemized Cost Notes"; break;
                case "BaseLoads_Frig":
                    vtitle = "Refrigator Notes"; break;
                // Page names that contain slashes are matched as whole literal strings, slashes
                // included.
                case "Ducts/Infiltration_BlowerZone":
                    vtitle = "Blower Zone Notes"; break;
                case "Ducts/Infiltration_PressurePan":
                    vtitle = "Pressure Pan Notes"; break;
                case "Ducts/Infiltration_BlowerDoor/ZonalPressures":
                    vtitle = "Blower Door/ Zonal Notes"; break;
                case "Ducts/Infiltration_PressureBalance":
                    vtitle = "Pressure Balance Notes"; break;
                case "Ducts/Infiltration_AirAndDuctLeakageDoNotEval":
                case "Ducts/Infiltration_AirAndDuctLeakageWholeHouse":
                case "Ducts/Infiltration_AirAndDuctLeakageBlowerDoor":
                case "Ducts/Infiltration_AirAndDuctLeakageDuctBlower":
                    vtitle = "Air and Duct Leakage Notes"; break;
                case "Heating_CAZ":
                    vtitle = "CAZ Measurement Notes"; break;

            }
            return vtitle;
        }

    }
}
