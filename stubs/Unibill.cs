// Stand-in for the Unibill purchase facade: nothing is bought (count 0) unless a test sets a count.
using System.Collections.Generic;

public static class Unibiller
{
	static readonly Dictionary<string, int> counts = new();

	public static int GetPurchaseCount(string purchasableId) => purchasableId != null && counts.TryGetValue(purchasableId, out int n) ? n : 0;

	/// <summary>For tests only: pretend the item was bought n times.</summary>
	public static void SetPurchaseCountForTest(string purchasableId, int count) => counts[purchasableId] = count;

	/// <summary>Back to unpaid: every count 0.</summary>
	public static void Reset() => counts.Clear();
}
