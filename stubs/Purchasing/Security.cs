// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security) and its generated tangle classes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message)
		{
		}
	}

	public interface IPurchaseReceipt
	{
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
	}

	/// <summary>Generated Google Play key data: the stand-in holds no key.</summary>
	public class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	/// <summary>Generated Apple root certificate data: the stand-in holds no key.</summary>
	public class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	/// <summary>Accepts only a receipt the store stand-in issued for this validator's app identifier (and Application.identifier).</summary>
	public class CrossPlatformValidator
	{
		readonly string appBundleId;

		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
		{
			this.appBundleId = appBundleId;
		}

		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			IssuedReceipt issued = IssuedReceipts.Find(unityIAPReceipt);
			if (issued == null)
			{
				throw new IAPSecurityException("Receipt was not issued by the store.");
			}
			if (issued.PackageName != appBundleId || issued.PackageName != Application.identifier)
			{
				throw new IAPSecurityException("Receipt was issued for another application.");
			}
			return new IPurchaseReceipt[] { new GooglePlayReceipt() };
		}
	}

	internal class IssuedReceipt
	{
		public string Receipt;
		public string TransactionId;
		public string PackageName;
		public DateTime PurchaseDate;
	}

	/// <summary>The receipts the store stand-in issued, by their exact text.</summary>
	internal static class IssuedReceipts
	{
		static readonly Dictionary<string, IssuedReceipt> issued = new Dictionary<string, IssuedReceipt>();
		static int lastTransaction;

		internal static IssuedReceipt Issue(string productId, string packageName)
		{
			lastTransaction++;
			IssuedReceipt receipt = new IssuedReceipt
			{
				TransactionId = "standin." + lastTransaction,
				PackageName = packageName,
				PurchaseDate = DateTime.UtcNow
			};
			receipt.Receipt = "{\"Store\":\"StandInStore\",\"TransactionID\":\"" + receipt.TransactionId
				+ "\",\"Payload\":\"{\\\"packageName\\\":\\\"" + packageName + "\\\",\\\"productId\\\":\\\"" + productId
				+ "\\\",\\\"purchaseTime\\\":" + new DateTimeOffset(receipt.PurchaseDate).ToUnixTimeMilliseconds() + "}\"}";
			issued[receipt.Receipt] = receipt;
			return receipt;
		}

		internal static IssuedReceipt Find(string receipt)
		{
			IssuedReceipt found;
			return receipt != null && issued.TryGetValue(receipt, out found) ? found : null;
		}

		internal static void Clear()
		{
			issued.Clear();
			lastTransaction = 0;
		}
	}
}
