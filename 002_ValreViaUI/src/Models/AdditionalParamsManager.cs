/*
 * Keeps extra named values for each object id of one device in memory and saves them with
 * BinaryFormatter to a file on the configuration's SD card path, named from the device serial
 * number. The constructor loads the file once. SaveParam, GetParam, DeleteParam and DeleteParams
 * only change the in-memory dictionary, so nothing reaches disk until Serialize is called.
 * Parameter names default to the calling member's name through CallerMemberName, so a property's
 * getter and setter share one slot. Deserialization goes through a nested binder that rejects any
 * type outside an allowed set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using ResourceLibrary.Properties;
using ValreVia.UI.Models.Objects;

namespace ValreVia.UI.Models
{
    internal class AdditionalParamsManager
    {
        private readonly BinaryFormatter _binaryFormatter;
        /// <summary>
        /// Recomputed on every access from the current CFG and serial number, so if either changes
        /// after construction, Serialize writes to a different file than the one loaded.
        /// </summary>
        private string path => Path.Combine(_ppk.CFG.SDCardPath,
            string.Format(Notifications.AddParamsFileNamePattern, _ppk.SerialNumber));



        /// <summary>
        /// Outer key is the object id and inner key is the parameter name; values must be
        /// serializable by BinaryFormatter for Serialize to write them.
        /// </summary>
        private readonly Dictionary<long, Dictionary<string, object>> _addParams;
        
        private PPKVM _ppk { get; }

        public AdditionalParamsManager(PPKVM ppk)
        {
            // The binder is attached before the constructor reads the file, so the first load is
            // already restricted.
            _binaryFormatter = new BinaryFormatter { Binder = new RestrictedBinder() };
            _ppk = ppk;
            try
            {
                // OpenOrCreate makes an empty file when none exists; a length of 0 then skips
                // deserialization.
                using (var fs = new FileStream(path, FileMode.OpenOrCreate))
                {
                    if (fs.Length > 0)
                        _addParams = _binaryFormatter.Deserialize(fs) as Dictionary<long, Dictionary<string, object>>;
                    // The "as" cast yields null when the file holds a different root type, which
                    // falls back to an empty store.
                    if (_addParams == null)
                        _addParams = new Dictionary<long, Dictionary<string, object>>();

                }
            }
            catch (Exception)
            {
                // Any read failure, including a binder rejection, leaves the manager empty instead
                // of failing construction.
                _addParams = new Dictionary<long, Dictionary<string, object>>();
            }
        }

        public bool Contains(long id, string paramName)
        {
            // Both levels are checked, so an unknown id returns false instead of throwing
            // KeyNotFoundException.
            return _addParams.ContainsKey(id) && _addParams[id].ContainsKey(paramName);
        }

        /// <summary>
        /// Inserts or overwrites: SaveParam(5, 3) called from a property named Speed stores
        /// [5]["Speed"] = 3, and a later call replaces the value.
        /// </summary>
        internal void SaveParam(long id, object paramValue, [CallerMemberName] string paramName = null)
        {
            if (!_addParams.ContainsKey(id))
                _addParams.Add(id, new Dictionary<string, object>());

            var addParams = _addParams[id];
            if (!addParams.ContainsKey(paramName))
                addParams.Add(paramName, paramValue);
            else
                addParams[paramName] = paramValue;

        }

        /// <summary>
        /// Returns null both for an unknown id and for an unknown name, so a stored null looks the
        /// same as absence; use Contains to tell them apart.
        /// </summary>
        internal object GetParam(long id, [CallerMemberName] string paramName = null)
        {
            if (!_addParams.ContainsKey(id)) return null;

            var addParams = _addParams[id];
            return !addParams.ContainsKey(paramName) ? default : addParams[paramName];
        }

        internal void Serialize()
        {
            // Exceptions are swallowed, so a failed write goes unreported and the file keeps its
            // earlier content.
            try
            {
                using (var fs = new FileStream(path, FileMode.OpenOrCreate))
                {
                    _binaryFormatter.Serialize(fs, _addParams);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The ushort id is widened to long for the lookup, so only ids 0 to 65535 can be removed
        /// here.
        /// </summary>
        internal void DeleteParam(ushort id, [CallerMemberName] string paramName = null)
        {
            if (!_addParams.ContainsKey(id)) return;

            var addParams = _addParams[id];

            if (addParams.ContainsKey(paramName))
                addParams.Remove(paramName);
        }

        /// <summary>
        /// Absent names are skipped and an unknown id does nothing; an emptied inner dictionary
        /// stays in the store.
        /// </summary>
        internal void DeleteParams(ushort id, params string[] paramNames)
        {
            if (!_addParams.ContainsKey(id)) return;

            var addParams = _addParams[id];
            foreach (var paramName in paramNames)
            {
                if (addParams.ContainsKey(paramName))
                {
                    addParams.Remove(paramName);
                }
            }
        }

        /// <summary>
        /// Any type outside the allowed set causes a SerializationException, which the
        /// constructor's catch turns into an empty store.
        /// </summary>
        private sealed class RestrictedBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type.GetType returns null when the name cannot be resolved, and IsAllowed
                // rejects null.
                var type = Type.GetType(typeName + ", " + assemblyName);
                if (!IsAllowed(type))
                    throw new SerializationException("Type not allowed: " + typeName);
                return type;
            }

            private static bool IsAllowed(Type t)
            {
                if (t == null) return false;
                // Arrays are judged by their element type; for example, string[][] recurses twice
                // down to string.
                if (t.IsArray) return IsAllowed(t.GetElementType());
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
                    || t == typeof(DateTime) || t == typeof(TimeSpan) || t == typeof(Guid) || t == typeof(object))
                    return true;
                // Anything else must come from this assembly, from the assembly holding SUVersion,
                // or from the core library's System.Collections.Generic namespace or Nullable<>.
                // The generic arguments are then checked recursively, so Dictionary<long,
                // Dictionary<string, object>> passes through long, string and object.
                var isKnown = t.Assembly == typeof(AdditionalParamsManager).Assembly
                    || t.Assembly == typeof(RubiconServer.Structs.SUVersion).Assembly
                    || (t.Assembly == typeof(object).Assembly
                        && (t.Namespace == "System.Collections.Generic"
                            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>))));
                if (!isKnown) return false;
                foreach (var arg in t.GetGenericArguments())
                    if (!IsAllowed(arg)) return false;
                return true;
            }
        }
    }
}
