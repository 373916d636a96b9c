/*
 * Turns touch-code detections into quiz answers. Start loads the pattern file into the TouchCode
 * singleton and subscribes to its detections, and the game then starts and stops tracking around
 * each question. Detections are recorded while at least two fingers touch the screen, and from the
 * fifth record on the names are counted per answer. A strict majority picks answer 0, 1 or 2 and
 * stops tracking; once every finger has left the screen, the answer goes to the player manager.
 */
using System.Collections.Generic;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Input.TouchCodeInHouse;
using UnityEngine;
using Answer = Jalvanor.Parakeet.Core.Data.Answer;

namespace Jalvanor.Parakeet.iCards.TouchCode {
    using TouchCode = Jalvanor.Thylacine.Input.TouchCodeInHouse.TouchCode;

    public class TouchCodeProcessor : MonoBehaviour {
        public TextAsset patternFile;

        bool _active;
        bool _initialized;

        /// <summary>
        /// Copied to the singleton only in Start, so later changes have no effect.
        /// </summary>
        public float minimalScore = 0.92f;
        public float delayBetweenPlayers = 1.5f;

        // store answer names
        public string answerA = "Blue_Cocoes";
        public string answerB = "Red_Candy";
        public string answerC = "Green_herba";

        /// <summary>
        /// Detections from the current touch; Update empties the list whenever fewer than two
        /// fingers are down, and a decided answer empties it too.
        /// </summary>
        List<DetectionResult> previousDetections = new List<DetectionResult>();
        string finalResultString = string.Empty;
        /// <summary>
        /// Recent vote summaries, trimmed so the queue holds at most seven strings.
        /// </summary>
        Queue<string> detectionResults = new Queue<string>();

        // Debug
        int maxLogs = 15;
        Queue<string> debugLog = new Queue<string>(15);

        //Record class
        class DetectionResult {
            public string Name;
            public float Score;
            public float TimeStamp;

            public float LifeTime {
                get {
                    return Time.timeSinceLevelLoad - TimeStamp;
                }
            }
            public override string ToString() {
                return "name: " + Name + " @ " + Score;
            }
        }

        void Start() {
            if (!_initialized)
                LoadPatterns();

            TouchCode.Singleton.minimalScore = minimalScore;
            TouchCode.Singleton.OnDetected += OnCodeDetected;
        }

        void OnDestroy() {
            TouchCode.Singleton.OnDetected -= OnCodeDetected;
        }

        public void LoadPatterns() {
            // Unload pattern if a past question loaded some
            if (TouchCode.Singleton.Recognizer.trainedGestures.Count != 0)
                Reset();

            if (patternFile == null) {
                Debug.LogError("TouchCodeProcessor:Start : No pattern file assigned. No Touch Coding available.");
                return;
            }

            // Patterns are loaded for the Right orientation; a failed load flags the game's
            // touch-code error and leaves _initialized false, so StartCodeTracking will not start.
            if (!TouchCode.Singleton.LoadPatterns(patternFile.text, Orientations.Right)) {
                Debug.LogWarning("TouchCodeProcessor:Start : Could not load Touch Code patterns. No Touch Coding available.");
                ShowTouchcodeError();
                return;
            }

            // Three patterns are expected, one per answer; any other count flags the error, but
            // loading still counts as done.
            if (TouchCode.Singleton.Recognizer.trainedGestures.Count != 3)
                ShowTouchcodeError();

            Debug.Log("TouchCodeProcessor:LoadPatterns : Patterns loaded.");
            _initialized = true;
        }

        private void ShowTouchcodeError() {
            FindObjectOfType<Game>().TouchcodeError = true;
        }

        public void Reset() {
            TouchCode.Singleton.UnloadAllPatterns();

            // Clearing both flags lets the next LoadPatterns and StartCodeTracking run again.
            _initialized = false;
            _active = false;
        }

        // Called by the game if a waitTime is needed before starting (game starting + 1 question)
        public System.Collections.IEnumerator PrepareTracking(float waitTime) {
            yield return new WaitForSeconds(waitTime);
            StartCodeTracking();
        }

        public void StartCodeTracking() {
            // when app goes to background stuff gets released by Android:
            if (TouchCode.Singleton.Recognizer.trainedGestures.Count == 0)
                LoadPatterns();

            // Repeated calls are no-ops once tracking is active, and nothing starts until patterns
            // are loaded.
            if (!_active && _initialized) {
                TouchCode.Singleton.StartTracking(null);
                _active = true;
            }
        }

        public void StopCodeTracking() {
            if (_active && _initialized) {
                TouchCode.Singleton.StopTracking();
                _active = false;
            }
        }

        // Confirm correct CodeDetection
        protected void Update() {
            // Lifting a finger discards the votes, so an answer comes only from detections
            // gathered during one continuous placement.
            if (Input.touchCount < 2)
                previousDetections.Clear();
        }

        private void OnCodeDetected(string mainName, string subName, float score) {
            previousDetections.Add(new DetectionResult() { Name = mainName, Score = score, TimeStamp = Time.timeSinceLevelLoad });

            // Voting begins at the fifth detection. For example, A, A, B, A, C counts 3, 1, 1 and
            // picks index 0, while A, A, B, B, C is a tie and waits for the next detection to
            // break it.
            if (previousDetections.Count > 4) {
                var resA = previousDetections.FindAll(detection => detection.Name == answerA).Count;
                var resB = previousDetections.FindAll(detection => detection.Name == answerB).Count;
                var resC = previousDetections.FindAll(detection => detection.Name == answerC).Count;

                finalResultString = string.Format("A: {0}, B: {1}, C: {2}", resA, resB, resC);

                if (detectionResults.Count > 6)
                    detectionResults.Dequeue();

                detectionResults.Enqueue(finalResultString);

                Debug.Log(finalResultString);

                int answerIndex = -1;
                if (resA > resB && resA > resC)
                    answerIndex = 0;
                else if (resB > resA && resB > resC)
                    answerIndex = 1;
                else if (resC > resB && resC > resA)
                    answerIndex = 2;

                if (answerIndex >= 0) {
                    previousDetections.Clear();
                    StopCodeTracking();
                    // The index selects from the current question's answers, so a win for C needs
                    // at least three answers.
                    StartCoroutine(SendAnswer(App.Flow.Question.question.answers[answerIndex]));

                    // Play confirmation audio:
                    Audio.Singleton.SFX.Play("Audio/Touchcode_Confirm");
                }
            }
        }

        private System.Collections.IEnumerator SendAnswer(Answer answer) {
            // Waits until every finger has left the screen before reporting, checking once per
            // frame.
            while (Input.touchCount > 0)
                yield return null;

            AddLog(answer.content);
            App.PlayerMgr.PlayerAnswered(answer);
            yield return new WaitForSeconds(1f);
        }

        // Log: useful for debugging
        protected void AddLog(string log) {
            // Drops the oldest entry once the queue grows past maxLogs.
            if (debugLog.Count > maxLogs)
                debugLog.Dequeue();

            debugLog.Enqueue(log);
        }
    }
}
