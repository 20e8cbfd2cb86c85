/*
 * Stands in for Unity IAP's receipt validation and the generated GooglePlayTangle/AppleTangle
 * (no key). A readable receipt is {"Store":"GooglePlay","TransactionID":"..."}; anything else
 * is rejected with IAPSecurityException.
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
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        /// <summary>
        /// Checks only the fields of the receipt's JSON and verifies no signature. Unity checks the
        /// receipt against the store key it was given. Each receipt returned here carries no data.
        /// </summary>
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

            return new IPurchaseReceipt[] { new Receipt() };
        }

        private class Receipt : IPurchaseReceipt
        {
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
