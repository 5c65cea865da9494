/*
 * Exposes an ObjectState value with WPF display data for it (icon URI, font weight, icon
 * visibility) and two boolean flags; only IconVisibility is settable.
 */
using System;
using System.Windows;

namespace ValreVia.UI.Models.State
{
    internal interface IObjectState
    {

        ObjectState StateValue { get; }
        Uri IconUri { get; }
        Visibility IconVisibility { get; set; }
        bool Dirty { get; }
        bool Writed { get; }
        System.Windows.FontWeight FontWeight { get; }
    }
}
