/*
 * Holds one player's id, answer state, clamped score and HUD indicator; each constructor takes an
 * indicator from the shared pool, marks it used, links it back to this player and hides it.
 */
using UnityEngine;

namespace Jalvanor.Parakeet.Core.Data
{
	public class Player
	{
		public string id = string.Empty;
		/// <summary>
		/// Once givenAnswer is set, its isCorrect decides the result and the stored flag is
		/// ignored; the setter only writes that fallback flag.
		/// </summary>
		public bool IsRight { 
			get { return givenAnswer == null ? _isRight : givenAnswer.isCorrect; } 
			set { _isRight = value; } 
		}
		public Jalvanor.Parakeet.UI.HUD.PlayerIndicator indicator;

		[HideInInspector]
		public Answer givenAnswer;

		private bool _isRight;

		private float _score;
		public float Score { 
			get { return _score; } 
			// Clamped to 0..1000, so 980 plus 50 stores 1000.
			set { _score = Mathf.Clamp(value, 0, 1000); } 
		}
		
		public Player(string id)
		{
			IsRight = false;
			this.id = id;
			Score = 0;
			indicator = App.UI.PlayerIndicators.unusedIndicators[0];
			App.UI.PlayerIndicators.UseIndicator(indicator);

			if (indicator == null)
			{
				Debug.LogWarning("Player:Player : " + this.id + " has no indicator set!");
			}
			else
			{
				indicator.owner = this;
				indicator.gameObject.SetActive(false);
			}
		}

		public Player(string id, int indicatorIndex)
		{
			IsRight = false;
			this.id = id;
			Score = 0;
			indicator = App.UI.PlayerIndicators.allIndicators[indicatorIndex];
			App.UI.PlayerIndicators.UseIndicator(indicator);

			if (indicator == null)
			{
				Debug.LogWarning("Player:Player : " + this.id + " has no indicator set!");
			}
			else
			{
				indicator.owner = this;
				indicator.gameObject.SetActive(false);
			}
		}
	}
}
