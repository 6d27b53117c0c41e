/*
 * Contract for a collection of allow-listed words: adding, membership checks, removal that reports
 * success as a bool, clearing, a count and a read-only list.
 */
using System.Collections.ObjectModel;

namespace ProfanityFilter.ProfanityFilter.Interfaces
{
	public interface IAllowList
	{
		void Add(string wordToAllowlist);

		bool Contains(string wordToCheck);

		bool Remove(string wordToRemove);

		void Clear();

        // Token: 0x17000383 RID: 899
        int Count { get; }

        // Token: 0x17000384 RID: 900
        ReadOnlyCollection<string> ToList { get; }
    }
}
