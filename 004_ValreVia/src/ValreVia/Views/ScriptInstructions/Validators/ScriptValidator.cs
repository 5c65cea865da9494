using FluentValidation;
using RubiconServer.Data;
using RubiconServer.Enums.Script;

namespace ValreVia.Views.ScriptInstructions.Validators {
    class ScriptValidator : AbstractValidator<InstructionView> {
        public ScriptValidator() {
            // The digit pattern also matches an empty string, so NotEmpty is what rejects a blank
            // label. Because of the When placement, only the pattern check is limited to the GOTO
            // action.
            RuleFor(v => v.Label)
                .NotEmpty()
                .WithMessage(ValidateErrors.LabelError)
                .Matches(ValidateErrors.OnlyDigitRegExPattern)
                .When(v => v.Action == (ushort)CMDCODE.SCRIPTCODE_GOTO)
                .WithMessage(ValidateErrors.LabelError);

            // NotNull lets an empty string through, so a blank time passes this rule.
            RuleFor(v => v.Label)
                .NotNull()
                .WithMessage(ValidateErrors.TimeError)
                .Matches(ValidateErrors.OnlyDigitRegExPattern)
                .When(v => v.Action == (ushort)CMDCODE.SCRIPTCODE_PAUSE)
                .WithMessage(ValidateErrors.TimeError);
            
            RuleFor(v => v.ArgumentVarType)
                .NotEqual((ushort)0)
                .When(v => v.ArgType == ArgumentType.Varndid)
                .WithMessage(ValidateErrors.VarArgumentError);

            // This rule has no condition and applies to every action.
            RuleFor(v => v.Label)
                .NotNull()
                .WithMessage(ValidateErrors.AddressVarError)
                .Matches(ValidateErrors.OnlyDigitRegExPattern)
                .WithMessage(ValidateErrors.AddressVarError);
        }
    }
}
