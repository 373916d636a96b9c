/*
 * Keeps one App object alive across scene loads and reaches every manager through lazily created
 * static properties that go via Singleton. Startup loads data, waits for categories, sets up audio
 * tracks and moves the state machine from Loading through Starting to Running. Pausing or quitting
 * saves to PlayerPrefs and switches to Quitting; unpausing returns to Running. LoadLevel and
 * LoadPreviousLevel keep a scene history and run a loading-screen coroutine that clears screens,
 * loads the scene and may start the chosen category. SaveState and ResumeGameFromSavedState write
 * and read one JSON string.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Jalvanor.Turtle.Core.Util;

using Jalvanor.Thylacine.Commons.Util;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Backend;
using Jalvanor.Parakeet.Flow;

namespace Jalvanor.Parakeet
{
    public class App : MonoBehaviour 
    {
		/// <summary>
		/// PlayerPrefs key under which SaveState, ResumeGameFromSavedState, ClearSaveFile and
		/// HasSaveGame all read or write the single JSON save string.
		/// </summary>
		private const string savedGame = "parakeetSaveFile";
		/// <summary>
		/// Reset on every ChangeState; ElapsedSeconds counts from it, and ResumeGameFromSavedState
		/// shifts it back by the saved elapsed time.
		/// </summary>
		private DateTime startTime;

		public static int QUESTIONSCORE = 50;
		/// <summary>
		/// Mutable at runtime: SaveState writes the current value and ResumeGameFromSavedState
		/// overwrites it from the save.
		/// </summary>
		public static int CHANGECATSCORE = 300;
		public static int DEFAULTCHANGECATSCORE = 300;
		public static int TARGETSCORE = 1000;
		public static float DELTATIME = 0.016f;
		
		#region static subsystem variables
		
		#region Singleton App
		
		private static App s_Singleton;
		
		/// <summary>
		/// Lookup order: the cached instance, then any App in the scene, then a component added to
		/// a GameObject named "App" that is found or newly created. Whichever is picked is marked
		/// to survive scene loads, so later calls return the same instance.
		/// </summary>
		public static App Singleton
		{
			get
			{
				if (s_Singleton == null)
				{
					s_Singleton = FindObjectOfType<App>();
					if (s_Singleton == null)
					{
						GameObject go = GameObject.Find("App");
						if (go == null)
							go = new GameObject("App");
						
						s_Singleton = go.AddComponent<App>();
					}
					
					DontDestroyOnLoad(s_Singleton.gameObject);
				}
				
				return s_Singleton;
			}
		}
		
		/// <summary>
		/// Unlike Singleton, this never finds or creates an instance; it stays false until
		/// something has assigned the static field.
		/// </summary>
		public static bool Exists()
		{
			return s_Singleton != null;
		}

        /// <summary>
        /// The first enabled App claims the singleton slot; any later App, such as one placed in a
        /// newly loaded scene, stops its tweens and destroys its own GameObject so only one
        /// remains.
        /// </summary>
        protected void OnEnable()
        {
            if (s_Singleton == null)
            {
                s_Singleton = this;
                DontDestroyOnLoad(s_Singleton.gameObject);
            }

            if (this != s_Singleton)
            {
                iTween.Stop(this.gameObject);
                Destroy(this.gameObject);
            }
        }
		#endregion

        #region PlayerManager
        [SerializeField]
		protected PlayerManager _playerManager;
		/// <summary>
		/// Each manager accessor reaches its field through Singleton, so using it may create the
		/// App; a serialized field assigned in the inspector is used as is, and a plain new
		/// instance is made only when the field is null.
		/// </summary>
		public static PlayerManager PlayerMgr
		{
			get 
			{
				if(Singleton._playerManager == null)
					Singleton._playerManager = new PlayerManager();
				
				return Singleton._playerManager;
			}
		}
		#endregion

        #region DataManager
        [SerializeField]
		protected DataManager _dataManager;

		public static DataManager Data
		{
			get 
			{
				if(Singleton._dataManager == null)
					Singleton._dataManager = new DataManager();
				
				return Singleton._dataManager;
			}
		}

		public static void LoadData()
		{
			Data.Load();
		}
		#endregion

		#region BackendManager
		[SerializeField]
		protected ParakeetBackend _backendManager;
		public static ParakeetBackend Backend
		{
			get 
			{
				if(Singleton._backendManager == null)
					Singleton._backendManager = new ParakeetBackend();
				
				return Singleton._backendManager;
			}
		}
		#endregion

		#region FlowManager
		[SerializeField]
		protected FlowManager _flowManager;
		
		public static FlowManager Flow
		{
			get 
			{
				if(Singleton._flowManager == null)
				{
					Singleton._flowManager = new FlowManager();
				}
				
				return Singleton._flowManager;
			}
		}
		#endregion
		
		#region UIManager
		[SerializeField]
		protected UISystem _uiManager;
		
		/// <summary>
		/// Unlike the other managers, the UI system is a component: an existing UISystem in the
		/// scene is reused, otherwise one is created on a new GameObject and given the Error and
		/// DisplayPopup prefabs from Resources.
		/// </summary>
		public static UISystem UI
		{
			get 
			{
				if(Singleton._uiManager == null)
				{
					Singleton._uiManager = FindObjectOfType<UISystem>();
					if(Singleton._uiManager == null)
					{
						GameObject uiGo = new GameObject("UISystem");
						Singleton._uiManager = uiGo.AddComponent<UISystem>();
						
						Singleton._uiManager.errorPrefab = (GameObject)Resources.Load( "Prefabs/Error" );
						Singleton._uiManager.screenPopupPrefab = (GameObject)Resources.Load( "Prefabs/DisplayPopup" );
					}
				}
				
				return Singleton._uiManager;
			}
		}
		#endregion
		#endregion subsystem variables
		
		#region instance variables

		public bool bUsingCards = true;

        public float loadingTime = 3.0f;
		
		/// <summary>
		/// -1 means no category; any other value indexes Data.loadedCategories when a scene
		/// finishes loading or a save resumes.
		/// </summary>
		public int chosenCategory = -1;
		
		public string previousScene = string.Empty;

        public string theRealPreviousScene = string.Empty;

		public string currentScene = string.Empty;
		
		/// <summary>
		/// History of the scenes left by LoadLevel; LoadPreviousLevel pops from it to decide where
		/// the next back step goes.
		/// </summary>
		protected List<string> _previousScenes = new List<string>();

        /// <summary>
        /// Extra wait after the scene load finishes, applied in LoadSceneRoutine on top of
        /// loadingTime.
        /// </summary>
        protected float _minimumLoadingTime = 1.5f;
		
		#endregion instance variables
		
		#region State Machine
		public delegate void OnStateChanged(State oldState, State newState);
		public event OnStateChanged onStateChanged;

        /// <summary>
        /// Whole seconds since startTime, which means since the last state change unless a resumed
        /// save moved startTime back; Convert.ToInt32 rounds the fractional seconds.
        /// </summary>
        public int ElapsedSeconds
        {
            get
            {
                return Convert.ToInt32((DateTime.Now - startTime).TotalSeconds);
            }
        }
		
		// Very very very simple state machine for starting/stopping the Game
		// and also determining what the game is doing at a given moment :)
		public enum State
		{
			NONE 		= -1,
			Loading		= 0,
			Starting	= 1,
			Running		= 2,
			Quitting	= 3,
		}
		
		public State currentState = State.NONE;
		
		/// <summary>
		/// Listeners receive the old and new state after currentState is already updated. The timer
		/// restarts only after they return, so ElapsedSeconds read inside a handler still measures
		/// the previous state.
		/// </summary>
		public void ChangeState(State newState)
		{
			State oldState 	= this.currentState;
			this.currentState 	= newState;
			
			if(onStateChanged != null)
			{
				onStateChanged(oldState, newState);
			}

			startTime = DateTime.Now;
        }
		#endregion
		
		#region Unity Game Flow
		void Awake()
		{
			// Loading makes OnApplicationPause ignore pauses until StartupRoutine advances the
			// state.
			ChangeState(State.Loading);
		}
		
		void Start()
        {
			if(DebugUtil.logToAnalytics)
			{
				LogToAnalytics analyticsRoot = gameObject.GetComponent<LogToAnalytics>();
				
				if(analyticsRoot == null)
				{
					analyticsRoot = gameObject.AddComponent<LogToAnalytics>();
				}
			}

            currentScene = "Game";

            this.gameObject.StartCustomCoroutine(StartupRoutine());
		}
		
		protected IEnumerator StartupRoutine()
	    {
            AnalyticsUtil.InitGoogleAnalytics(GoogleAnalyticsKey);
            AnalyticsUtil.StartSession();
            AnalyticsUtil.TrackEvent(ParakeetAnalytics.Category.App, ParakeetAnalytics.Action.Started, Application.platform.ToString());

            // Force language manager to init
            LanguageManager lm = LanguageManager.Singleton;
            App.LoadData();

            // Polls once per frame; if no categories ever load, the app stays in Loading and never
            // reaches Running.
            while (App.Data.loadedCategories == null || App.Data.loadedCategories.Count == 0)
                yield return null;

			ChangeState(State.Starting);

            // Music and ambient loop while the other three tracks play once; all start at full
            // base volume.
            Audio.Singleton.Music.BaseTrackSettings = new AudioTrackSettings().Loop(true).Volume(1f);
            Audio.Singleton.Ambient.BaseTrackSettings = new AudioTrackSettings().Loop(true).Volume(1f);
            Audio.Singleton.SFX.BaseTrackSettings = new AudioTrackSettings().Loop(false).Volume(1f);
            Audio.Singleton.Custom1.BaseTrackSettings = new AudioTrackSettings().Loop(false).Volume(1f);
            Audio.Singleton.Speech.BaseTrackSettings = new AudioTrackSettings().Loop(false).Volume(1f);

            // Percentages scale the base volume: music and ambient play at half, and speech is
            // raised to 1.2.
            Audio.Singleton.Music.VolumePercentage = .5f;
            Audio.Singleton.Ambient.VolumePercentage = .5f;
            Audio.Singleton.Speech.VolumePercentage = 1.2f;

            yield return new WaitForSeconds(.5f);
			
			ChangeState(State.Running);
		}
		
        /// <summary>
        /// Logs the time since the last state change, then leaves Quitting set while the analytics
        /// session is closed.
        /// </summary>
        protected void Stop(bool saveState = true)
        {
            AnalyticsUtil.TrackEvent(ParakeetAnalytics.Category.App, "Game paused", ElapsedSeconds.ToString());
			ChangeState(State.Quitting);

            AnalyticsUtil.StopSession();
        }

        protected void Resume()
        {
			ChangeState(State.Running);

            AnalyticsUtil.TrackEvent(ParakeetAnalytics.Category.App, ParakeetAnalytics.Action.Resumed, Application.platform.ToString());
            AnalyticsUtil.StartSession();
        }
		
		protected void OnApplicationQuit()
		{
            // Saving runs before Stop, so the state machine is still in its playing state when
            // SaveState is called.
            SaveState();
            Stop();
		}
		
		protected void OnApplicationPause( bool paused ) 
		{
			if (paused) 
			{
                AnalyticsUtil.TrackEvent(ParakeetAnalytics.Category.App, ParakeetAnalytics.Action.Paused, Application.platform.ToString());
                // Pauses during NONE or Loading only send the analytics event. Past that point the
                // game is saved and stopped: pausing while Running saves and sets Quitting, and
                // unpausing from Quitting calls Resume.
                if (this.currentState != State.NONE && this.currentState != State.Loading)
                {
                    Debug.Log("OnApplicationPause : current state was : " + currentState + ". Changing to Quitting");
                    SaveState();
                    Stop();
                }
			} 
			else 
			{
                if (this.currentState != State.NONE && this.currentState != State.Loading)
                {
                    Debug.Log("OnApplicationRESUME : state was : " + currentState + ". Changing to Running");
					Resume();
				}
			}
		}

        public string GoogleAnalyticsKey = "UA-00000000-0";
		
		#endregion Unity Game Flow
		
		#region Loading Levels
		
		public void LoadLevel(string level)
		{
			Debug.Log("Loading scene "+level+"...");
			
			// Example: from Game, LoadLevel("A") leaves the history as [Game] with previousScene
			// Game; LoadLevel("B") then gives [Game, A] with previousScene A.
			this._previousScenes.Add(this.currentScene);
			this.previousScene 	= this.currentScene;
			this.currentScene 	= level;
		
			StartCoroutine(LoadSceneRoutine(level));
		}
		
		public void LoadPreviousLevel()
		{
			if( this.previousScene == string.Empty )
			{
				Debug.LogWarning("App::LoadPreviousLevel(): Could not find a previous scene to be loaded! (Current scene: "+this.currentScene+")");
				return;
			}
			
			Debug.Log("Loading scene "+this.previousScene+"...");
			
			// Continuing the example, with current B and history [Game, A]: theRealPreviousScene
			// becomes B, current becomes A, and the last A is removed to leave [Game], so
			// previousScene is Game. One more call empties the list and previousScene, after which
			// further calls only warn.
			this.theRealPreviousScene 	= this.currentScene;
			this.currentScene 			= this.previousScene;
			int last = this._previousScenes.LastIndexOf(this.previousScene);
			if (last >= 0)
				this._previousScenes.RemoveAt(last);
			
			if(this._previousScenes.Count > 0)
			{
				this.previousScene 	= this._previousScenes[this._previousScenes.Count-1];
			}
			else
			{
				this.previousScene 	= string.Empty;
			}
			
			StartCoroutine(LoadSceneRoutine(this.currentScene));
		}
		
		protected IEnumerator LoadSceneRoutine(string level)
		{
            UI.ShowLoadingScreen();
			
			// The lambda receives an elapsed value and returns true once it exceeds loadingTime;
			// with loadingTime at 0 or below, only one frame is skipped.
			if(loadingTime > 0)
			{
				yield return new WaitCondition((float elapsedT) =>
				{
                    return elapsedT > loadingTime;
				});
			}
			else
			{
				yield return null;
			}
			
			
			// All tweens stop before any screen is destroyed. Each RootCanvas child is activated,
			// and any child carrying a ScreenRenderer is destroyed, so no screen from the old
			// scene stays on the canvas.
			iTween.Stop();
			
			GameObject canvas = FindObjectOfType<RootCanvas>().gameObject;
			for (int c = 0; c < canvas.transform.childCount; ++c)
			{
				Transform child = canvas.transform.GetChild(c);
				child.gameObject.SetActive(true);
				ScreenRenderer screen = child.GetComponent<ScreenRenderer>();
				if (screen != null)
				{
					iTween.Stop(screen.gameObject, true);
					Destroy(screen.gameObject);
				}
			}
			
			AsyncOperation async = Application.LoadLevelAsync(level);
			
			yield return async;
			
			// Every ScreenType name is parsed back to its value and a screen of that type is
			// created; any non-null result is destroyed again at once, so no screen remains
			// afterwards.
			if(UI.ScreenFactory != null)
            {

                var screenTypes = Enum.GetNames(typeof(ScreenType));
                foreach(var screentype in screenTypes)
                {
					var tempScreen = UI.ScreenFactory.CreateScreen((ScreenType)Enum.Parse(typeof(ScreenType), screentype));
                    if (tempScreen != null)
                    {
                        UI.ScreenFactory.DestroyScreen(tempScreen);
                    }
                }

            }
			

			
			yield return new WaitForSeconds(_minimumLoadingTime);
			
			UI.HideLoadingScreen();
			
			// A category chosen before the load starts as soon as the loading screen hides, using
			// chosenCategory as the index into loadedCategories.
			if(this.chosenCategory != -1)
			{
				Flow.StartCategory(Data.loadedCategories[chosenCategory]);
			}
			
		}
		#endregion

        #region stateversave
        
        public void ClearSaveFile()
		{
			PlayerPrefs.SetString(savedGame, string.Empty);
		}
		
		//some game state changed/some changes
		public void SaveState()
		{
			// No save is written while the main menu or end-game screen is showing or when there
			// are no players, which leaves any earlier save in place.
			if (UI.ActiveScreenTypes.Contains(ScreenType.MainMenu))
				return;
			if (UI.ActiveScreenTypes.Contains(ScreenType.EndGame))
				return;
			if (PlayerMgr.players.Count < 1)
				return;

            JSONObject json = new JSONObject();

            JSONObject playersJson = new JSONObject();
			//remember players and their scores 
			foreach (Player p in PlayerMgr.players)
			{
                JSONObject playerJson = new JSONObject();
                playerJson.AddField("id", p.id);
                // The indicator id is stored minus one and passed back as the index argument of
                // AddPlayer on resume.
                playerJson.AddField("index", p.indicator.id - 1);
                playerJson.AddField("score", p.Score);
                playersJson.Add(playerJson);
            }

            json.AddField("players", playersJson);
			//remember elapsed time
			json.AddField("elapsedTime", Convert.ToInt32((startTime - DateTime.Now).TotalSeconds));
			
			//remember current category
			json.AddField("category", (int)Flow.CurrentCategory);
			json.AddField("changeCategoryScore", CHANGECATSCORE);

            JSONObject pastquestionFile = new JSONObject();
			// Each question type becomes a field named after its enum value and holding its past
			// question count; LoadQuestionCategory reads the same eight names back.
			AddQuestionCategoryField(ref pastquestionFile, QuestionType.ChallengePlayer);
			AddQuestionCategoryField(ref pastquestionFile, QuestionType.Charades);
			AddQuestionCategoryField(ref pastquestionFile, QuestionType.LookingGlass);
			AddQuestionCategoryField(ref pastquestionFile, QuestionType.MultipleAudio);
			AddQuestionCategoryField(ref pastquestionFile, QuestionType.MultipleText);
			AddQuestionCategoryField(ref pastquestionFile, QuestionType.MultipleVideo);
			AddQuestionCategoryField(ref pastquestionFile, QuestionType.Question);
			AddQuestionCategoryField(ref pastquestionFile, QuestionType.RightOrWrong);

            json.AddField("pastquestions", pastquestionFile);
			PlayerPrefs.SetString(savedGame, json.ToString());
		}
		
		/// <summary>
		/// Expects a string written by SaveState. Numbers come back through the JSON float field
		/// and are rounded to ints where needed. The category index goes into chosenCategory, which
		/// ContinueLoad uses after a two-second loading screen.
		/// </summary>
		public void ResumeGameFromSavedState()
        {
			JSONObject json = new JSONObject( PlayerPrefs.GetString(savedGame, string.Empty ) );
			
			PlayerMgr.ClearPlayers();
			
			foreach (var playerJson in json["players"].list)
			{
				PlayerMgr.AddPlayer(playerJson["id"].str, Mathf.RoundToInt(playerJson["index"].f)).Score = playerJson["score"].f;
			}
			PlayerMgr.InitializePlayerDoQuestionPercentages();

            print("time before : " + startTime + " | subtracting : " + json["elapsedTime"].f);
			startTime = startTime.AddSeconds(json["elapsedTime"].f);
            print("time after : " + startTime);
			
			Singleton.chosenCategory = Mathf.RoundToInt(json["category"].f);
			Flow.CurrentCategory = (Categories)Singleton.chosenCategory;

			CHANGECATSCORE = Mathf.RoundToInt(json["changeCategoryScore"].f);
			
			UI.PlayerIndicators.Hide (true);
			
			StartCoroutine(ContinueLoad (json));
			FindObjectOfType<BackGroundControl>().StartTheParty();
		}
		
		/// <summary>
		/// Past question counts are restored after StartCategory runs, so they replace whatever the
		/// category start leaves in CategoryFlow.pastQuestionCount.
		/// </summary>
		IEnumerator ContinueLoad(JSONObject savedData)
		{
			UI.ShowLoadingScreen();
			yield return new WaitForSeconds(2f);
            Flow.StartCategory(Data.loadedCategories[Singleton.chosenCategory]);
			
			var pastquestions = savedData["pastquestions"];
			LoadQuestionCategory(pastquestions, QuestionType.ChallengePlayer);
			LoadQuestionCategory(pastquestions, QuestionType.Charades);
			LoadQuestionCategory(pastquestions, QuestionType.LookingGlass);
			LoadQuestionCategory(pastquestions, QuestionType.MultipleAudio);
			LoadQuestionCategory(pastquestions, QuestionType.MultipleText);
			LoadQuestionCategory(pastquestions, QuestionType.MultipleVideo);
			LoadQuestionCategory(pastquestions, QuestionType.Question);
			LoadQuestionCategory(pastquestions, QuestionType.RightOrWrong);
			
			UI.HideLoadingScreen();
		}
		
		/// <summary>
		/// Writes 0 for the type when no category flow is active or the type has no count yet.
		/// </summary>
		void AddQuestionCategoryField(ref JSONObject json, QuestionType type)
		{
			var amount = 0;
			if(Flow.Category != null)
				CategoryFlow.pastQuestionCount.TryGetValue(type, out amount);
			json.AddField(type.ToString(), amount);
		}
		
		void LoadQuestionCategory(JSONObject json, QuestionType type)
		{
			// Overwrites an existing count or adds a new entry, so loading works whether or not
			// the dictionary already holds the type.
			if(CategoryFlow.pastQuestionCount.ContainsKey(type))
			{
				CategoryFlow.pastQuestionCount[type] = Mathf.RoundToInt(json[type.ToString()].f);
			}
			else
			{
				CategoryFlow.pastQuestionCount.Add(type, Mathf.RoundToInt(json[type.ToString()].f));
			}
		}
		
		/// <summary>
		/// ClearSaveFile stores an empty string rather than deleting the key, and this property
		/// reports that as no save.
		/// </summary>
		public bool HasSaveGame
		{
			get
			{
				return PlayerPrefs.GetString(savedGame, string.Empty).IsNotNullOrEmpty();
			}
		}
		#endregion
    }
}
