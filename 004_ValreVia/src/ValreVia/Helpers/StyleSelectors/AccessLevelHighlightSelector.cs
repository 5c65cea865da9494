/*
 * Chooses an item style for access levels: the deny style when IsDeny is set, otherwise the allow
 * style.
 */
using RubiconServer.Configurations;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.Helpers.StyleSelectors
{
    public class AccessLevelHighlightSelector : StyleSelector
    {
        public Style AccesAllowStyle { get; set; }
        public Style AccesDenyStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            var accessLevel = item as RubiconServer.Configurations.AccessLevels.AccessLevel;
            // Items that are not AccessLevel objects get null, so no style from this selector is
            // applied to them.
            if (accessLevel == null)
                return null;
            return accessLevel.IsDeny
                ? AccesDenyStyle
                : AccesAllowStyle;
        }
    }
}
