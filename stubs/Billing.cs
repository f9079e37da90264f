// Stand-in for the Prime31 in-app billing plug-in (IAP, IAPProduct, Utils). There is no store: every
// purchase answers unpaid unless a test itself sets answerPaid. Restore gives back what was sold paid.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class IAPProduct
	{
		public string productId;
		public override string ToString () { return "IAPProduct " + productId; }
	}

	public static class IAP
	{
		/// <summary>For tests only: no start, setting or command of the example sets it.</summary>
		public static bool answerPaid;
		public static List<string> sold = new List<string> ();

		public static void init (string androidPublicKey) { }

		public static void requestProductData (string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			List<IAPProduct> products = new List<IAPProduct> ();
			foreach (string sku in androidSkus)
				products.Add (new IAPProduct { productId = sku });
			completionHandler (products);
		}

		public static void purchaseConsumableProduct (string productId, Action<bool, string> completionHandler) { Purchase (productId, completionHandler); }
		public static void purchaseNonconsumableProduct (string productId, Action<bool, string> completionHandler) { Purchase (productId, completionHandler); }

		static void Purchase (string productId, Action<bool, string> completionHandler)
		{
			if (!answerPaid) {
				completionHandler (false, "Payment not made: no store here");
				return;
			}
			sold.Add (productId);
			completionHandler (true, null);
		}

		/// <summary>Calls back once for each product sold paid.</summary>
		public static void restoreCompletedTransactions (Action<string> onRestored)
		{
			foreach (string productId in sold.ToArray ())
				onRestored (productId);
		}
	}

	public static class Utils
	{
		public static void logObject (object obj)
		{
			if (obj is System.Collections.IEnumerable)
				foreach (object item in (System.Collections.IEnumerable)obj)
					Console.WriteLine (item);
			else
				Console.WriteLine (obj);
		}
	}
}
