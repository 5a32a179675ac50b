/*
 * Event data for an ad that failed to load, carrying only a settable message.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set;}
    }
}
