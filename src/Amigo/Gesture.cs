/*
 * A named gesture: its main and sub name, its stroke count, the recorded examples, and the
 * preprocessor chain that last processed it (null until one has).
 */
using System.Collections.Generic;

namespace Amigo
{
	public class Gesture
	{
		public string mainName;
		public string subName = string.Empty;
		public int numberOfStrokes = 1;
		public List<GestureExample> examples = new List<GestureExample>();
		public PreprocessorChain usedPreprocessorChain;
	}
}
