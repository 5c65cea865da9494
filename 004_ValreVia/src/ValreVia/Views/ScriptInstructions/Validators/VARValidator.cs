/*
 * Validates an InstructionView for variable instructions, requiring the Label text to be non-null
 * and made only of digits.
 */
using FluentValidation;
using FluentValidation.Results;
using RubiconServer.Enums;
using RubiconServer.Enums.Script;
using ValidationResult = FluentValidation.Results.ValidationResult;

namespace ValreVia.Views.ScriptInstructions.Validators {
    internal partial class VARValidator : AbstractValidator<InstructionView> {
        public VARValidator() {
            // An empty Label is not null and matches the digit pattern, so it passes both of these
            // checks.
            RuleFor(v => v.Label)
                .Matches(ValidateErrors.OnlyDigitRegExPattern)
                .NotNull()
                .WithMessage(ValidateErrors.AddressVarError);
            // The variable-instruction rules of VARValidator.VarInstructionRules.cs belong to the same validator.
            addVarInstructionRules();
        }
    }
}
