/*
 * Wraps a script Instruction for binding, exposing its type text and its argument, object and
 * operator names as notifying properties whose setters write straight through to the wrapped
 * instruction.
 */
using Prism.Mvvm;
using RubiconServer.Configurations.Scripts;
using RubiconServer.Extensions;

namespace ValreVia.UI.Models
{
    internal class InstructionView : BindableBase
    {
        private Instruction _instruction;
        private string _typeName;

        public InstructionView(Instruction instruction)
        {
            Instruction = instruction;
        }

        public Instruction Instruction
        {
            get => _instruction;
            // Replacing the instruction raises change notifications for every derived name so
            // bound views refresh all of them.
            set
            {
                SetProperty(ref _instruction, value);
                RaisePropertyChanged(nameof(TypeName));
                RaisePropertyChanged(nameof(ArgumentName));
                RaisePropertyChanged(nameof(ObjectName));
                RaisePropertyChanged(nameof(OperatorName));
            }
        }

        public string TypeName
        {
            // Always derived from Instruction.Type through GetString; the value the setter stores
            // in the field is not read back here.
            get => Instruction.Type.GetString();
            set => SetProperty(ref _typeName, value);
        }

        public string ArgumentName
        {
            get => Instruction.ArgumentName;
            set
            {
                // Writes into the wrapped Instruction itself, so any other reference to the same
                // object sees the change.
                Instruction.ArgumentName = value;
                RaisePropertyChanged(nameof(ArgumentName));
            }
        }

        public string ObjectName
        {
            get => Instruction.ObjectName;
            set
            {
                Instruction.ObjectName = value;
                RaisePropertyChanged(nameof(ObjectName));
            }
        }

        public string OperatorName
        {
            get => Instruction.OperatorName;
            set
            {
                Instruction.OperatorName = value;
                RaisePropertyChanged(nameof(OperatorName));
            }
        }
    }
}
