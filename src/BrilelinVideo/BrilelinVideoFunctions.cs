/*
 * Declares the video contracts: a picker whose async method returns a string, and a player
 * controller exposing a VideoStatus and a Duration.
 */
using System;
using Xamarin.Forms;

namespace BrilelinVideo
{
    public interface IVideoPicker
    {
        System.Threading.Tasks.Task<string> GetVideoFileAsync();
    }

    public enum VideoStatus
    {
        NotReady,
        Playing,
        Paused,
    }

    public interface IVideoPlayerController
    {
        VideoStatus Status { get; set; }
        TimeSpan Duration { get; set; }
    }

}
