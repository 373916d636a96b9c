/*
 * Declares enums for text alignment, distance transform progress, font styles, masking and texture
 * mapping.
 */
namespace TMPro
{
	public enum AlignmentTypes
	{
		Left = 0,
		Center = 1,
		Right = 2,
		Justified = 3
	}

	public enum Compute_DistanceTransform_EventTypes
	{
		Processing = 0,
		Completed = 1
	}

	/// <summary>
	/// Bold 1, Italic 2 and Underline 4 are single bits, and each combined member is their sum, so
	/// BoldItalicUnderline is 1 + 2 + 4 = 7.
	/// </summary>
	public enum FontStyles
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
		BoldItalic = 3,
		BoldUnderline = 5,
		BoldItalicUnderline = 7,
		ItalicUnderline = 6
	}

	public enum MaskingOffsetMode
	{
		Percentage = 0,
		Pixel = 1
	}

	public enum MaskingTypes
	{
		MaskOff = 0,
		MaskHard = 1,
		MaskSoft = 2
	}

	public enum TextureMappingOptions
	{
		Character = 0,
		Line = 1,
		Paragraph = 2,
		MatchAspect = 3
	}
}
