/*
 * Event arguments for a failed ad load, carrying only a text message.
 */
namespace GoogleMobileAds.Api
{
	using System;

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

}
