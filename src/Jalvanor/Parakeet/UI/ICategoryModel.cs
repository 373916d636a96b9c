/*
 * Declares the contract for turning a numeric index into a Categories value.
 */
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.UI;

namespace Jalvanor.Parakeet.UI
{
	public interface ICategoryModel{

		Categories GetModel(int index);
	}
}
