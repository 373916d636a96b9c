/*
 * A named set of settings that loads from and stores to its providers, read and written as
 * strings by key.
 */
namespace Jalvanor.Thylacine.Commons.Managers
{
	public interface IConfigProfile
	{
		string Name { get; }

		void Load();

		void Store();

		void Clear();

		string GetString(string key, string defaultValue);

		void SetString(string key, string value, bool overwrite);
	}
}
