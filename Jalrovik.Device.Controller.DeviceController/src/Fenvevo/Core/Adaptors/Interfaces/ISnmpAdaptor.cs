using Fenvevo.Core.Adaptors.Snmp;

namespace Fenvevo.Core.Adaptors.Interfaces
{
    public interface ISnmpAdaptor
    {
        /// <summary>
        /// SNMP GET of one OID.
        /// </summary>
        SnmpData SendGet(SnmpTarget target, string oid);

        /// <summary>
        /// SNMP GETNEXT: the value of the first OID after the given one.
        /// </summary>
        SnmpData SendGetNext(SnmpTarget target, string oid);
    }
}
