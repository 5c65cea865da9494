/*
 * Holds a configuration object's raw byte buffer, which subclasses read and write through typed
 * properties; GetData hands out that same array and SetData swaps in another.
 */
using System;
using System.Xml.Serialization;
using RubiconServer.Enums;
using RubiconServer.SNIDs;

namespace RubiconServer.Configurations
{
    public abstract class ConfigObjectBase : ObservableObject
    {
        [XmlIgnore]
        public virtual SNID ObjSNID { get; set; }

        protected virtual ConfigType ConfigType { get; set; }

        protected byte[] Data { get; set; }

        /// <summary>
        /// Returns null unless a subclass overrides it.
        /// </summary>
        internal virtual Type GetFileType() => null;

        protected ConfigObjectBase(byte[] data)
        {
            Data = data;
        }

        public virtual byte[] GetData()
        {
            return Data;
        }

        public virtual void SetData(byte[] data)
        {
            Data = data;
        }
    }
}
