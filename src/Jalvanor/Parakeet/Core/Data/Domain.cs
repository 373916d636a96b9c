/*
 * Converts between the JSON quiz format and Category, QuestionCollection, Question and Answer
 * objects, using the key names in Fields. Loading walks categories, collections, questions and
 * answers in turn, stripping quote characters from each value, marking the first listed answer
 * correct and then shuffling the answers. A ChallengePlayer collection receives copies of the
 * questions of the MultipleText collection read before it. Saving walks the same tree back into
 * JSON and stores the printed text in the user profile, leaving out categories without saved
 * collections and questions without answers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.Core.Data
{
	public class Domain
	{
		/* wether or not an error occured */
		public static bool hadErrors = false;
		
		/* Returns wether or not data was loaded successfully */
		public static bool LoadDataFromResources( string path , List< Category > categories )
		{
			// Returns false when the text asset is missing, without touching categories.
			TextAsset textAsset = Resources.Load< TextAsset >( path );
			if( textAsset == null )
			{
				Debug.LogError( "Domain:LoadDataFromResources : path " + path + " not found!" );
				return false;
			}
			JSONObject jsonData = new JSONObject( textAsset.text , -2 , false , false );

			return LoadData( jsonData , categories );
		}
		
		public static bool LoadData ( JSONObject json , List< Category > categories )
		{
			// hadErrors is reset at the start of each load.
			hadErrors = false;
			bool success = LoadCategories( json.GetField(Fields.Categories) , categories );
			if( !success ) Debug.LogError( "Domain:LoadData : LoadCategories had errors during execution!" );
			return success;
		}
		
		public static bool LoadCategories ( JSONObject json , List< Category > categories )
		{
			// Categories are appended to the given list, which is not cleared here.
			foreach( JSONObject categoryObject in json.list )
			{
				Category category = new Category();

                // ToString returns the value with its surrounding JSON quotes, so every quote
                // character is removed.
                category.name = categoryObject.GetField(Fields.Name).ToString().Replace("\"", string.Empty);
				category.questionCollections = Domain.LoadQuestionCollectionsFor( categoryObject.GetField(Fields.QuestionCollections) );
				// A category without collections keeps an empty list so later code can iterate it.
				if( category.questionCollections == null )
				{
					Debug.LogError( "Domain:LoadCategories : Couldn't find any questioncollections for " + category.name );
					category.questionCollections = new List< QuestionCollection >();
				}
				
				categories.Add( category );
			}
			
			// Counts entries already in the list too, so this is true whenever the list holds any
			// category.
			return categories.Count > 0;
		}
		
		private static List< QuestionCollection > LoadQuestionCollectionsFor ( JSONObject categoryObject )
		{
			List< QuestionCollection > questionCollections = new List< QuestionCollection >();

            // Shared across the loop: holds the copies made from the latest MultipleText
            // collection, which a later ChallengePlayer collection takes over; a ChallengePlayer
            // collection read before any MultipleText one gets null questions.
            List<Question> twinQuestions = null;
			foreach( JSONObject questionCollectionObject in categoryObject.list )
			{
				QuestionCollection questionCollection = new QuestionCollection();
                questionCollection.name = questionCollectionObject.GetField(Fields.Name).ToString().Replace("\"", string.Empty);
                // Ratio text such as "25%" loses its percent sign and quotes and parses to 25;
                // text that fails to parse leaves ratio at 0, since TryParse writes 0 on failure.
                float.TryParse(questionCollectionObject.GetField(Fields.Ratio).ToString().Replace("%", string.Empty).Replace("\"", string.Empty), out questionCollection.ratio);

                string typesText = questionCollectionObject.GetField(Fields.Types).ToString().Replace("\"", string.Empty);
				// Types come as one space-separated string, so "MultipleText ChallengePlayer"
				// gives two entries; SaveQuestionCollection joins them back with single spaces.
				string[] types = typesText.Split( new char[]{' '} );
				
				foreach( string type in types )
				{
					questionCollection.types.Add( type );
				}
				
				questionCollection.questions = Domain.LoadQuestionsFor( questionCollectionObject );

				if ( questionCollection.types.Contains( QuestionType.MultipleText.ToString() ) && questionCollection.questions != null )
				{
					twinQuestions = new List< Question >();
					
					foreach( Question question in questionCollection.questions )
					{
						// Each copy gets its own answers list holding the same Answer objects, and
						// the same content text, which Category.Next matches on to pair the two
						// versions.
						Question twinQuestion = new Question();
						foreach( Answer answer in question.answers )
						{
							twinQuestion.answers.Add( answer );
						}
						// question.collection is still unset here; the copy's collection is
						// assigned when a ChallengePlayer collection takes it in the loop below.
						twinQuestion.collection = question.collection;
						twinQuestion.content = question.content;
						twinQuestion.resource = question.resource;
						twinQuestion.resourceFullVersion = question.resourceFullVersion;
						twinQuestion.resourceType = question.resourceType;
						twinQuestion.resourceVersion = question.resourceVersion;
						twinQuestions.Add( twinQuestion );
					}
				}
				
				// A collection listing both types ends up with copies of its own questions.
				if( questionCollection.types.Contains( QuestionType.ChallengePlayer.ToString() ) )
				{
					questionCollection.questions = twinQuestions;
				}
				
				if( questionCollection.questions != null && questionCollection.questions.Count > 0 )
				{
					// Back-references are set last so both originals and copies point at the
					// collection that now holds them.
					foreach( Question question in questionCollection.questions )
					{
						question.collection = questionCollection;
					}
				}
				
				questionCollections.Add( questionCollection );
			}
			
			// Returns null rather than an empty list when there are no collections; LoadCategories
			// then substitutes an empty list.
			if( questionCollections.Count > 0 )
			{
				return questionCollections;
			}
			return null;
		}
		
		private static List< Question > LoadQuestionsFor ( JSONObject collectionObject )
		{
			List< Question > questions = new List< Question >();

			// A collection without a Questions field gets null questions.
			JSONObject questionsObject = collectionObject.GetField(Fields.Questions);
			if( questionsObject != null )
            {
				foreach( JSONObject questionObject in questionsObject.list )
				{
					Question question = new Question();
                    // Quotes are stripped first, then backslashes become quotes, so escaped quotes
                    // survive: the JSON text "Say \"hi\"" comes out as Say "hi".
                    question.content = questionObject.GetField(Fields.Question).ToString().Replace("\"", string.Empty).Replace("\\", "\"");

				    // Resource and ResourceFullVersion are optional and stay empty strings when
				    // absent.
				    JSONObject resource = questionObject.GetField( Fields.Resource );
				    if( resource != null )
				    {
                        question.resource = resource.ToString().Replace("\"", string.Empty);
				    }

                    JSONObject resourceFullVersion = questionObject.GetField (Fields.ResourceFullVersion);
				    if(resourceFullVersion != null)
				    {
                        question.resourceFullVersion = resourceFullVersion.ToString().Replace("\"", string.Empty);
				    }

					question.answers = Domain.LoadAnswersFor( questionObject );
					// A question with no answers is still added, with a null answers list.
					if( question.answers == null )
					{
						Debug.LogError( "Domain:LoadQuestionsFor : Couldn't find any answers to question " + question.content );
					}
					
					ShuffleAnswers( ref question.answers );
					
					questions.Add( question );
				}
			}
			
			if( questions.Count > 0 )
			{
				return questions;
			}
			return null;
		}
		
		private static List< Answer > LoadAnswersFor ( JSONObject questionObject )
		{
			List< Answer > answers = new List< Answer >();
			
			foreach( JSONObject answerObject in questionObject.GetField(Fields.Answers).list )
			{
				Answer answer = new Answer();
                answer.content = answerObject.ToString().Replace("\"", string.Empty).Replace("\\", "\"");
				// Correctness comes from position: the first answer in the file is correct,
				// decided before ShuffleAnswers reorders them.
				answer.isCorrect = answers.Count == 0; /* The first answer is the right one */
				
				answers.Add( answer );
			}
			
			if( answers.Count > 0 )
			{
				return answers;
			}
			return null;
		}
		
		private static void ShuffleAnswers ( ref List< Answer > answers )
		{
			if( answers == null ) return;

			// Each position is swapped with a random position anywhere in the list, possibly
			// itself; isCorrect travels with its Answer, so the correct answer can end at any
			// index.
			for( int indexA = 0 ; indexA < answers.Count ; indexA++ )
			{
				Answer answerA = answers[ indexA ];
				int indexB = UnityEngine.Random.Range( 0 , answers.Count );
				answers[ indexA ] = answers[ indexB ];
				answers[ indexB ] = answerA;
			}
		}
		
		/* SAVING */
		public static void SaveData(List< Category > categories)
		{
			JSONObject jsonData = SerializeData(categories);
			SaveData( jsonData.Print(true) );
		}
		
		public static void SaveData(string serializedJSON)
		{
			// Writes the JSON under the "data" key of the user profile, then saves the profiles.
			Config.Singleton.UserData.SetString("data" , serializedJSON , true);
			Config.Singleton.SaveProfiles();
		}
		
		/* Returns a serialized version of all categories/questions/answers */
		public static JSONObject SerializeData (List< Category > categories)
		{
			JSONObject json = new JSONObject();
			// Version and locale are fixed values written into every save.
			json.AddField(Fields.DataFormatVersion , "0.1");
			json.AddField(Fields.Locale , "nl_be");
			
			JSONObject categoriesJSON = new JSONObject();
			foreach(Category category in categories)
			{
				JSONObject categoryJSON = new JSONObject();
				// A category whose collections all failed to save is left out with an error log.
				if(Domain.SaveCategory(category , categoryJSON))
				{
					categoriesJSON.Add(categoryJSON);
				}
				else
				{
					Debug.LogError("Domain:SaveCategories : Could not save category (" + category.name + ")!");
				}
			}
			json.AddField( Fields.Categories, categoriesJSON );

			return json;
		}
		
		private static bool SaveCategory(Category category , JSONObject json)
		{
			JSONObject questionCollectionsJSON = new JSONObject();
			if(Domain.SaveQuestionCollections(category.questionCollections , questionCollectionsJSON))
			{
				json.AddField(Fields.Name , category.name);
				json.AddField(Fields.QuestionCollections , questionCollectionsJSON);
				return true;
			}
			return false;
		}
		
		private static bool SaveQuestionCollections(List< QuestionCollection > questionCollections , JSONObject questionCollectionsJSON)
		{
			foreach(QuestionCollection questionCollection in questionCollections)
			{
				JSONObject questionCollectionJSON = new JSONObject();
				if(Domain.SaveQuestionCollection(questionCollection , questionCollectionJSON))
				{
					questionCollectionsJSON.Add(questionCollectionJSON);
				}
				else
				{
					Debug.LogError("Domain:SaveQuestionCollections : Could not save questioncollection (" + questionCollection.name + ")!");
				}
			}

			// True only if at least one collection was written.
			return questionCollectionsJSON.list != null && questionCollectionsJSON.list.Count > 0;
		}
		
		private static bool SaveQuestionCollection(QuestionCollection questionCollection , JSONObject questionCollectionJSON)
		{
			// Joins types with single spaces, the inverse of the split in
			// LoadQuestionCollectionsFor.
			string typesText = string.Empty;
			foreach( string type in questionCollection.types )
			{
				if( typesText != string.Empty ) typesText += " ";
				typesText += type;
			}
			
			questionCollectionJSON.AddField( Fields.Types , typesText );
			
			questionCollectionJSON.AddField(Fields.Name , questionCollection.name);
			
			// Ratio is written with a percent sign, so 25 becomes "25%", which loading strips
			// again.
			questionCollectionJSON.AddField(Fields.Ratio , questionCollection.ratio + "%");
			
			JSONObject questionsJSON = new JSONObject();
			// A collection without questions is still written, with no Questions field, and the
			// method reports success in either case.
			if(questionCollection.questions != null && Domain.SaveQuestions(questionCollection.questions , questionsJSON))
			{
				questionCollectionJSON.AddField(Fields.Questions , questionsJSON);
			}
			else
			{
				Debug.LogWarning("Domain:SaveQuestionCollection : Could not find questions for collection (" + questionCollection.name + ")!");
			}
			
			return true;
		}
		
		private static bool SaveQuestions(List< Question > questions , JSONObject questionsJSON)
		{
			foreach(Question question in questions)
			{
				JSONObject questionJSON = new JSONObject();
				if(Domain.SaveQuestion(question , questionJSON))
				{
					questionsJSON.Add(questionJSON);
				}
				else
				{
					Debug.LogError("Domain:SaveQuestions : Could not save question (" + question.content + ")!");
				}
			}
			
			if( questionsJSON.list != null && questionsJSON.list.Count > 0 )
			{
				return true;
			}
			return false;
		}
		
		private static bool SaveQuestion(Question question , JSONObject questionJSON)
		{
			questionJSON.AddField( Fields.Question , question.content );

			// Empty resource fields are omitted; loading leaves them empty when absent.
			if( question.resource != string.Empty )
			{
				questionJSON.AddField( Fields.Resource , question.resource );
			}

			if( question.resourceFullVersion != string.Empty )
			{
				questionJSON.AddField( Fields.ResourceFullVersion , question.resourceFullVersion );
			}

			JSONObject answersJSON = new JSONObject();
			// A question with no answers returns false and is dropped by SaveQuestions.
			if(question.answers != null && Domain.SaveAnswers(question.answers , answersJSON))
			{
				questionJSON.AddField(Fields.Answers , answersJSON);
				return true;
			}
			
			return false;
		}
		
		private static bool SaveAnswers(List< Answer > answers , JSONObject answersJSON)
		{
			foreach(Answer answer in answers)
			{
				// Only the answer text is written, in current order; on load the first answer is
				// taken as the correct one.
				answersJSON.Add(answer.content);
			}
			
			if( answersJSON.list != null && answersJSON.list.Count > 0 )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Groups string constants: three link constants followed by dotted key strings.
		/// </summary>
		public class HardcodedIDs
		{
			public const string PdfLink = "https://media-bucket.example/media/quiz_print.pdf";
            public const string WebsiteLink = "https://shop.quizgame.example";
            public const string LegalLink = "https://media-bucket.example/media/quiz_legal.txt";
			public const string button_ok								= "button.ok";
			public const string artistnames                             = "artiesten";
			public const string songtitles                              = "nummers";
			public	const string mainmenu_startgame						= "mainmenu.startgame";
			public	const string mainmenu_instructions					= "mainmenu.instructions";
			public	const string mainmenu_accessories					= "mainmenu.accessories";
			public	const string mainmenu_legal							= "mainmenu.legal";
			public	const string playerselection_instructions			= "playerselection.instructions";
			public	const string playerselection_done					= "playerselection.done";
			public	const string playerselection_error_samename_title	= "playerselection.error.samename.title";
			public	const string playerselection_error_samename_description = "playerselection.error.samename.description";
			public	const string playerselection_error_missingName_title= "playerselection.error.missingName.title";
			public	const string playerselection_error_missingName_description = "playerselection.error.missingName.description";
			public	const string rightwrong_instructions_artist			= "rightwrong.instructions.artist";
			public	const string rightwrong_instructions_songtitle		= "rightwrong.instructions.title";
            public  const string rightwrong_instructions_badtranslation = "rightwrong.instructions.badtranslation";
            public  const string rightwrong_instructions_cryptoanagram  = "rightwrong.instructions.cryptoanagram";
			public	const string charades_togesture                     = "charades.togesture";
			public  const string charades_tohum                         = "charades.tohum";
			public 	const string charades_instructions					= "charades.instructions";
			public	const string charades_instructions_gesture          = "charades.instructions.gesture";
			public  const string charades_instructions_hum              = "charades.instructions.hum";
			public	const string charades_question						= "charades.question";
			public  const string guessedCorrect                         = "guessedIt.answer.correct";
			public  const string guessedWrong                           = "guessedIt.answer.wrong";
			public	const string audio_title							= "audio.title";
			public	const string audio_bleeped							= "audio.bleeped";
			public	const string audio_fragment							= "audio.fragment";
			public	const string audio_instructions						= "audio.instructions";
			public	const string audio_replay							= "audio.replay";
			public	const string audio_listento							= "audio.listento";
			public	const string audio_ShowAnswer						= "audio.showanswer";
			public	const string video_title							= "video.title";
			public	const string video_error_nodevice_title				= "video.error.nodevice.title";
			public	const string video_error_nodevice_message			= "video.error.nodevice.message";
			public	const string video_fragment							= "video.fragment";
			public	const string video_instructions						= "video.instructions";
			public	const string video_replay							= "video.replay";
			public	const string video_watch							= "video.watch";
			public	const string video_ShowAnswer						= "video.showanswer";
			public	const string media_downloading						= "media.downloading";
			public	const string media_lookingincache					= "media.lookingincache";
			public	const string media_error_nointernet_title			= "media.error.nointernet.title";
			public	const string media_error_nointernet_message			= "media.error.nointernet.message";
			public	const string scoreScreenMainMenu					= "scorescreen.buttons.mainmenu";
			public	const string scoreScreenNewGame						= "scorescreen.buttons.newgame";
			public	const string scoreScreenNewCategory					= "scorescreen.buttons.newcategory";
			public	const string scoreScreenContinueQuiz				= "scorescreen.buttons.continuequiz";
			public	const string scoreScreenWinner						= "scorescreen.winner";
			public	const string ChooseCatFreeChoose					= "choosecategory.instructions.freechoose";
			public	const string ChooseCatPlayerChoose					= "choosecategory.instructions.playerchoose";
			public	const string rightAnswer							= "rightanswer";
		}
	}
}
