// Stand-in for the store's billing service: nothing is paid unless a test's own call marks a product paid.
using System.Collections.Generic;

public static class Store
{
	static readonly HashSet<string> paid = new HashSet<string>();

	public static void MarkPaid(string productId) { paid.Add(productId); }
	public static bool Purchase(string productId) => paid.Contains(productId);
	public static bool Restore(string productId) => paid.Contains(productId);
}
