// Stand-in for the shared report data contracts (Sage.CRE.DataContracts.Reporting): a parameter
// value as it travels between the proxy and its client.
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Sage.CRE.DataContracts.Reporting
{
    [DataContract]
    public class InternalParameterValue
    {
        [DataMember]
        private object _value;

        public InternalParameterValue(object value)
        {
            _value = value;
        }

        public object GetValue()
        {
            return _value;
        }

        public override string ToString()
        {
            return Convert.ToString(_value ?? "(null)", CultureInfo.InvariantCulture);
        }
    }
}
