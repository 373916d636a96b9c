/*
 * Sends Unity log messages at warning, error and exception level to analytics as events in the
 * Error category while the component is enabled. OnEnable registers Log as the main-thread log
 * callback only, so each message is sent once and analytics is called on the main thread. OnDisable
 * clears it by registering null, which drops whatever handler is registered at that moment.
 */
using UnityEngine;
namespace Jalvanor.Turtle.Core.Util
{
	using System;

	public class LogToAnalytics : MonoBehaviour
	{
		private void OnEnable()
		{
			Debug.Log("LogToAnalytics:OnEnable: Registering Analytics log callback");

			Application.RegisterLogCallback(Log);
		}

		protected void Log(string logString, string stackTrace, LogType type)
		{
			// Log and Assert messages fail this test and are never sent.
			if(type == LogType.Error || type == LogType.Exception || type == LogType.Warning)
			{
				// Error is the default label; exceptions and warnings replace it below.
				string logType = "RuntimeError";

				if(type == LogType.Exception)
				{
					logType = "RuntimeException";
				}
				else if(type == LogType.Warning)
				{
					logType = "RuntimeWarning";
				}

				// Errors and exceptions carry the stack trace after a newline, while warnings send
				// only the message.
				if(type == LogType.Exception || type == LogType.Error)
				{
					string logContent = logString + '\n';
					logContent += stackTrace;

				    // Newlines and carriage returns become '@' and tabs become '-', so the label
				    // is one line, e.g. "Null\n\tat X" becomes "Null@-at X".
				    AnalyticsUtil.TrackEvent("Error", logType,
				                            logContent.Replace('\n', '@').Replace('\t', '-').Replace('\r', '@'));
				}
				else
				{
					AnalyticsUtil.TrackEvent("Error", logType,
					                        logString.Replace('\n', '@').Replace('\t', '-').Replace('\r', '@'));
				}
			}
		}

		private void OnDisable()
		{
			Debug.Log("LogToAnalytics:OnDisable: Unregistering Analytics log callback");

			Application.RegisterLogCallback(null);
		}
	}
}
