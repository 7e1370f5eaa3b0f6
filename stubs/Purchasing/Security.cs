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
			string app = IssuedReceipts.AppOf(unityIAPReceipt);
			if (app == null)
			{
				throw new IAPSecurityException("Receipt was not issued by the store.");
			}
			if (app != appBundleId || app != Application.identifier)
			{
				throw new IAPSecurityException("Receipt was issued for another application.");
			}
			return new IPurchaseReceipt[] { new GooglePlayReceipt() };
		}
	}

	/// <summary>The receipts the store stand-in issued: an unguessable token each, with the app it was issued for.</summary>
	internal static class IssuedReceipts
	{
		static readonly Dictionary<string, string> issued = new Dictionary<string, string>();

		internal static string Issue(string appId)
		{
			string token = Guid.NewGuid().ToString("N");
			issued[token] = appId;
			return token;
		}

		internal static string AppOf(string receipt)
		{
			string app;
			return receipt != null && issued.TryGetValue(receipt, out app) ? app : null;
		}

		internal static void Clear()
		{
			issued.Clear();
		}
	}
}
