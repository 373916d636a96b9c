/*
 * Declares one method for passing user-visible progress text to a reporter.
 */
namespace Jalvanor.Parakeet.UI
{
	public interface IProgressReporter{	
		void ReportProgress(string visibleText);
	}

}
