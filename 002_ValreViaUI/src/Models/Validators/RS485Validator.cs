/*
 * A FluentValidation validator for RS485VM that checks, for every KA2VM child, both address wires
 * against one shared WireValidator.
 */
using System.Linq;
using FluentValidation;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Objects.SU;

namespace ValreVia.UI.Models.Validators
{
    internal class RS485Validator : AbstractValidator<RS485VM>
    {
        private readonly WireValidator _wireValidator;

        public RS485Validator()
        {
            _wireValidator = new WireValidator();
            
            // OfType skips children that are not KA2VM, so only KA2 devices have their wires
            // validated.
            RuleForEach(rs485 => rs485.Children.OfType<KA2VM>()).ChildRules(ka2s =>
            {
                ka2s.RuleFor(ka2 => ka2.AddressWires.Wire1).SetValidator(_wireValidator);
                ka2s.RuleFor(ka2 => ka2.AddressWires.Wire2).SetValidator(_wireValidator);
            });
           
        }
    }

}
