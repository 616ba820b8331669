// Stand-in for the phone's video player (the native renderer is not part of this build):
// it keeps the source and reports Playing once it has one and AutoPlay is set. Nothing is downloaded.
using Xamarin.Forms;

namespace BrilelinVideo
{
    public class VideoPlayer : View
    {
        public bool AutoPlay { get; set; }
        public VideoSource Source { get; set; }

        public VideoStatus Status
        {
            // Reports Playing only when a source is set and AutoPlay is true; the source itself is
            // never checked or loaded.
            get { return (Source != null && AutoPlay) ? VideoStatus.Playing : VideoStatus.NotReady; }
        }
    }

    public abstract class VideoSource
    {
        public static VideoSource FromUri(string p_uri)
        {
            return new UriVideoSource { Uri = p_uri };
        }
    }

    public class UriVideoSource : VideoSource
    {
        public string Uri { get; set; }
    }
}
