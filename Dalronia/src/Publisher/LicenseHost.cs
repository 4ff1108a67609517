// Stand-in for the engine's licence host (key check, edition, expiry and feature masks), whose code
// is not in the checkout. It refuses every licence: no key is accepted, no feature is granted, the
// licence has expired and is never valid. Written from its callers (APEngine, APDestination,
// ArgumentValidator); nothing here passes a licence check.
using System;

namespace Dalronia.Publisher
{
    internal class LicenseHost
    {
        /// <summary>The key used when none is given (evaluation mode): none.</summary>
        internal string serialKey = string.Empty;

        /// <summary>The key last loaded.</summary>
        public string Key { get; private set; }

        /// <summary>The features the loaded key grants: none.</summary>
        public uint Features
        {
            get { return 0; }
        }

        /// <summary>The product the loaded key is for: none.</summary>
        public string ActiveProductName
        {
            get { return string.Empty; }
        }

        public void Load(string key)
        {
            Key = key;
        }

        /// <summary>Answers the engine's licence questions, always refusing.</summary>
        public object Invoke(string method, object[] args)
        {
            switch (method)
            {
                case "a": // edition
                    return string.Empty;
                case "b": // expiry
                    return DateTime.MinValue;
                case "c": // feature set-up
                    return null;
                case "d": // has a valid licence
                case "g": // feature available
                    return false;
                default:
                    throw new ArgumentException("Unknown licence request.", "method");
            }
        }

        public static uint[] GetProductFeatureMask(string productName)
        {
            return new uint[1];
        }

        public static uint[] DecodeFeatures(string key)
        {
            return new uint[1];
        }

        public static uint[] GetFeatureMask(uint features)
        {
            return new uint[1];
        }
    }
}
