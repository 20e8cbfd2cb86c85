/*
 * Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and for the two
 * key classes the IAP obfuscator generates into a project (GooglePlayTangle, AppleTangle). The
 * stand-in cannot check a store's signature, so it only reads the receipt: a readable receipt is
 * a JSON object naming a known store and a transaction,
 *   {"Store":"GooglePlay","TransactionID":"..."}
 * and anything else is rejected with IAPSecurityException. The key classes hold no key.
 */
using System;
using Newtonsoft.Json.Linq;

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
        string transactionID { get; }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            string store;
            string transactionID;
            try
            {
                var receipt = JObject.Parse(unityIAPReceipt ?? string.Empty);
                store = receipt.Value<string>("Store");
                transactionID = receipt.Value<string>("TransactionID");
            }
            catch (Exception)
            {
                throw new IAPSecurityException("receipt is not readable");
            }

            if (store != "GooglePlay" && store != "AppleAppStore")
            {
                throw new IAPSecurityException("receipt names no known store");
            }
            if (string.IsNullOrEmpty(transactionID))
            {
                throw new IAPSecurityException("receipt names no transaction");
            }

            return new IPurchaseReceipt[] { new Receipt(transactionID) };
        }

        private class Receipt : IPurchaseReceipt
        {
            public Receipt(string transactionID)
            {
                this.transactionID = transactionID;
            }

            public string transactionID { get; private set; }
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
