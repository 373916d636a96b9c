/*
 * Wraps calls to a web backend. ParakeetBackend builds the endpoint URL from the services base its
 * live flag selects, creates a ParakeetBackendObject and starts one of its routines on the shared
 * Coroutines runner. It returns that object so callers can attach onSuccess, onError and
 * onComplete. Each routine fills a form, awaits CallBackendRoutine, which posts the form with WWW
 * and sets the progress and result states, then keeps the response text on success and fires the
 * events through SendEvents. ParakeetAnalytics and Fields hold string constants for analytics
 * events and the server error field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using Jalvanor.Turtle.Core.Util;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;

namespace Jalvanor.Parakeet.Backend
{
    /// <summary>
    /// Constant labels passed to AnalyticsUtil.TrackEvent as category, action or error detail.
    /// </summary>
    public class ParakeetAnalytics
    {
        public class View
        {
            public const string HomePlanet	            = "Planet";
        }

        public class Category
        {
            public const string App = "App";
            public const string Load = "Load";
            public const string Error = "Error";
            public const string FatalError = "FatalError";
            public const string Question = "Question";
        }
				
		public class Action
		{
			public const string Started 					= "Started";
			public const string Stopped 					= "Stopped";
			public const string Completed 					= "Completed";
			public const string Paused 						= "Paused";
			public const string Resumed 					= "Resumed";
			public const string FirstSession				= "FirstSession";
			
			public const string Answered					= "Answered";
		}	
		
		public class Error
		{
			public const string NotFound                = "NotFound";
            public const string ServerError             = "ServerError";
			public const string RuntimeError            = "RuntimeError";
			public const string RuntimeException        = "RuntimeException";
			public const string RuntimeWarning          = "RuntimeWarning";
		}
    }


    [System.Serializable]
    public class ParakeetBackend
	{
		public bool live = false;
		
		public string baseURL = string.Empty;
		public string staging_baseURL     = "https://203.0.113.10:8080/services/";
        public string live_baseURL = string.Empty;

        public string baseURLData = string.Empty;
        public string staging_baseURLData = "https://media.example/media/";
        public string live_baseURLData = string.Empty;

		public string emailEndpoint 					= "support/mail";
        public string localisationEndpoint              = "localization/select";
        public string dataEndpoint                      = "data/select";
        public string errorMessage = string.Empty;
		
		/// <summary>
		/// Copies the live or staging bases into baseURL and baseURLData according to live at
		/// construction time; the request methods read the ServicesURL and MediaURL properties
		/// instead.
		/// </summary>
		public ParakeetBackend()
		{
            if (live)
            {
                this.baseURL = live_baseURL;
                this.baseURLData = live_baseURLData;
            }
            else
            {
                this.baseURL = staging_baseURL;
                this.baseURLData = staging_baseURLData;
            }
		}

        // The servers of each call follow 'live' as it is when the call is made.
        private string ServicesURL { get { return live ? live_baseURL : staging_baseURL; } }
        private string MediaURL { get { return live ? live_baseURLData : staging_baseURLData; } }

        public string GetFullResourceURL(AssetType resourceType, string resourceName)
        {
            if (resourceName.StartsWith("http"))
                return resourceName;
            if (resourceName.StartsWith("www"))
                return "http://" + resourceName;
				
            string assetExtension = ".json";
            if (resourceType == AssetType.Video)
                assetExtension = ".mp4";
            else if (resourceType == AssetType.Audio)
                assetExtension = ".mp3";

            string endpointName = "data";
            if (resourceType == AssetType.Video)
                endpointName = "video";
            else if (resourceType == AssetType.Audio)
                endpointName = "audio";

            return MediaURL + endpointName + "/" + resourceName + (Path.HasExtension(resourceName) ? string.Empty : assetExtension);
        }
		
		public string debugTxt = string.Empty;
		
		/// <summary>
		/// Keeps the latest message in debugTxt as well as logging it.
		/// </summary>
		public void BackendLog( string message )
		{
			Debug.Log(message);
			debugTxt = message;
		}
		
		public void BackendLogError( string message )
		{
			Debug.LogError(message);
		}
		
		/// <summary>
		/// Posts the name, email, message and optional game state to the mail endpoint; the
		/// returned object reports the outcome through its events.
		/// </summary>
		public ParakeetBackendObject SendSupportMail( string userID, string name, string email, string message, string data = null )
		{
			ParakeetBackendObject obj = new ParakeetBackendObject(ServicesURL + this.emailEndpoint, this);

            obj.routineHandle = Coroutines.Singleton.StartRoutine(obj.SendSupportMailRoutine(name, email, message, data));

            return obj;
		}

        public ParakeetBackendObject GetLocalizationStrings(string locale)
        {
            ParakeetBackendObject obj = new ParakeetBackendObject(ServicesURL + this.localisationEndpoint, this);

            obj.routineHandle = Coroutines.Singleton.StartRoutine(obj.GetLocalizationStringsRoutine(locale));

            return obj;
        }

        public ParakeetBackendObject GetQuestionData(string category = "All")
        {
            ParakeetBackendObject obj = new ParakeetBackendObject(ServicesURL + this.dataEndpoint, this);

            obj.routineHandle = Coroutines.Singleton.StartRoutine(obj.GetQuestionDataRoutine(category));

            return obj;
        }
    }

    public class Fields
    {
        public static string ServerError = "ServerError";
        public static string ServerException = "ServerException";
    }

    /// <summary>
    /// Holds one backend request and its outcome: the endpoint, result text, error, progress and
    /// result states, and the handlers that SendEvents fires once.
    /// </summary>
    public class ParakeetBackendObject
    {
        public delegate void OnError(ParakeetBackendObject obj);
        public delegate void OnComplete(ParakeetBackendObject obj);
        public delegate void OnSuccess(ParakeetBackendObject obj);

        public string endpoint = string.Empty;
        public string error = string.Empty;

        public ParakeetBackend backendManager;

        public event OnError onError;
        public event OnSuccess onSuccess;
        public event OnComplete onComplete;

        public ProgressType stateProgress 	= ProgressType.NONE;
        public ResultType stateResult 		= ResultType.NONE;
        public ICoroutineHandle routineHandle;
        public string text;

        /// <summary>
        /// Null until a factory method has stored the handle of the started routine.
        /// </summary>
        public Coroutine coroutine
        {
            get
            {
                if (this.routineHandle == null)
                    return null;
                return this.routineHandle.Coroutine;
            }
        }

        protected WWW endpointResult;
        public ParakeetBackendObject(string endpoint, ParakeetBackend backendManager)
        {
            this.endpoint = endpoint;
            this.backendManager = backendManager;

            this.stateProgress = ProgressType.Idle;
            this.stateResult = ResultType.NONE;
        }

        public IEnumerator GetQuestionDataRoutine(string category)
        {
            // The form asks for Data.json and adds a dev directory field when not live.
            WWWForm form = new WWWForm();

            if (!backendManager.live)
                form.AddField("directory", "dev");
            form.AddField("file", "Data.json");

            yield return Coroutines.Singleton.StartRoutine(CallBackendRoutine(form)).Coroutine;

            // On error or missing response only the events fire and text stays unset; on success
            // text holds the raw response body.
            if (this.stateResult == ResultType.Error || endpointResult == null)
            {
                SendEvents();
                yield break;
            }
            this.text = endpointResult.text;

            this.SendEvents();
        }

        public IEnumerator GetLocalizationStringsRoutine(string locale)
        {
            WWWForm form = new WWWForm();
            form.AddField("locale", locale);

            yield return Coroutines.Singleton.StartRoutine(CallBackendRoutine(form)).Coroutine;

            if (this.stateResult == ResultType.Error || endpointResult == null)
            {
                SendEvents();
                yield break;
            }
            this.text = endpointResult.text;

            this.SendEvents();
        }

        public IEnumerator SendSupportMailRoutine(string name, string email, string message, string data = null)
        {
            WWWForm form = new WWWForm();
            form.AddField("name", name);
            form.AddField("emailaddress", email);
            form.AddField("message", message);
            form.AddField("gamestate", data ?? string.Empty);


            // The mail response body is not kept; only the states and error tell the caller how
            // the request went.
            yield return Coroutines.Singleton.StartRoutine(CallBackendRoutine(form)).Coroutine;

            if (this.stateResult == ResultType.Error || endpointResult == null)
            {
                SendEvents();
                yield break;
            }

            this.SendEvents();
        }

        protected IEnumerator CallBackendRoutine(WWWForm parameters)
        {
            // The error and both states are reset before the request, so results from an earlier
            // call on the same object do not carry over.
            this.error = string.Empty;

            this.stateProgress = ProgressType.Loading;
            this.stateResult = ResultType.InProgress;

            Debug.Log("BackendObject:CallBackend start : " + endpoint + " " + parameters);
            endpointResult = new WWW(endpoint, parameters);

            yield return endpointResult;

            Debug.Log("BackendObject:CallBackend returned " + endpointResult.error);
            this.stateProgress = ProgressType.Done;

            // A transport error takes precedence. Otherwise a non-empty body under 5000 characters
            // is parsed as JSON and any ServerError field in it becomes the error; longer bodies
            // are never inspected.
            if (!String.IsNullOrEmpty(endpointResult.error))
            {
                this.error += endpointResult.error;
            }
            else if (!String.IsNullOrEmpty(endpointResult.text) && endpointResult.text.Length < 5000)
            {
                JSONObject errorJSON = new JSONObject(endpointResult.text);
                if (errorJSON != null && errorJSON.HasField(Backend.Fields.ServerError))
                {
                    this.error = errorJSON.GetField(Backend.Fields.ServerError).str;
                }
            }


            // Any error marks the result as Error and sends an analytics event with the message;
            // only an empty error yields Success.
            if (!String.IsNullOrEmpty(this.error))
            {
                this.stateResult = ResultType.Error;
                AnalyticsUtil.TrackEvent(ParakeetAnalytics.Category.Error, ParakeetAnalytics.Error.ServerError, this.error);
                yield break;
            }

            this.stateResult = ResultType.Success;
        }

        /// <summary>
        /// onComplete fires first once the request has finished, then onSuccess or onError
        /// depending on the result. All handlers are cleared afterwards, so each fires at most once
        /// and a repeated call does nothing.
        /// </summary>
        protected void SendEvents()
        {
            if (this.stateProgress == ProgressType.Done && this.onComplete != null)
                this.onComplete(this);

            if (this.stateResult == ResultType.Success && this.onSuccess != null)
                this.onSuccess(this);

            if (this.stateResult == ResultType.Error && this.onError != null)
                this.onError(this);

            this.onComplete = null;
            this.onError = null;
            this.onSuccess = null;
        }
    }
}
