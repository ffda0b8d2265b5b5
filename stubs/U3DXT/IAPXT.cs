// Stand-in for U3DXT's in-app purchases (U3DXT.iOS.IAP): the app store, which answers unpaid.
// Init completes, Buy ends in TransactionFailed, a restore completes with nothing bought. Only a
// test's own call to RecordPurchaseForTest makes a product bought. Events are raised at once,
// inside the call that causes them.
using System;
using System.Collections.Generic;
using UnityEngine;
using U3DXT.Core;

namespace U3DXT.iOS.IAP
{
	public class InitializationEventArgs : EventArgs
	{
	}

	public class TransactionEventArgs : EventArgs
	{
		public readonly string productID;

		internal TransactionEventArgs(string productID) { this.productID = productID; }
	}

	public class DownloadEventArgs : EventArgs
	{
	}

	public static class IAPXT
	{
		static readonly HashSet<string> purchased = new HashSet<string>();
		static readonly List<string> products = new List<string>();

		public static event EventHandler<InitializationEventArgs> InitializationCompleted;
		public static event EventHandler<InitializationEventArgs> InitializationFailed;
		public static event EventHandler<TransactionEventArgs> TransactionCompleted;
		public static event EventHandler<TransactionEventArgs> TransactionFailed;
		public static event EventHandler<DownloadEventArgs> DownloadUpdated;
		public static event EventHandler<EventArgs> RestorationCompleted;
		public static event EventHandler<U3DXTErrorEventArgs> RestorationFailed;

		/// <summary>Makes the store treat the product as bought. For tests only: nothing in the game,
		/// the host or a start option calls it.</summary>
		internal static void RecordPurchaseForTest(string productID)
		{
			purchased.Add(productID);
		}

		/// <summary>Forgets purchases and registered products and drops every event subscriber.</summary>
		internal static void Reset()
		{
			purchased.Clear();
			products.Clear();
			InitializationCompleted = null;
			InitializationFailed = null;
			TransactionCompleted = null;
			TransactionFailed = null;
			DownloadUpdated = null;
			RestorationCompleted = null;
			RestorationFailed = null;
		}

		public static void Init(string[] productIDs)
		{
			products.Clear();
			if (productIDs != null) products.AddRange(productIDs);
			Debug.Log("IAPXT: store initialized with " + products.Count + " products");
			EventHandler<InitializationEventArgs> handlers = InitializationCompleted;
			if (handlers != null) handlers(null, new InitializationEventArgs());
		}

		/// <summary>Completes only for a purchase a test recorded; otherwise the payment is not made.</summary>
		public static void Buy(string productID, int quantity)
		{
			if (purchased.Contains(productID))
			{
				Debug.Log("IAPXT: purchase of " + productID + " x" + quantity + " completed");
				EventHandler<TransactionEventArgs> completed = TransactionCompleted;
				if (completed != null) completed(null, new TransactionEventArgs(productID));
				return;
			}
			Debug.Log("IAPXT: purchase of " + productID + " x" + quantity + " failed: the payment was not made");
			EventHandler<TransactionEventArgs> failed = TransactionFailed;
			if (failed != null) failed(null, new TransactionEventArgs(productID));
		}

		public static void RestoreCompletedTransactions()
		{
			Debug.Log("IAPXT: restore completed, " + purchased.Count + " purchases on record");
			EventHandler<EventArgs> handlers = RestorationCompleted;
			if (handlers != null) handlers(null, EventArgs.Empty);
		}

		public static bool HasBought(string productID)
		{
			return productID != null && purchased.Contains(productID);
		}
	}
}
