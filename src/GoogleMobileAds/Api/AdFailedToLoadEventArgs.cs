#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs() {}
        public string Message { get; set; }
    }
}
#endif
