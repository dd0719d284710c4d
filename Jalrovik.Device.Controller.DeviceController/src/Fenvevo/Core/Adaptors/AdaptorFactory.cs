using System;
using System.Collections;
using Fenvevo.Core.Adaptors.Interfaces;
using Fenvevo.Core.Adaptors.Snmp;

namespace Fenvevo.Core.Adaptors
{
    /// <summary>
    /// Hands out the device adaptors and their targets by type name; "Snmp" is the one type.
    /// </summary>
    public sealed class AdaptorFactory
    {
        private const string SNMP = "Snmp";

        public static AdaptorFactory Instance { get; } = new AdaptorFactory();

        private AdaptorFactory()
        {
        }

        /// <summary>
        /// A new adaptor of the type, or null for an unknown type.
        /// </summary>
        public object GetAdaptor(string type)
        {
            return SNMP.Equals(type, StringComparison.OrdinalIgnoreCase) ? new SnmpAdaptor() : null;
        }

        public ISnmpAdaptor GetSnmpAdaptor()
        {
            return new SnmpAdaptor();
        }

        /// <summary>
        /// A target of the type built from its settings ("address", and optionally "port",
        /// "community", "timeout" in milliseconds and "retries"), or null for an unknown type.
        /// </summary>
        public object GetTarget(string type, Hashtable settings)
        {
            return SNMP.Equals(type, StringComparison.OrdinalIgnoreCase) ? new SnmpTarget(settings) : null;
        }

        /// <summary>
        /// Releases an adaptor from GetAdaptor; an SNMP adaptor holds nothing between requests.
        /// </summary>
        public void FreeAdaptor(object adaptor)
        {
            (adaptor as IDisposable)?.Dispose();
        }
    }
}
