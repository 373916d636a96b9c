/*
 * Picks and plays game sound clips by SoundType through a scene instance that is looked up on
 * first use. PlayClip maps a SoundType either to one fixed clip or to a clip array. The fixed clip
 * is chosen through App.QUESTIONSCORE or ThemaSelect. A fixed clip plays as soon as it is found.
 * An array goes through PlayClipFromCollection, which plays a random member about 70% of the time
 * unless forcePlay is set. Every clip that plays is handed to the Custom3 channel of the audio
 * manager singleton.
 */
using UnityEngine;
using System;
using Jalvanor.Parakeet;
using Jalvanor.Thylacine.Commons.Managers;

public class AudioClipsUtil : MonoBehaviour 
{
	private static AudioClipsUtil instance = null;
	/// <summary>
	/// Looks up the scene component on first access and caches it. If none exists it returns null
	/// and searches again on the next access.
	/// </summary>
	public static AudioClipsUtil Instance
	{
		get
		{
			if (instance == null)
			{
                instance = FindObjectOfType<AudioClipsUtil>();
			}
			return instance;
		} 
	}

    [Header("single clips")]
    public AudioClip Platen50;
    public AudioClip Platen75;
    
    [Header("thema clips")]
    public AudioClip ThemaGeneral;
    public AudioClip Thema0;
    public AudioClip Thema300;
    public AudioClip Thema600;
    public AudioClip Thema900;

    [Header("clip collections")]
    public AudioClip[] IntroClips;
    public AudioClip[] StartGameClips;
    public AudioClip[] EndGameClips;
    public AudioClip[] IedereenJuist50Clips;
    public AudioClip[] IedereenJuist75Clips;
    public AudioClip[] IedereenFoutClips;
    public AudioClip[] JuistAntwoordClips;
    public AudioClip[] FoutAntwoordClips;
    public AudioClip[] JammerClips;
    public AudioClip[] AnagramCryptogramClips;
    public AudioClip[] AudioFragmentClips;
    public AudioClip[] VideoFragmentClips;
    public AudioClip[] ChallengeClips;
    public AudioClip[] HummingClips;
    public AudioClip[] BadTranslationsClips;

    public enum SoundType
    {
        Intro,
        StartGame,
        EndGame,
        EverybodyRight,
        EverybodyWrong,
        RightAnswer,
        WrongAnswer,
        Jammer,
        AnagramCryptoGram,
        AudioFragment,
        VideoFragment,
        Challenge,
        Humming,
        BadTranslation,
        GetRecords, // plates
        PickTheme
    }

    /// <summary>
    /// Returns the clip that was played, or null when nothing played. That happens for an unmapped
    /// case, a theme score ThemaSelect has no clip for, an empty array or a failed chance roll.
    /// forcePlay only affects the array cases.
    /// </summary>
    public AudioClip PlayClip(SoundType type, bool forcePlay = false) 
    {
        AudioClip toPlay = null;
        AudioClip[] podium = null;

        switch(type)
        {
            case SoundType.Intro : podium = IntroClips; break;
            case SoundType.StartGame : podium = StartGameClips; break;
            case SoundType.EndGame : podium = EndGameClips; break;
            // Only a score strictly above 70 picks the 75 set: a QUESTIONSCORE of 71 uses
            // IedereenJuist75Clips, while 70 uses IedereenJuist50Clips.
            case SoundType.EverybodyRight : podium = App.QUESTIONSCORE > 70 ? IedereenJuist75Clips : IedereenJuist50Clips; break;
            case SoundType.EverybodyWrong : podium = IedereenFoutClips; break;
            case SoundType.RightAnswer : podium = JuistAntwoordClips; break;
            case SoundType.WrongAnswer: podium = FoutAntwoordClips; break;
            case SoundType.Jammer: podium = JammerClips; break;
            case SoundType.AnagramCryptoGram: podium = AnagramCryptogramClips; break;
            case SoundType.AudioFragment: podium = AudioFragmentClips; break;
            case SoundType.VideoFragment: podium = VideoFragmentClips; break;
            case SoundType.Challenge: podium = ChallengeClips; break;
            case SoundType.Humming: podium = HummingClips; break;
            case SoundType.BadTranslation: podium = BadTranslationsClips; break;
            case SoundType.GetRecords: toPlay = (App.QUESTIONSCORE > 70 ? Platen75 : Platen50); break;
            case SoundType.PickTheme: toPlay = ThemaSelect(); break;
        }

        if ( toPlay != null ) 
        {
            PlayClip (toPlay);
            return toPlay;
        }
        
        if ( podium != null ) 
        {
            return PlayClipFromCollection (podium, forcePlay);
        }

        return null;
    }

    /// <summary>
    /// Returns Thema0 while App.CHANGECATSCORE equals App.DEFAULTCHANGECATSCORE. Otherwise about
    /// 40% of calls give ThemaGeneral, and the rest map 600, 900 and 1200 to Thema300, Thema600 and
    /// Thema900. Any other score on that branch returns null, so PlayClip plays nothing.
    /// </summary>
    public AudioClip ThemaSelect ()
    {
        AudioClip toPlay = null;

        Debug.Log (App.CHANGECATSCORE);
        if ( App.CHANGECATSCORE == App.DEFAULTCHANGECATSCORE ) 
        {
            toPlay = Thema0;

            return toPlay;
        }
        
        if ( UnityEngine.Random.value < 0.4f )
        {
            toPlay = ThemaGeneral;
        }
        else
        {
            switch(App.CHANGECATSCORE)
            {
                case 600 : toPlay = Thema300; break;
                case 900 : toPlay = Thema600; break;
                case 1200 : toPlay = Thema900; break;
            }
        }

        return toPlay;
    }

    /// <summary>
    /// Expects a non-null array, which PlayClip checks before calling. An empty array returns null
    /// even with forcePlay set.
    /// </summary>
    private AudioClip PlayClipFromCollection (AudioClip[] clipCollection, bool forcePlay = false)
    {
        // 70% chance of playing a random clip from the supplied collection
		if (UnityEngine.Random.value > 0.3f || forcePlay)
		{
			if (clipCollection.Length > 0) 
			{   
				// Random.Range with int arguments excludes the upper bound, so the index stays
				// within 0..Length-1. For example, Length 4 yields 0 to 3.
				AudioClip podiumPlayer = clipCollection [UnityEngine.Random.Range (0, clipCollection.Length)];
				
                PlayClip (podiumPlayer);

                return podiumPlayer;
			}
		}

        return null;
    }

    private void PlayClip (AudioClip clip)
    {
        Jalvanor.Thylacine.Commons.Managers.Audio.Singleton.Custom3.Play(clip, true);
    }
}
