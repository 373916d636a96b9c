// Stand-in for the EasyAnalytics plug-in (not here): an analytics tracker that only logs what it would send.
using UnityEngine;

public class EasyAnalytics
{
    static EasyAnalytics instance;
    public static EasyAnalytics Instance { get { return instance ?? (instance = new EasyAnalytics()); } }

    public void trackerWithTrackingId(string trackingId, bool debug) { Debug.Log("EasyAnalytics tracker " + trackingId + " debug=" + debug); }
    public void setDispatchPeriod(int seconds) { Debug.Log("EasyAnalytics dispatchPeriod " + seconds); }
    public void setStartSession(bool start) { Debug.Log("EasyAnalytics session " + (start ? "start" : "stop")); }
    public void sendView(string view) { Debug.Log("EasyAnalytics view " + view); }
    /// <summary>
    /// Nothing is sent and nonInteraction is ignored; each call only writes a log line.
    /// </summary>
    public void sendEventWith(string category, string action, string label, long value, bool nonInteraction)
    {
        Debug.Log("EasyAnalytics event " + category + " | " + action + " | " + label + " | " + value);
    }
}
