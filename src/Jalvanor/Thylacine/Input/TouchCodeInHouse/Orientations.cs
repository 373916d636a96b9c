/*
 * Flag set of card edges; All is 15, the bitwise OR of Left, Right, Top and Bottom.
 */
using System;

namespace Jalvanor.Thylacine.Input.TouchCodeInHouse
{
	[Flags]
	public enum Orientations
	{
		NONE = 0,
		Left = 1,
		Right = 2,
		Top = 4,
		Bottom = 8,
		All = 15
	}
}
