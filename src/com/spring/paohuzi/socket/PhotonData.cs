using System;
using System.Collections;
using System.Collections.Generic;
using ALMETRA.Operations;

namespace com.spring.paohuzi.socket
{
    /// <summary>
    /// Typed reads of response or event parameters (or of a Hashtable keyed the same way) by
    /// ParameterCode. Numbers go through Convert, so a byte, short, int or long all read.
    /// </summary>
    public class PhotonData
    {
        readonly IDictionary parameters;

        PhotonData(IDictionary parameters)
        {
            this.parameters = parameters ?? new Hashtable();
        }

        public static PhotonData get(Hashtable table)
        {
            return new PhotonData(table);
        }

        public static PhotonData get(Dictionary<byte, object> parameters)
        {
            return new PhotonData(parameters);
        }

        object this[ParameterCode code]
        {
            get { return parameters[(byte)code]; }
        }

        public bool has(ParameterCode code)
        {
            return parameters.Contains((byte)code);
        }

        public int getInt(ParameterCode code) { return Convert.ToInt32(this[code]); }
        public byte getByte(ParameterCode code) { return Convert.ToByte(this[code]); }
        public long getLong(ParameterCode code) { return Convert.ToInt64(this[code]); }
        public bool getBool(ParameterCode code) { return Convert.ToBoolean(this[code]); }
        public string getString(ParameterCode code) { return Convert.ToString(this[code]); }
        public ArrayList getList(ParameterCode code) { return (ArrayList)this[code]; }

        /// <summary>The value as T (a plain cast), e.g. a Hashtable or Dictionary&lt;int, int&gt;.</summary>
        public T getEnum<T>(ParameterCode code)
        {
            return (T)this[code];
        }
    }
}
