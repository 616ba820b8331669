/*
 * Declares one asynchronous operation that returns the captured screen as a byte array.
 */
using System.Threading.Tasks;


namespace ValroNia.Modules.DependencyService
{
    public interface IScreenshot
    {
        Task<byte[]> CaptureScreen();
    }
}
