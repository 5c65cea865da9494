/*
 * FluentValidation rules for a whole PPKVM configuration: RS485 child devices need unique serial
 * numbers, areas need unique IDs, both address wires must pass WireValidator and the RS485 branch
 * must pass RS485Validator. Validate raises OnCFGChecked with the result before returning it,
 * which is how listeners such as the toolbar learn the outcome.
 */
using FluentValidation;
using FluentValidation.Results;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models;
using ValreVia.UI.Models.Objects;
using ValreVia.UI.Models.Validators;
using System;
using System.Linq;

namespace ValreVia.UI.Validators
{
    internal class ConfigValidator : AbstractValidator<PPKVM>
    {
        internal event Action<ValidationResult> OnCFGChecked;

        public ConfigValidator()
        {
            var wireValidator = new WireValidator();
            var rs485Validator = new RS485Validator();

            // Grouping by value and looking for a group larger than one finds duplicates; for
            // example, serials 10, 12, 10 form a group of two and fail.
            RuleFor(p => p.RS485.Children.Select(su => su.CFG.SerialNumber))
                .Must(su => !su.GroupBy(s => s).Any(g => g.Count() > 1))
                .WithMessage("В сетевых устройствах есть приборы с одинаковыми серийными номерами");

            // No WithMessage is attached here, so a failure carries FluentValidation's default
            // message.
            RuleFor(p => p.Areas).Must(Uniquness);

            RuleFor(p => p.AddressWires.Wire1).SetValidator(wireValidator);
            RuleFor(p => p.AddressWires.Wire2).SetValidator(wireValidator);

            RuleFor(p => p.RS485).SetValidator(rs485Validator);
        }

        private bool Uniquness(AreasVM rvoAreas)
        {
            return !rvoAreas.Children.GroupBy(a => a.CFG.AreaID).Any(g => g.Count() > 1);
        }

        public override ValidationResult Validate(ValidationContext<PPKVM> context)
        {
            var result = base.Validate(context);
            OnCFGChecked?.Invoke(result);
            return result;
        }
    }

}
