/*
 * Runs the category-choice screen: Show greets the leading player and clears the theme plates, and
 * the first scanned category card picks a plate, records the choice and, after an animation, hands
 * control to the flow with that category.
 */
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.iCards.IR;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;
using Jalvanor.Turtle.Core.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet.UI
{
	public class ScannerView : ScreenRenderer
	{
		public VideoTextureBehaviour videoFeed;
		public LocalizedText textInstructions;
		public GameObject themaPlaatContainer;
		public GameObject themaPlaatNineties;
		public GameObject themaPlaatBigHits;
		public GameObject themaPlaatMNM1000;
		public GameObject themaPlaatSingYourSong;
		bool hasScannedCard = false;

		protected void Start()
		{		
		}




		public override void Show(bool force = false)
		{

			Player currentWinner = null;
			// Only strictly higher scores replace the leader, so ties go to the earliest player in
			// the list; a player can lead only with a score above -1.
			float maxscore = -1;
			foreach(Player player in App.PlayerMgr.players)
			{
				if(player.Score > maxscore)
				{
					maxscore = player.Score;
					currentWinner = player;
				}
			}

			if(currentWinner != null)
				textInstructions.LocalizedCustomText = string.Format(LanguageManager.Singleton.GetValue("choosecategory.instructions.playerchoose"), currentWinner.id);


			// All plates start hidden so only the scanned category's plate appears.
			themaPlaatNineties.SetActive (false);
			themaPlaatBigHits.SetActive (false);
			themaPlaatMNM1000.SetActive (false);
			themaPlaatSingYourSong.SetActive (false);


			hasScannedCard = false;
			AudioClipsUtil.Instance.PlayClip (AudioClipsUtil.SoundType.PickTheme, false);
		}

		public override void Hide(bool force = false)
		{
		}


		public void TrackableFound(Categories category)
		{
			// Only the first scan after Show counts; later detections are ignored until Show
			// clears the flag.
			if(!hasScannedCard)
			{
				hasScannedCard = true;
				Debug.Log("Trackable FOUND : " + category);

				Audio.Singleton.SFX.Play ("Audio/Thema_Confirm");

				switch(category)
				{
				case Categories.NinetiesNillies : themaPlaatNineties.SetActive(true); break;
				case Categories.BigHits: themaPlaatBigHits.SetActive(true); break;
				case Categories.MNM1000: themaPlaatMNM1000.SetActive(true); break;
				case Categories.SingYourSong: themaPlaatSingYourSong.SetActive(true); break;
				default: break;
				}
				AnalyticsUtil.TrackEvent("Category","Player chose",category.ToString()); 
				// The category's integer value is stored and later used as the index into
				// loadedCategories.
				App.Singleton.chosenCategory = (int)category;
				App.Flow.CurrentCategory = category;

				// Over 0.75 s the container flies in from (100, 100, 0), grows from zero scale and
				// spins a full turn.
				themaPlaatContainer.MoveFrom(new Vector3(100,100,0)).Time(0.75f).EaseType(iTween.EaseType.linear).Execute();
				themaPlaatContainer.ScaleFrom(Vector3.zero).Time(0.75f).EaseType(iTween.EaseType.linear).Execute();
				themaPlaatContainer.RotateBy(new Vector3(0,0,360)).Time(0.75f).EaseType(iTween.EaseType.linear).Execute();

				// Proceed runs 3 s later, leaving time for the plate animation and confirm sound.
				Invoke("Proceed", 3);
			}
		}

		private void Proceed()
		{
			App.UI.ScreenFactory.DestroyScreen(this);			
			App.Flow.StartCategory(App.Data.loadedCategories[App.Singleton.chosenCategory]);
		}



		public void TrackableLost(Categories category)
		{
		
		}

		public override void LoadData(QuestionFlow question)
		{
		}


	}
}
