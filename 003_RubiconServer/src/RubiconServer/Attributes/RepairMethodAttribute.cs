using System;
using RubiconServer.Enums;

namespace RubiconServer.Attributes
{
    /// <summary>
    /// Marks a setting the panel can change itself: the device event that reports the change and,
    /// optionally, the name of the method of the same class that applies it to the model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RepairMethodAttribute : Attribute
    {
        public DevicEventType EventType { get; }

        public string Method { get; }

        public RepairMethodAttribute(DevicEventType eventType, string method = null)
        {
            EventType = eventType;
            Method = method;
        }
    }
}
