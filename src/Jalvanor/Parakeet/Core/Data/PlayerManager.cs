/*
 * Keeps the roster of up to six players and the turn order of a round. ChooseRandomPlayers fills
 * playersToPlay and chosenPlayers and makes the first pick current; NextPlayer, PlayerAnswered and
 * CurrentPlayerFinished then pop the queue until CurrentPlayer becomes null, which callers read as
 * the round being over. The score methods add points and track WinningPlayer. For question rounds,
 * playersDoQuestionsPercentages holds integer weights that persist between rounds: a picked
 * player's weight drops to zero and the others share 100 evenly, until every weight is zero and
 * they are reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.UI;

namespace Jalvanor.Parakeet.Core.Data
{
	public class PlayerManager
	{
		public delegate void OnCurrentPlayerChanged(Player oldPlayer, Player newPlayer);
		/// <summary>
		/// Raised by the CurrentPlayer setter on every assignment, including null and reassigning
		/// the same player.
		/// </summary>
		public OnCurrentPlayerChanged onCurrentPlayerChanged;

		#region ACCESSORS
		
		public Player CurrentPlayer 
		{
			get { return _currentPlayer; } 
			set {
				Player old = _currentPlayer;
				_currentPlayer = value;
				if (onCurrentPlayerChanged != null) onCurrentPlayerChanged(old, _currentPlayer);
			} 
		}

		public Player WinningPlayer
		{
			get { return _winningPlayer; }
			set { _winningPlayer = value; }
		}

		/// <summary>
		/// Starts at 0, so an empty roster yields 0; scores are clamped non-negative, so nothing is
		/// lost by that floor.
		/// </summary>
		public float HighestScore {
			get
			{
				float highestScore = 0;
				foreach (Player player in players)
				{
					if (player.Score > highestScore) highestScore = player.Score;
				}

				return highestScore;
			}
		}

		#endregion

		/// <summary>
		/// Roster in join order; its indices are the keys used in chosenPlayers and by
		/// ActivatePlayerAfter.
		/// </summary>
		public List<Player> players = new List<Player>();
		public Player challengedPlayer;
		/// <summary>
		/// Players still to play after the current one; the current player has already been removed
		/// from it.
		/// </summary>
		public List<Player> playersToPlay = new List<Player>();
		public Dictionary<int, Player> chosenPlayers = new Dictionary<int, Player>();
		public Dictionary<Player, int> playersDoQuestionsPercentages = new Dictionary<Player, int>();

		protected Player _currentPlayer;
		protected Player _winningPlayer;

		#region CONSTRUCTORS

		public PlayerManager()
		{
			ClearPlayers();
		}

		#endregion

		public void NextPlayer()
		{
			// An empty queue sets CurrentPlayer to null rather than leaving the last player
			// current.
			if(playersToPlay.Count == 0)
			{
				CurrentPlayer = null;
				return;
			}

			CurrentPlayer = playersToPlay[0];
			playersToPlay.Remove(CurrentPlayer);

			// Code tracking restarts for each new current player.
			App.UI.TouchcodePanel.processor.StartCodeTracking();
		}

		/// <summary>
		/// When numberOfPlayers is at least the roster size, everyone plays in roster order and the
		/// weights are left untouched; otherwise distinct players are drawn one at a time.
		/// </summary>
		public void ChooseRandomPlayers(int numberOfPlayers, bool doQuestion = false)
		{
			playersToPlay.Clear();
			chosenPlayers.Clear();

			// Reset the answers of all players
			foreach(Player player in players)
			{
				player.givenAnswer = null;
				player.IsRight = false;
			}

			// Add random players to the play list
			while(playersToPlay.Count < numberOfPlayers)
			{
				// Reading playersDoQuestionsPercentages for every player below needs
				// InitializePlayerDoQuestionPercentages to have run for the current roster, since
				// a missing key throws.
				if (numberOfPlayers < players.Count)
				{
					int zeroPercentageCounter = 0;
					int playerIndex = GetRandomPlayerIndex(ref zeroPercentageCounter, doQuestion);
					Player player = players[playerIndex];
					
					// Make sure no player is in the play list twice
					while (playersToPlay.Contains(player))
					{
						playerIndex = GetRandomPlayerIndex(ref zeroPercentageCounter, doQuestion);
						player = players[playerIndex];
					}

					// Set the doQuestionPercentage of the played Player to 0
					playersDoQuestionsPercentages[players[playerIndex]] = 0;
					// Example: four players at 25 each; drawing index 2 sets it to 0, the counter
					// becomes 1, and the other three become 100 / 3 = 33.
					zeroPercentageCounter++;

					// Recalculate the doQuestionPercentage of all players
					foreach (Player eachPlayer in players)
					{
						if (playersDoQuestionsPercentages[eachPlayer] != 0)
						{
							if ((players.Count - zeroPercentageCounter) == 0)
							{
								// Keeps the divisor above zero when every player already counts as
								// zeroed.
								zeroPercentageCounter--;
							}
							playersDoQuestionsPercentages[eachPlayer] = (100 / (players.Count - zeroPercentageCounter));
						}
					}

					playersToPlay.Add(player);
					chosenPlayers.Add(playerIndex, player);
				} 
				else
				{
					int index = 0;
					foreach (Player player in players)
					{
						playersToPlay.Add(player);
						chosenPlayers.Add(index, player);
						index++;
					}
					break;
				}
			}

			// Called before the first pick is dequeued, so the first player's indicator is shown
			// too.
			ShowPlayingPlayers();

			// Requires at least one chosen player, since index 0 is read.
			CurrentPlayer = playersToPlay[0];
			playersToPlay.RemoveAt(0);
		}

		/// <summary>
		/// Hides every indicator, then shows only those still queued; called after dequeuing, it
		/// would leave the current player hidden.
		/// </summary>
		public void ShowPlayingPlayers()
		{
			// Make all Indicators invisible
			foreach(Player player in players)
			{
				player.indicator.Hide();
			}

			// Make only chosen ones visible
			foreach(Player player in playersToPlay)
			{
				player.indicator.Show();
			}
		}

		/// <summary>
		/// Adds the score to the current player, which must not be null, then advances; returns
		/// true while another player is up.
		/// </summary>
		public bool CurrentPlayerFinished(float scoreToAdd)
		{
			CurrentPlayer.Score += scoreToAdd;
			NextPlayer();
			return !(CurrentPlayer == null);
		}

		public int CountRightPlayers()
		{
			int rightPlayers = 0;
			foreach (Player player in players)
			{
				if (player.IsRight)
				{
					rightPlayers++;
				}
			}
			return rightPlayers;
		}
		
		public void GiveRightPlayersScore(float scoreToAdd)
		{
			foreach(Player player in players)
			{
				if(player.IsRight)
				{
					player.Score += scoreToAdd;
					// Strict comparison, so on a tie the earlier leader stays the winner.
					if (WinningPlayer == null || player.Score > WinningPlayer.Score)
					{
						WinningPlayer = player;
					}
				}
			}
		}

		public void GivePlayingPlayersScore(float scoreToAdd)
		{
			foreach(Player player in playersToPlay)
			{
				player.Score += scoreToAdd;
				if (WinningPlayer == null || player.Score > WinningPlayer.Score)
				{
					WinningPlayer = player;
				}
			}
			// The current player is no longer in playersToPlay, so it is scored separately.
			CurrentPlayer.Score += scoreToAdd;
			if (WinningPlayer == null || CurrentPlayer.Score > WinningPlayer.Score)
			{
				WinningPlayer = CurrentPlayer;
			}
		}

		/// <summary>
		/// Stores the answer, deactivates the answering player's indicator and advances; when
		/// nobody is left the question screen is hidden, otherwise the next player's indicator is
		/// activated.
		/// </summary>
		public void PlayerAnswered(Answer answer)
		{
			if(CurrentPlayer != null)
			{
				CurrentPlayer.givenAnswer = answer;
				CurrentPlayer.IsRight = answer.isCorrect;
				CurrentPlayer.indicator.Deactivate(false);
				NextPlayer();
				
				if (CurrentPlayer == null)
				{
					App.Flow.Question.screenRenderer.Hide(false);
				}
				else
				{
					CurrentPlayer.indicator.Activate();
				}
			}
		}

		public void PlayingPlayersAreRight()
		{
			foreach(Player player in playersToPlay)
			{
				// Clearing givenAnswer makes IsRight return the forced flag instead of an answer's
				// result.
				player.givenAnswer = null;
				player.IsRight = true;
			}

			CurrentPlayer.IsRight = true;
		}

		/// <summary>
		/// Returns false when no player has this id; otherwise the player is reset, highlighted,
		/// added to chosenPlayers (Dictionary.Add throws if that index is already there) and made
		/// current.
		/// </summary>
		public bool ChallengePlayer(string playerID)
		{
			int playerIndex = players.FindIndex(player => player.id == playerID);
			if (playerIndex >= 0)
			{
				challengedPlayer = players[playerIndex];
				challengedPlayer.IsRight = false;
				challengedPlayer.givenAnswer = null;
				if (App.PlayerMgr.challengedPlayer == null)
				{
					Debug.LogError("ERROR: ChallengePlayer_Challenge.cs: OnTapButton(): Could not find player " + playerID + "!");
					return false;
				}
				App.UI.PlayerIndicators.ActivateIconOfPlayer(challengedPlayer);
				chosenPlayers.Add(playerIndex, challengedPlayer);
				CurrentPlayer = challengedPlayer;

				return true;
			}

			return false;
		}

		/// <summary>
		/// A coroutine; this class is not a MonoBehaviour, so a component must start it.
		/// playerIndex indexes players.
		/// </summary>
		public IEnumerator ActivatePlayerAfter(int playerIndex, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			players[playerIndex].indicator.Activate();
		}

		#region CHARADES
		public void InitializePlayerDoQuestionPercentages()
		{
			foreach (Player player in players)
			{
				if (!playersDoQuestionsPercentages.ContainsKey(player))
				{
					// Integer division: six players get 16 each, summing to 96.
					playersDoQuestionsPercentages.Add(player, (100 / players.Count));
				}
				else
				{
					playersDoQuestionsPercentages[player] = (100 / players.Count);
				}
			}
		}

		public void ResetPlayerDoQuestionPercentages()
		{
			foreach (Player player in players)
			{
				playersDoQuestionsPercentages[player] = (100 / players.Count);
			}
		}

		/// <summary>
		/// With doQuestion, draws 1..99 (Random.Range excludes the int maximum) and walks players
		/// adding weights, picking the first non-zero weight whose running sum reaches the draw;
		/// e.g. weights 0,33,33,33 and draw 50 give index 2. If no weight matches, index 0 is
		/// returned. zeroPercentageCounter is overwritten with the number of zero weights.
		/// </summary>
		private int GetRandomPlayerIndex(ref int zeroPercentageCounter, bool doQuestion = false)
		{
			if (doQuestion)
			{
				int randomValue = Random.Range(1, 100);
				int sum = 0;
				int nextIndex = 0;
				zeroPercentageCounter = 0;

				bool resetPlayerDoQuestionPercentages = true;
				foreach (KeyValuePair<Player, int> entry in playersDoQuestionsPercentages)
				{
					if (entry.Value != 0)
					{
						resetPlayerDoQuestionPercentages = false;
					}
					else
					{
						zeroPercentageCounter++;
					}
				}

				if (resetPlayerDoQuestionPercentages)
				{
					// All weights spent, so everyone gets an equal share again and nobody counts
					// as zeroed.
					ResetPlayerDoQuestionPercentages();
					zeroPercentageCounter = 0;
				}

				for (int i = 0; i < players.Count; i++)
				{
					int doQuestionPercentage = playersDoQuestionsPercentages[players[i]];
					sum += doQuestionPercentage;
					if (doQuestionPercentage != 0 && randomValue <= sum)
					{
						nextIndex = i;
						break;
					}
				}

				return nextIndex;
			}
			else
			{
				// Upper bound is exclusive, so any roster index can come back.
				return Random.Range(0, players.Count);
			}
		}
		#endregion

		public void ClearPlayers()
		{
			playersToPlay.Clear();
			chosenPlayers.Clear();
			playersDoQuestionsPercentages.Clear();
			CurrentPlayer = null;
			challengedPlayer = null;

			// Removes from the end so the remaining indices stay valid while each indicator is
			// released.
			for (int i = players.Count - 1; i >= 0; i--)
			{
				RemovePlayer(i);
			}
		}

		public void SetMinPlayers()
		{
			while (players.Count < 2)
			{
				// AddPlayer adds nothing at six players, but the loop stops at two anyway.
				AddPlayer();
			}
			ResetPlayerScores();
		}

		public void AddPlayer()
		{
			if (players.Count < 6)
			{
				Player player = new Player(GenerateName());
				players.Add(player);
			}
		}

		/// <summary>
		/// Returns the new player, or null once six players exist.
		/// </summary>
		public Player AddPlayer(string playerName, int playerIndicatorIndex)
		{
			if(players.Count < 6)
			{
				Player player = new Player(playerName, playerIndicatorIndex);
				if (!players.Contains(player))
				{
					players.Add(player);
				}
				return player;
			}
			else
			{
				Debug.Log("Already with 6 players. Cannot add another one.");
				return null;
			}
		}

		public void RemovePlayer(int index)
		{
			// Out-of-range indices, including -1 from failed lookups, are ignored, so the name,
			// indicator and instance overloads do nothing for unknown players.
			if (0 <= index && index < players.Count)
			{
				// Returns the indicator to the pool and drops the player's weight before the
				// roster entry goes.
				App.UI.PlayerIndicators.UnuseIndicator(players[index].indicator);
				playersDoQuestionsPercentages.Remove(players[index]);
				players.RemoveAt(index);
			}
		}

		public void RemovePlayer(string playerName)
		{
			int index = players.FindIndex(player => player.id == playerName);
			RemovePlayer(index);
		}

		public void RemovePlayerByIndicatorID(int indicatorID)
		{
			int index = players.FindIndex(player => player.indicator.id == indicatorID);
			RemovePlayer(index);
		}

		public void RemovePlayer(Player player)
		{
			int index = players.IndexOf(player);
			RemovePlayer(index);
		}

		public void ResetPlayerScores()
		{
			foreach(Player player in players)
			{
				player.Score = 0;
			}
			_winningPlayer = null;
		}

		/// <summary>
		/// Tries player_1, player_2 and so on; with player_1 and player_2 taken, the recursion
		/// returns player_3.
		/// </summary>
		string GenerateName(int iteration = 1)
		{
			string name = "player";
			name += "_" + iteration;
			foreach(Player player in players)
			{
				if(player.id == name)
				{
					name = GenerateName(iteration + 1);
					break;
				}
			}

			return name;
		}

		/// <summary>
		/// Returns true for an empty name, always showing the missing-name popup, or when a player
		/// other than the sender's assigned player already has this id; the duplicate popup appears
		/// only when showPopup is set.
		/// </summary>
		public bool ContainsName(PlayerSelection_Indicator sender, string playerName, bool showPopup, DismissPopup onDismiss, System.Action onCancel)
		{
			if (string.IsNullOrEmpty(playerName))
			{
				App.UI.DisplayPopup("playerselection.error.missingName.title", "playerselection.error.missingName.description", onDismiss, onCancel, "Ok");
				return true;
			}
			else
			{
				Player playerWithSameName = null;
				try
				{
					playerWithSameName = App.PlayerMgr.players.Find(player => player.id == playerName);
				}
				catch (System.Exception)
				{}

				if (playerWithSameName != null && playerWithSameName != sender.assignedPlayer && showPopup)
				{
					string description = LanguageManager.Singleton.GetValue("playerselection.error.samename.description");
					description = string.Format(description, playerName);
					App.UI.DisplayPopup("playerselection.error.samename.title", description, onDismiss, onCancel, "Ok");
				}

				return (playerWithSameName != null && playerWithSameName != sender.assignedPlayer);
			}
		}
	}
}
