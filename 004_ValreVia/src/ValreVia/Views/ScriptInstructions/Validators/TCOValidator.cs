/*
 * Reports a failure for a TCO instruction when the Ndid ID of the edited instruction is 0.
 */
using FluentValidation;
using RubiconServer.SNIDs;

namespace ValreVia.Views.ScriptInstructions.Validators {
    class TCOValidator : AbstractValidator<InstructionView> {
        public TCOValidator() {
            RuleFor(t => t.InstructionInstance.Ndid)
                .Must((r => r.ID != 0))
                .WithMessage("Не выбрано техническое средство");
        }
    }
}
