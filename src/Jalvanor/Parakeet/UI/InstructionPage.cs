  namespace Jalvanor.Parakeet.UI {
 using UnityEngine;

 /// <summary>
 /// Container that identifies instructions pages
 /// </summary>
 public class InstructionPage : MonoBehaviour {

	public enum InstructionType {
	NONE = -1,
	Inhoud = 10,
	Doel = 20,
	Spelelementen = 30,
	PlatenVerdienen = 40,
	VragenOpdrachten = 50,
	MuziekVragen = 51,
	DoeVragen = 52,
	Copyright = 60,
	ChooseCategory = 70,

	MuziekVragenMusic = 80,
	MuziekVragenClip = 81,
  MuziekVragenFindThatSong = 82,
  MuziekVragenFillInTheBeep = 83,
  MuziekVragenPickTheDJ = 84,
  DoeVragenFindThatArtist = 90,
  DoeVragenCrypto = 91,
  DoeVragenActOutASong = 92,
  DoeVragenMMMMMM = 93,
  DoeVragenUnscramble = 94,
  DoeVragenHitTranslator = 95,
    ButtonEnable = 100,
    Sample = 9999
	}

	/// <summary>
	/// The title that appears for the instruction page
	/// </summary>
	public string Title = string.Empty;

	/// <summary>
	/// The type of page that this instruction type is
	/// </summary>
	public InstructionType Type = InstructionType.NONE;

}
 }
