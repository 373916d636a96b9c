/*
 * Holds static debug switches. debug reads as false whenever allowDebug is off, and setting it
 * then keeps the old value and logs an error. The other flags are plain static fields.
 */
namespace Jalvanor.Parakeet.Utils
{
	public class DebugUtil
	{
        protected static bool _debug;
        public static bool usingAllQuestionTypes;

        public static bool allowDebug  = true;
        public static bool allowUserDebug  = true;
        public static bool logToAnalytics  = true;
		public static bool debug 
        {
            get 
            {
                if ( !allowDebug ) 
                {
                    return false;
                }

                return _debug; 
            }
            set
            {
                if (allowDebug)
                {
                    _debug = value;
                }
                else
                {
                    UnityEngine.Debug.LogError ("DebugUtil : Debugging not allowed!");
                }
            }
        }
    }
}
