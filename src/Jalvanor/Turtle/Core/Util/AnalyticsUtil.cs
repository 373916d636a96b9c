/*
 * Wraps the EasyAnalytics singleton in static calls that set up a tracker, open and close
 * sessions, and send screen views and events. InitGoogleAnalytics gives the tracker id and a
 * dispatch period, and the session, view and event calls all go through the same
 * EasyAnalytics.Instance.
 */
using UnityEngine;
namespace Jalvanor.Turtle.Core.Util
{
	using Jalvanor.Parakeet.Utils;
	
	public class AnalyticsUtil
	{
		public static void InitGoogleAnalytics(string trackerId)
		{
			// Use a shorter dispatch period when debugging or logging to analytics
			if(DebugUtil.allowDebug || DebugUtil.logToAnalytics)
			{
				// Debug or analytics-logging builds pass 10 as the dispatch period, and all other
				// builds pass 30.
				InitGoogleAnalytics(trackerId, 10);
			}
			else
			{
				InitGoogleAnalytics(trackerId, 30);
			}
		}
		
		protected static void InitGoogleAnalytics(string trackerId, int dispatchPeriod)
		{
			EasyAnalytics.Instance.trackerWithTrackingId(trackerId, false);
			EasyAnalytics.Instance.setDispatchPeriod(dispatchPeriod);
		}
		
		public static void StartSession()
		{
			Debug.Log("Analytics:StartSession");
			EasyAnalytics.Instance.setStartSession(true);
		}
		
		public static void StopSession()
		{
			Debug.Log("Analytics:StopSession");
			EasyAnalytics.Instance.setStartSession(false);
		}
		
		public static void TrackView(string id)
		{
			EasyAnalytics.Instance.sendView(id);
		}
		
		public static void TrackEvent(string category, string action, string label)
		{
			// Events sent without a value are sent with 0.
			TrackEvent(category, action, label, 0L);
		}
		
		public static void TrackEvent(string category, string action, string label, long value)
		{
			EasyAnalytics.Instance.sendEventWith(category, action, label, value, true);
		}
	}
}
