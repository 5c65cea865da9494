using System;

namespace RubiconServer.Attributes
{
    /// <summary>
    /// Human-readable name of a config field.
    /// </summary>
    public sealed class NDescriptionAttribute : Attribute
    {
        public string Description { get; }

        public NDescriptionAttribute(string description)
        {
            Description = description;
        }
    }
}
