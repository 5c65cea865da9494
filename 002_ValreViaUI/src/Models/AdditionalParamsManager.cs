using System;
using System.Runtime.CompilerServices;
using System.IO;
using System.Collections.Generic;
using ResourceLibrary.Properties;
using ValreVia.UI.Models.Objects;
using RubiconServer.Structs;

namespace ValreVia.UI.Models
{
    internal class AdditionalParamsManager
    {
        private string path => Path.Combine(_ppk.CFG.SDCardPath,
            string.Format(Notifications.AddParamsFileNamePattern, _ppk.SerialNumber));



        private readonly Dictionary<long, Dictionary<string, object>> _addParams;
        
        private PPKVM _ppk { get; }

        public AdditionalParamsManager(PPKVM ppk)
        {
            _ppk = ppk;
            try
            {
                using (var fs = new FileStream(path, FileMode.OpenOrCreate))
                {
                    if (fs.Length > 0)
                        _addParams = deserialize(fs);
                    if (_addParams == null)
                        _addParams = new Dictionary<long, Dictionary<string, object>>();

                }
            }
            catch (Exception)
            {
                _addParams = new Dictionary<long, Dictionary<string, object>>();
            }
        }

        public bool Contains(long id, string paramName)
        {
            return _addParams.ContainsKey(id) && _addParams[id].ContainsKey(paramName);
        }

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

        internal object GetParam(long id, [CallerMemberName] string paramName = null)
        {
            if (!_addParams.ContainsKey(id)) return null;

            var addParams = _addParams[id];
            return !addParams.ContainsKey(paramName) ? default : addParams[paramName];
        }

        internal void Serialize()
        {
            try
            {
                using (var fs = new FileStream(path, FileMode.OpenOrCreate))
                {
                    serialize(fs, _addParams);
                }
            }
            catch (Exception)
            {

            }
        }

        internal void DeleteParam(ushort id, [CallerMemberName] string paramName = null)
        {
            if (!_addParams.ContainsKey(id)) return;

            var addParams = _addParams[id];

            if (addParams.ContainsKey(paramName))
                addParams.Remove(paramName);
        }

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

        // The side file holds strings, bools and SUVersion values (the only kinds the callers store),
        // written with BinaryWriter: per id its parameters as name, kind byte and value. BinaryFormatter,
        // which wrote this file before, is not available on .NET 10.
        private const byte NULLVALUE = 0, STRINGVALUE = 1, BOOLVALUE = 2, SUVERSIONVALUE = 3;

        private static void serialize(Stream stream, Dictionary<long, Dictionary<string, object>> addParams)
        {
            using var writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, true);
            writer.Write(addParams.Count);
            foreach (var (id, values) in addParams)
            {
                writer.Write(id);
                writer.Write(values.Count);
                foreach (var (name, value) in values)
                {
                    writer.Write(name);
                    switch (value)
                    {
                        case string str:
                            writer.Write(STRINGVALUE);
                            writer.Write(str);
                            break;
                        case bool b:
                            writer.Write(BOOLVALUE);
                            writer.Write(b);
                            break;
                        case SUVersion ver:
                            writer.Write(SUVERSIONVALUE);
                            writer.Write(ver.Version);
                            writer.Write(ver.Build);
                            writer.Write(ver.Time.Ticks);
                            break;
                        default:
                            writer.Write(NULLVALUE);
                            break;
                    }
                }
            }
        }

        private static Dictionary<long, Dictionary<string, object>> deserialize(Stream stream)
        {
            using var reader = new BinaryReader(stream, System.Text.Encoding.UTF8, true);
            var addParams = new Dictionary<long, Dictionary<string, object>>();
            for (int i = reader.ReadInt32(); i > 0; i--)
            {
                var values = new Dictionary<string, object>();
                addParams[reader.ReadInt64()] = values;
                for (int j = reader.ReadInt32(); j > 0; j--)
                {
                    var name = reader.ReadString();
                    values[name] = reader.ReadByte() switch
                    {
                        STRINGVALUE => reader.ReadString(),
                        BOOLVALUE => reader.ReadBoolean(),
                        SUVERSIONVALUE => new SUVersion { Version = reader.ReadUInt32(), Build = reader.ReadUInt32(), Time = new DateTime(reader.ReadInt64()) },
                        _ => null,
                    };
                }
            }
            return addParams;
        }
    }
}
