/*
 * Picks the next question from a category's collections. The parameterless Next draws a collection
 * by weighted chance from each collection's ratio, then a random question it has not returned yet,
 * and records both that question and its twin with the same text in the paired MultipleText or
 * ChallengePlayer collection so neither version comes up again. Next with a type takes the first
 * collection of that type and removes the chosen question and its twin from their collections,
 * drawing from local media questions when the collection needs connectivity and there is none.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.Core.Data
{
	[System.Serializable]
	public class		Category
	{
		public string					name						= string.Empty;
		public List< QuestionCollection > questionCollections		= new List< QuestionCollection >();
		/// <summary>
		/// Questions already returned by the parameterless Next, twins included; it only grows, so
		/// a collection is used up once all its questions are listed here.
		/// </summary>
		protected List< Question >		_alreadyAskedQuestions		= new List< Question >();
		
		public Question Next ()
		{
			// Example: ratios 30, 50 and 20 give cumulative bounds 30, 80 and 100; a choice of 65
			// passes 30 and stops at 80, selecting the second collection.
			float choice = UnityEngine.Random.Range( 0f , 100f );
			Question question = null;
			Question twinQuestion = null;

			float ratioPath = 0;
			int currentQuestionCollection;

			for( currentQuestionCollection = 0 ; currentQuestionCollection < questionCollections.Count ; currentQuestionCollection++ )
			{
				ratioPath += questionCollections[ currentQuestionCollection ].ratio;
				if( choice <= ratioPath )
					break;
			}

			QuestionCollection chosenCollection = questionCollections[ currentQuestionCollection ];

			do
			{
				// A null list, or one whose every question was already asked, ends the search with
				// null instead of looping forever.
				if( chosenCollection.questions == null || chosenCollection.questions.TrueForAll( _alreadyAskedQuestions.Contains ) )
				{
					question = null;
					break;
				}
				question = chosenCollection.questions[ UnityEngine.Random.Range( 0 , chosenCollection.questions.Count ) ];
				// Exceptions from the twin lookup, such as FindIndex giving -1 when no collection
				// of the paired type exists, are swallowed and leave twinQuestion as it was.
				try
				{
					// ChallengePlayer and MultipleText collections hold copies of the same
					// questions, matched here by equal content text.
					if( chosenCollection.types.Contains( QuestionType.ChallengePlayer.ToString() ) )
					{
	                    int index = questionCollections.FindIndex(
	   delegate( QuestionCollection collection ){
	       return collection.types.Contains( QuestionType.MultipleText.ToString() );
	   }
	                                                              );
						twinQuestion = questionCollections[ index ].questions.Find(
	   delegate( Question collQuestion ){
	       return collQuestion.content.Equals( question.content );
	   }
	                                                                               );
					}
					else if( chosenCollection.types.Contains( QuestionType.MultipleText.ToString() ) )
					{
	                    int index = questionCollections.FindIndex(
	   delegate( QuestionCollection collection ){
	       return collection.types.Contains( QuestionType.ChallengePlayer.ToString() );
	   }
	                    );
						twinQuestion = questionCollections[ index ].questions.Find(
	   delegate( Question collQuestion ){
	       return collQuestion.content.Equals( question.content );
	   }
	                                                                               );
					}
					else
					{
						twinQuestion = null;
					}
				}
				catch( System.Exception )
				{
				}
			}
			while( _alreadyAskedQuestions.Contains( question ) );

			if( question != null )
			{
				_alreadyAskedQuestions.Add( question );
			}
			else
			{
				Debug.LogWarning( "Category::Next(): Reached the end of the question line." );
			}

			// Marking the twin as asked stops the same question from returning through the other
			// collection.
			if( twinQuestion != null )
			{
				_alreadyAskedQuestions.Add( twinQuestion );
			}
			
			return question;
		}

		public Question Next( QuestionType nextType )
		{
			int selectedQuestionCollection;
			// Searches in list order for the first collection listing the type; reaching the last
			// one without a match returns a weighted random question instead.
			for( selectedQuestionCollection = 0 ; selectedQuestionCollection < questionCollections.Count ; selectedQuestionCollection++ )
			{
				if( questionCollections[ selectedQuestionCollection ].types.Contains( nextType.ToString() ) )
				{
					Debug.Log( "Category:Next : Found " + nextType.ToString() + " question." );
					break;
				}
				else if( selectedQuestionCollection == questionCollections.Count - 1 )
				{
					Debug.LogWarning( "Category:Next : Did not find " + nextType.ToString() + " question. Returning random question." );
					return Next();
				}
			}

			QuestionCollection chosenCollection = questionCollections[ selectedQuestionCollection ];

			Question question = null;
			Question twinQuestion = null;
			LocalData localData = LocalData.Instance;

			// Offline, video and audio collections draw from the locally stored question lists
			// instead of their own.
			if( chosenCollection.RequiresConnectivity && !ConnectivityManager.Singleton.Connectivity )
			{
				if( chosenCollection.Type == QuestionType.MultipleVideo )
				{
					question = localData.VideoQuestions[ UnityEngine.Random.Range( 0 , localData.VideoQuestions.Count ) ];
				}
				else if ( chosenCollection.Type == QuestionType.MultipleAudio )
				{
					question = localData.AudioQuestions[ UnityEngine.Random.Range( 0 , localData.AudioQuestions.Count ) ];
				}
			}
			else
			{
				// LookingGlass questions carry no content: an empty Question tied to the
				// collection is returned and nothing is removed.
				if( chosenCollection.Type == QuestionType.LookingGlass )
				{
					return new Question() { collection = chosenCollection };
				}

				if( chosenCollection.questions != null && chosenCollection.questions.Count > 0 )
				{
					question = chosenCollection.questions[ UnityEngine.Random.Range( 0 , chosenCollection.questions.Count ) ];
				}
				else
				{
					Debug.LogError( string.Format( "question of type {0} has no questions left" , chosenCollection.Type ) );
					return null;
				}
			}


			// This twin lookup checks index < 0 and gives no twin when the paired collection is
			// missing.
			if( chosenCollection.Type == QuestionType.ChallengePlayer )
			{
                int index = questionCollections.FindIndex(
   delegate( QuestionCollection collection ){
       return collection.types.Contains( QuestionType.MultipleText.ToString() );
          }
                );
				twinQuestion = index < 0 ? null : questionCollections[ index ].questions.Find(
   delegate( Question collQuestion ){
       return collQuestion.content.Equals( question.content );
   }
				);
			}
			else if( chosenCollection.Type == QuestionType.MultipleText )
			{
                int index = questionCollections.FindIndex(
   delegate( QuestionCollection collection ){
       return collection.types.Contains( QuestionType.ChallengePlayer.ToString() );
   }
                );
				twinQuestion = index < 0 ? null : questionCollections[ index ].questions.Find(
   delegate( Question collQuestion ){
       return collQuestion.content.Equals( question.content );
   }
				);
			}

			// Unlike the parameterless Next, this overload consumes questions by removing them,
			// and the twin from its own collection, so they are not drawn again.
			chosenCollection.questions.Remove( question );
			if( twinQuestion != null )
			{
				twinQuestion.collection.questions.Remove( twinQuestion );
			}

			return question;
		}
	}
}
