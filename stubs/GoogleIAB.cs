// Stand-in for the Prime31 in-app billing plugin (GoogleIAB). It answers unpaid: nothing is owned
// or bought unless a test's own call says so. queryInventory reports by message to the object
// named StoreManager, as the plugin reports to its manager object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIAB
	{
		/// <summary>
		/// The products the store says are owned: empty unless a test fills it.
		/// </summary>
		public static readonly HashSet<string> owned = new HashSet<string> ();

		public static void init (string publicKey)
		{
			Console.WriteLine ("billing: init(" + publicKey + ")");
		}

		public static void consumeProducts (string[] skus)
		{
			Console.WriteLine ("billing: consumeProducts(" + string.Join (", ", skus) + ")");
		}

		public static void queryInventory (string[] skus)
		{
			GameObject manager = GameObject.Find ("StoreManager");
			foreach (string sku in skus) {
				manager.SendMessage ("SetSkusProductIDPurchasedState", sku);
			}
			foreach (string sku in skus.Where (owned.Contains)) {
				manager.SendMessage ("SetPurchasedProductIDPurchasedState", sku);
			}
			manager.SendMessage ("PurchaseCount", skus.Count (owned.Contains));
			manager.SendMessage ("GetPurchasedProductIDPurchasedState");
		}

		/// <summary>
		/// For tests only: a purchase of the product completes, shown as the "ProductID" key, or
		/// as the first free ProductID_11 … ProductID_99 while one is pending.
		/// </summary>
		public static void test_complete_purchase (string sku)
		{
			string key = "ProductID";
			for (int n = 11; PlayerPrefs.HasKey (key) && n <= 99; n += 11) {
				key = "ProductID_" + n;
			}
			PlayerPrefs.SetString (key, sku);
		}
	}
}
