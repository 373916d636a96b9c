/*
 * Holds the loaded quiz categories, fills them from data bundled in Resources, and asks the shared
 * cache whether a question's audio or video file is present or starts fetching it. Loading runs as
 * a coroutine through the shared coroutine runner and replaces loadedCategories with a new list;
 * an empty result shows an error popup.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.Backend;

namespace Jalvanor.Parakeet.Core.Data
{
	[System.Serializable]
	public class DataManager
	{
		[SerializeField]
		public List< Category > loadedCategories = new List< Category >();

		/* create test category - use to test if this all works */
		public Category testCategory
		{
			// Builds a new one-question category on each access: one MultipleText collection with
			// ratio 100, so the weighted pick in Category.Next always lands on it, and a first
			// answer marked correct.
			get
			{
				Category category = new Category();
				category.name = "Test category";
				
				QuestionCollection collection1 = new QuestionCollection();
				collection1.name = "Test multiple texts";
				collection1.ratio = 100;
				collection1.types = new List< string >();
				collection1.types.Add( string.Empty + QuestionType.MultipleText );
				category.questionCollections.Add( collection1 );
				
				Question question = new Question();
				question.content = "What is the capital of Assyria?";
				question.collection = collection1;
				Answer answer = new Answer();
				answer.content = "I don't know that!";
				answer.isCorrect = true;
				question.answers.Add( answer );
				answer = new Answer();
				answer.content = "Blue";
				question.answers.Add( answer );
				answer = new Answer();
				answer.content = "Red";
				question.answers.Add( answer );
				collection1.questions.Add( question );
				return category;
			}
		}
		
		
		public void Load()
		{
			Coroutines.Singleton.StartRoutine( this.LoadRoutine() );
		}
		
		public IEnumerator LoadRoutine()
		{
			bool debugUseServer = false;

			// The old list is emptied before being replaced, so any other holder of the old
			// reference also sees it empty.
			loadedCategories.Clear();
			loadedCategories = new List< Category >();

			// With debugUseServer false only the Resources branch runs; the server branch falls
			// back to the same bundled data on an error result.
			if( debugUseServer )
			{
				ParakeetBackendObject loader = App.Backend.GetQuestionData( "All" );
				yield return loader.coroutine;

				if( loader.stateResult == ResultType.Error )
				{
					/* failed to connect: use default data */
					Domain.LoadDataFromResources( "Data/Default" , loadedCategories );
				}
				else
				{
					Domain.LoadData( new JSONObject( loader.text , -2 , false , false) , loadedCategories );
				}
			}
			else
			{
				/* Use default data: DEBUG SPECIFIC CODE */
				Domain.LoadDataFromResources( "Data/Default" , loadedCategories );
			}
			
			// Checked after both branches, so a missing or empty data file ends in the popup.
			if( loadedCategories.Count == 0 )
			{
				App.UI.DisplayPopup( "error.title.categoriesNotFound" , "error.message.categoriesNotFound" , null , null , new string[]{ "OK" } );
			}
		}

		/* preload resource */
		public void PreloadResource( Question question )
		{
			// Null questions and questions without a resource need no preload.
			if( question == null || !question.HasResource() ) return;

			/* fetch data */
			SharedCachingType type = SharedCachingType.DEFAULT;
			// Asset types other than audio and video are cached as DEFAULT.
			if( question.resourceType == AssetType.Audio ) type = SharedCachingType.AUDIO;
			else if( question.resourceType == AssetType.Video ) type = SharedCachingType.VIDEO;

			PreloadResource( type , App.Backend.GetFullResourceURL( question.resourceType , question.resource ) , question.resourceVersion );
		}

		public void PreloadResource( SharedCachingType resourceType , string resourceFullURL , int version = 1 )
		{
			if( IsResourceCached( resourceFullURL , version ) )
				return;

			// The returned download object is neither kept nor subscribed to; the call only starts
			// filling the cache.
			SharedCachingManager.Singleton.LoadFromCacheOrDownload( resourceFullURL , version , resourceType );
		}

		/* is resource cached ? */
		public bool IsResourceCached( Question question )
		{
			// Reports true for null questions or ones without a resource, so callers have nothing
			// to wait for.
			if( question == null || !question.HasResource() ) return true;

			/* fetch data */		
			return IsResourceCached( App.Backend.GetFullResourceURL( question.resourceType , question.resource ) , question.resourceVersion );
		}

		public bool IsResourceCached( string resourceFullURL , int version )
		{
			return SharedCachingManager.DoesFileExistInCache( resourceFullURL , version );
		}
	}
}
