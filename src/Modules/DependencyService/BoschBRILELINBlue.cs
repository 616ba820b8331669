/*
 * Declares asynchronous device operations, each returning a string: connecting, laser and
 * measurement toggles, byte-array commands, and a connection query.
 */
using System.Threading.Tasks;

namespace ValroNia.Modules.DependencyService
{
    public interface BoschBRILELINBlue
    {
        Task<string> ConnectToRuler();
        Task<string> LaserOFF();
        Task<string> MeasureOn();
        Task<string> MeasureOff();
        Task<string> CmdOption(byte[] pass2);
        Task<string> PositionModeCall(byte[] pass2);
        Task<string> BrilelinBoschConnected();
    }
}
