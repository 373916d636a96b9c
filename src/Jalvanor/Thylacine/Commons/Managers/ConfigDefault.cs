/*
 * Manages the settings profiles kept in PlayerPrefs: a System profile, the current user's profile,
 * and that user's data store. Reading any of the three properties rebuilds all profiles when its
 * field is null. The System profile's User.Latest value names the user to load. SaveProfiles
 * writes the current user's name there before storing every profile, so the same user loads next
 * time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers {
	public class ConfigDefault {

		protected IConfigProfile _systemProfile;
		protected IConfigProfile _currentUser;
		protected IConfigProfile _currentUserData;
		protected List<IConfigProfile> _profiles = new List<IConfigProfile>();

		public ConfigDefault() {
		}

		public IConfigProfile User {
			get {
				if( _currentUser == null) {
					ReloadDefaultProfiles();
				}
				return _currentUser;
			}
			set { _currentUser = value; }
		}

		public IConfigProfile System {
			get {
				if( _systemProfile == null) {
					ReloadDefaultProfiles();
				}
				return _systemProfile;
			}
			set { _systemProfile = value; }
		}

		public IConfigProfile UserData {
			get {
				if( _currentUserData == null) {
					ReloadDefaultProfiles();
				}
				return _currentUserData;
			}
			set { _currentUserData = value; }
		}

		public List<IConfigProfile> AllProfiles {
			get { return _profiles; }
			set { _profiles = value; }
		}

		public void ReloadDefaultProfiles() {
			// A new list replaces the old one, so profiles added earlier through AllProfiles are
			// dropped.
			_profiles = new List<IConfigProfile>();
			_systemProfile = null;
			_currentUser = null;

			// create a system profile that holds app/global/system settings
			_systemProfile = new ConfigProfileDefault("System", new ConfigProviderPlayerPrefs("System"));
			// System must be loaded first, because its stored user name decides which user
			// profiles load.
			_systemProfile.Load();
			_profiles.Add(_systemProfile);

			// create the item to hold the current user profile
			string currentUserName = _systemProfile.GetString("User.Latest", string.Empty);
			// For example, User.Latest "Guest" gives the profiles "Guest" and "GuestDataStore". An
			// empty value gives "Player" and "PlayerDataStore".
			if ( !string.IsNullOrEmpty(currentUserName) ) {
				_currentUser = new ConfigProfileDefault( currentUserName, new ConfigProviderPlayerPrefs(currentUserName) );
				_currentUserData = new ConfigProfileSingleString( currentUserName + "DataStore", new ConfigProviderPlayerPrefs(currentUserName + "DataStore"));
			} else {
				_currentUser = new ConfigProfileDefault("Player", new ConfigProviderPlayerPrefs("Player") );
				_currentUserData = new ConfigProfileSingleString("PlayerDataStore", new ConfigProviderPlayerPrefs("PlayerDataStore"));
			}
			_currentUser.Load();
			_currentUserData.Load();

			_profiles.Add(_currentUser);
			_profiles.Add(_currentUserData);

		}

		public void SaveProfiles() {

			// if we have a system and user profiles, then save the user name under system for restoring in the future!
			if ((_systemProfile != null) && (_currentUser != null)) {
				// This is written only when both profiles exist. The loop below stores the system
				// profile that holds it.
				_systemProfile.SetString("User.Latest", _currentUser.Name, true);
			}

			foreach (var p in _profiles) {
				p.Store();
			}
		}

		// clears all data from all Known Profiles
		public void ClearProfiles() {
			// Clears the data of each known profile. The list and the three properties still refer
			// to the same profiles.
			foreach( var p in _profiles) {
				p.Clear();
			}
		}

		public IConfigProfile FindProfile(string name) {
			// try and find the profile
			try {
				// Returns the first profile whose name matches exactly, or null when none matches.
				return _profiles.Find((IConfigProfile profile) => { return profile.Name == name; });
			} catch (Exception) {

			}

			return null;
		}

	}
}
