/*
 * Validates a wire view model and fails when its address devices repeat addresses; the message
 * names the wire's device.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Children;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.Utils;
// ReSharper disable SpecifyStringComparison

namespace ValreVia.UI.Models.Validators
{
    class WireValidator : AbstractValidator<WireVM>
    {
        public WireValidator()
        {
            RuleFor(w => w.AUDevices)
                .Must(au => !HasDublicates(au))
                .WithMessage(w => $"На адресном шлейфе {TreeHelper.GetPPKName(w.PPKId)} есть устройства с одинаковыми адресами");
        }
        private bool HasDublicates(IEnumerable<SNElement> elements)
        {
            // A null device list counts as having duplicates, so the rule fails.
            if (elements == null)
                return true;

            // The rule fails only when GetDublicates yields more than one element.
            return elements.GetDublicates().Count() > 1;
        }
    }
}
