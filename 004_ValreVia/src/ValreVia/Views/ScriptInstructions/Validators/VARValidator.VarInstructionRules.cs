/*
 * Registers FluentValidation rules for a VAR instruction: a nonzero VarID, a VAR1 address that is
 * present, digit-only and fits in a byte, and an ArgumentValue that is always checked plus extra
 * ArgumentVarType checks for the Varndid argument type.
 */
using FluentValidation;
using RubiconServer.Enums.Script;

namespace ValreVia.Views.ScriptInstructions.Validators
{
    partial class VARValidator : AbstractValidator<InstructionView>
    {
        private void addVarInstructionRules()
        {
           // A VarID of 0 is rejected as an invalid argument.
           RuleFor(v => v.VarID).NotEqual((ushort)0).WithMessage(ValidateErrors.VarArgumentError);
            byte num = 0;
            RuleFor(v => v.VAR1).NotEmpty().WithMessage(ValidateErrors.AddressVarError)
                                .Matches(ValidateErrors.OnlyDigitRegExPattern).WithMessage(ValidateErrors.AddressVarError);
            // This is a separate rule from the pattern check above. For example, "300" can pass
            // the digit pattern but fails here because byte.TryParse only accepts 0 to 255.
            RuleFor(v => v.VAR1).Must(s => byte.TryParse(s, out num)).WithMessage(ValidateErrors.ArgumentByteValueError);
           

            // CurrentValidator ties the Varndid condition to this NotEqual validator alone.
            RuleFor(v => v.ArgumentVarType).NotEqual((ushort)0)
                                .When(v => v.ArgType == ArgumentType.Varndid, ApplyConditionTo.CurrentValidator)
                                .WithMessage(ValidateErrors.VarArgumentError);

            RuleFor(v => v.ArgumentValue).NotEmpty()
                                .When(v => v.ArgType == ArgumentType.Varndid, ApplyConditionTo.CurrentValidator)
                                .WithMessage(ValidateErrors.AddressVarError);
            RuleFor(v => v.ArgumentValue).Matches(ValidateErrors.OnlyDigitRegExPattern)
                                .When(v => v.ArgType == ArgumentType.Varndid, ApplyConditionTo.CurrentValidator)
                                .WithMessage(ValidateErrors.ArgumentValueError);

            
            // This rule applies for every ArgType, so Varndid values are checked both here and by
            // the conditional rules above.
            RuleFor(v => v.ArgumentValue).NotEmpty().WithMessage(ValidateErrors.ArgumentValueError)
                                .Matches(ValidateErrors.OnlyDigitRegExPattern).WithMessage(ValidateErrors.ArgumentValueError);
        }
    }
}
