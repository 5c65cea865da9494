/*
 * Builds the form for a new instruction: two combo boxes from the XAML, comboType and
 * comboObjectType, drive which of four instruction editors is visible. Each editor is created
 * lazily by its property, gets a style that hides it unless comboObjectType's SelectedIndex
 * matches a fixed index, and binds its InstructionType and ObjectType to the two combos'
 * SelectedValue. The constructor queues the editors into the instructionCtrls panel. Each
 * comboType change rebuilds the object-type list, and that list's order is what the style indexes
 * depend on.
 */
using System.Windows.Controls;
using System.Windows.Data;
using ValreVia.Views.ScriptInstructions;
using RubiconServer.Enums;
using System.Collections.Generic;
using System.Windows;
using RubiconServer.Extensions;

using ResourceLibrary.Utils;
using RubiconServer.Enums.Script;

namespace RubiconServerControls.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for CreateInstruction.xaml
    /// </summary>
    public partial class CreateInstruction : UserControl
    {
        /// <summary>
        /// Each editor property creates and caches its control on first read, so the panel and any
        /// other caller share one instance; the number passed to getStyle is the comboObjectType
        /// index that shows it.
        /// </summary>
        public VARInstructionCtrl VarInstCtrl
        {
            get
            {
                if (_varInstructionCtrl != null) return _varInstructionCtrl;
                _varInstructionCtrl = new VARInstructionCtrl { Style = getStyle(3) };
                _varInstructionCtrl.SetBinding(VARInstructionCtrl.InstructionTypeProperty, instrTypeBinding);
                _varInstructionCtrl.SetBinding(VARInstructionCtrl.ObjectTypeProperty, objTypeBinding);
                return _varInstructionCtrl;
            }
        }

        public ScriptInstructionCtrl ScriptInstrCtrl
        {
            get
            {
                if (_scriptInstructionCtrl != null)
                    return _scriptInstructionCtrl;
                // The script editor gets an extra trigger for index 0, the None entry, so it is
                // visible both when nothing specific is chosen and at index 4, the SCRIPT entry
                // that exists only for commands.
                var scriptInstructionStyle = getStyle(4);
                scriptInstructionStyle.Triggers.Add(
                    new DataTrigger
                    {
                        Binding = new Binding("SelectedIndex") { ElementName = nameof(comboObjectType) },
                        Value = 0,
                        Setters = { new Setter(VisibilityProperty, _scriptInstructionCtrl) { Value = Visibility.Visible } }
                    });
                _scriptInstructionCtrl = new ScriptInstructionCtrl { Style = scriptInstructionStyle };
                _scriptInstructionCtrl.SetBinding(ScriptInstructionCtrl.InstructionTypeProperty, instrTypeBinding);
                _scriptInstructionCtrl.SetBinding(ScriptInstructionCtrl.ObjectTypeProperty, objTypeBinding);
                return _scriptInstructionCtrl;
            }
        }

        public AreaInstructionCtrl AreaInstrCtrl
        {
            get
            {
                if (_areaInstructionCtrl != null) return _areaInstructionCtrl;
                _areaInstructionCtrl = new AreaInstructionCtrl { Style = getStyle(1) };
                _areaInstructionCtrl.SetBinding(AreaInstructionCtrl.InstructionTypeProperty, instrTypeBinding);
                _areaInstructionCtrl.SetBinding(AreaInstructionCtrl.ObjectTypeProperty, objTypeBinding);
                return _areaInstructionCtrl;
            }
        }

        public TCOInstruction TcoInstructionCtrl
        {
            get
            {
                if (_tcoInstruction != null) return _tcoInstruction;
                _tcoInstruction = new TCOInstruction
                {
                    Style = getStyle(2)
                };
                _tcoInstruction.SetBinding(TCOInstruction.InstructionTypeProperty, instrTypeBinding);
                _tcoInstruction.SetBinding(TCOInstruction.ObjectTypeProperty, objTypeBinding);
                return _tcoInstruction;
            }
        }

        private TCOInstruction _tcoInstruction;
        private ScriptInstructionCtrl _scriptInstructionCtrl;
        private AreaInstructionCtrl _areaInstructionCtrl;
        private VARInstructionCtrl _varInstructionCtrl;
        /// <summary>
        /// Both bindings find their source by element name, so they resolve only once the editors
        /// sit in the same XAML name scope as the two combo boxes.
        /// </summary>
        private readonly Binding instrTypeBinding = new Binding("SelectedValue") { ElementName = "comboType" };
        private readonly Binding objTypeBinding = new Binding("SelectedValue") { ElementName = "comboObjectType" };

        /// <summary>
        /// Item order fixes the indexes the styles test: None 0, ZONE 1, TCO 2, VAR 3;
        /// comboType_SelectionChanged may append SCRIPT as index 4.
        /// </summary>
        private readonly IEnumerable<ComboBoxItem<ConfigType>> _instructionObjects =
               
            new ComboBoxItem<ConfigType>[]
                {
                    new ComboBoxItem<ConfigType>(ConfigType.None, "Нет"),
                    new ComboBoxItem<ConfigType>(ConfigType.ZONE, ConfigType.ZONE.GetString()),
                    new ComboBoxItem<ConfigType>(ConfigType.TCO, ConfigType.TCO.GetString()),
                    new ComboBoxItem<ConfigType>(ConfigType.VAR, ConfigType.VAR.GetString())
                };

        public CreateInstruction()
        {
            InitializeComponent();
            initControls();
        }

        /// <summary>
        /// Dispatcher.InvokeAsync queues the additions instead of running them inline in the
        /// constructor; children are added in the order script, area, TCO, VAR.
        /// </summary>
        private async void initControls()
        {
            await Dispatcher.InvokeAsync(() =>
            {
                instructionCtrls.Children.Add(ScriptInstrCtrl);
                instructionCtrls.Children.Add(AreaInstrCtrl);
                instructionCtrls.Children.Add(TcoInstructionCtrl);
                instructionCtrls.Children.Add(VarInstCtrl);
            });
        }

        /// <summary>
        /// The base setter keeps the control Hidden, which still reserves its layout space, and the
        /// DataTrigger makes it Visible only while comboObjectType.SelectedIndex equals value; for
        /// example, getStyle(2) shows the TCO editor when the TCO item is selected.
        /// </summary>
        private Style getStyle(int value)
        {
            var sty = new Style(typeof(UserControl));
            sty.Setters.Add(new Setter(VisibilityProperty, _scriptInstructionCtrl) { Value = Visibility.Hidden });
            sty.Triggers.Add(new DataTrigger
            {
                Binding = new Binding("SelectedIndex") { ElementName = nameof(comboObjectType) },
                Value = value,
                Setters = { new Setter(VisibilityProperty, _scriptInstructionCtrl) { Value = Visibility.Visible } }
            });
            return sty; 
        }

        private void comboType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the items resets comboObjectType.SelectedIndex to -1, which matches no
            // trigger, so every editor is hidden until an object type is picked again.
            comboObjectType.Items.Clear();
            foreach (var x in _instructionObjects)
                comboObjectType.Items.Add(x);
            // For a Command, the list becomes None, ZONE, TCO, VAR, SCRIPT, and picking SCRIPT at
            // index 4 shows the script editor.
            if (e.AddedItems[0] is ComboBoxItem<InstructionType> x1 && x1.Value == InstructionType.Command)
                comboObjectType.Items.Add(new ComboBoxItem<ConfigType>(ConfigType.SCRIPT, ConfigType.SCRIPT.GetString()));
        }
    }
}
