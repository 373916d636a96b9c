/*
 * Keeps a history of scene names and runs one-time resource setup. The history is a list whose
 * last entry is the current scene, seeded lazily from Application.loadedLevelName whenever a
 * property is read before enough entries exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using Jalvanor.Thylacine.Commons.Util;

namespace Jalvanor.Thylacine.Commons.Managers
{
    public abstract class AppManager
    {
        private static bool _retina = false;
        private List<string> _previousScenes = new List<string>();
        private bool _initialized = false;

        /// <summary>
        /// The _initialized flag belongs to each instance, so ResourceManager.Initialize gets
        /// orthoSize and targetHeight only on the first call made through a given AppManager.
        /// </summary>
        public void Init(int orthoSize, int targetHeight)
        {
            if (!_initialized)
            {
                ResourceManager.Initialize(orthoSize, targetHeight);
                _initialized = true;
            }
        }

        public string CurrentScene
        {
            get
            {
                // Reading CurrentScene can change the list: on an empty history it first records
                // the loaded level.
                if (_previousScenes.Count == 0)
                {
                    _previousScenes.Add(Application.loadedLevelName);
                }
                return _previousScenes[_previousScenes.Count - 1];
            }
        }

        public string PreviousScene
        {
            get
            {
                // Pads the list until it has two entries. With history ["A"], it becomes ["A",
                // loaded level] and "A" is returned. With an empty history, both entries are the
                // loaded level.
                while (_previousScenes.Count < 2)
                {
                    _previousScenes.Add(Application.loadedLevelName);
                }
                return _previousScenes[_previousScenes.Count - 2];
            }
        }

        public void ResetSceneHistory(string scene)
        {
            // After a reset only one entry remains, so the next PreviousScene read pads the list
            // again.
            _previousScenes.Clear();
            _previousScenes.Add(scene);
        }

        [Obsolete("use SceneBase.LoadLevel in this project", true)]
        public void LoadScene(string scene)
        {
            _previousScenes.Add(scene);
            Application.LoadLevel(scene);
        }

        public void LoadPreviousScene()
        {
        }

        public void ReloadScene()
        {
        }

        public static bool Retina
        {
            get { return _retina; }
        }
    }
} 
