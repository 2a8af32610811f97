/*
 * Serializable types for device data: identification strings, variables tagged with an application
 * type, a list of them, and enums of value kinds.
 */
using System;
using System.Collections;

namespace wtProtocols.Data
{
    [Serializable()]
    public class DeviceIdentification
    {
        //DeviceIdentification
        public string VendorName;
        public string ProductCode;
        public string MajorMinorRevision;
        public string VendorUrl;
        public string ProductName;
        public string ModelName;
        public string UserApplicationName;
    }

    [Serializable()]
    public class ReadedVar<T>
    {
        public string IDVar { get; set;}
        public Application_Type VarType { get; set;}
        public T  Data { get; set; }
    }

    [Serializable()]
    public class ReadedVars
    {
        public ArrayList Vars { get { return _lstVarReaded; } }
        /// <summary>
        /// Vars returns this same list, so callers add items through it; its items can be of any
        /// type.
        /// </summary>
        private ArrayList _lstVarReaded = new ArrayList();
    }

    public enum ModBus_Type
    {
        TipoBit,
        TipoBYTE,
        TipoUINT,
        mb_string
    }

    public enum Application_Type
    {
        ap_bit,
        ap_decimal,
        /// <summary>
        /// The explicit 3 leaves 2 unused, so ap_uint is 4 and ap_string is 5.
        /// </summary>
        ap_int = 3,
        ap_uint,
        ap_string
    }
 
}
