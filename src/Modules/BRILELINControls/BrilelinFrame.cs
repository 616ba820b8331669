/*
 * An empty Frame subclass; BrilelinEntry draws its rounded box with one.
 */
using Xamarin.Forms;

namespace ValroNia.Modules.BRILELINControls
{
    public class BrilelinFrame : Frame
    {
    }
}
