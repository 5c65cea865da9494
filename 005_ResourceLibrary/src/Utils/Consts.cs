/*
 * Holds shared string constants in one static class, so callers refer to the same text instead of
 * repeating literals. In the first group, from PPKGuid to SerialNumbers, each value equals its
 * constant's own name. The NODE_ group maps upper-case names to mixed-case text. No two constants
 * in the class share the same value.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ResourceLibrary.Utils
{
    /// <summary>
    /// Because these are const fields, their values are copied into each assembly that uses them at
    /// build time, so changing a value here takes effect elsewhere only after those assemblies are
    /// rebuilt.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// In this group each value is exactly the constant's name, as nameof would give it.
        /// Renaming a constant leaves its value unchanged, so the two can drift apart.
        /// </summary>
        public const string PPKGuid = "PPKGuid";
        public const string PPKTypeDialog = "PPKTypeDialog";
        public const string AreaIdSelectDialog = "AreaIdSelectDialog";
        public const string SMSCommandPropsDialog = "SMSCommandPropsDialog";
        public const string AddTCOToAreaDialog = "AddTCOToAreaDialog";
        public const string AUSettingsDialog = "AUSettingsDialog";
        public const string ScriptInstructionCreationDialog = "ScriptInstructionCreationDialog";
        public const string FindAUSerialsDialog = "FindAUSerialsDialog";
        public const string SaveUnsavedObjectsDialog = "SaveUnsavedObjectsDialog";
        public const string AddTCODialog = "AddTCODialog";
        public const string ChangeVersionDialog = "ChangeVersionDialog";
        public const string SearchAUsParams = "SearchAUsParams";
        public const string AUSettings = "AUSettings";
        public const string AUWireSettingsDialog = "AUWireSettingsDialog";
        public const string CopySettingsDialog = "CopySettingsDialog";
        public const string AUType = "AUType";
        public const string Devices = "Devices";
        public const string Areas = "Areas";
        public const string Scripts = "Scripts";
        public const string DialogService = "DialogService";
        public const string TcoSelectMode = "TcoSelectMode";
        public const string AreaID = "AreaID";
        public const string TCO = "TCO";
        public const string Instruction = "Instruction";
        public const string PPKs = "PPKs";
        public const string SelectedPPK = "SelectedPPK";
        public const string SourceObjSettings = "SourceObjSettings";
        public const string NewAUDevices = "NewAUDevices";
        public const string SMSCommand = "SMSCommand";
        public const string Readers = "Readers";
        public const string ReaderDialog = "ReaderDialog";
        public const string ReaderInterface = "ReaderInterface";
        public const string DefaultReader = "DefaultReader";
        public const string ReaderElement = "ReaderElement";
        public const string Users = "Users";
        public const string RkBindingDialog = "RkBindingDialog";
        public const string BindingProgressAction = "BindingProgressAction";
        public const string RkDevice = "RkDevice";
        public const string RkLadoga = "RkLadoga";
        public const string Connection = "Connection";
        public const string BindingState = "BindingState";
        public const string BindingCmd = "BindingCmd";
        public const string ConfirmDialog = "ConfirmDialog";
        public const string DialogTitle = "DialogTitle";
        public const string DialogButtons = "DialogButtons";
        public const string DialogContent = "DialogContent";
        public const string DialogIcon = "DialogIcon";
        public const string PPKVersion = "PPKVersion";
        public const string Counter = "Counter";
        public const string SUVersion = "SUVersion";
        public const string AboutBox = "AboutBox";
        public const string ObjectType = "ObjectType";
        /// <summary>
        /// SerialNumber and SerialNumbers differ only by the trailing s, so exact string comparison
        /// keeps them apart.
        /// </summary>
        public const string SerialNumber = "SerialNumber";
        public const string SerialNumbers = "SerialNumbers";

        /// <summary>
        /// From here on, the value is not the constant's name: for example, NODE_COM holds "COM"
        /// and NODE_CONTYPE holds "ConType".
        /// </summary>
        public const string NODE_NAME = "Name";
        public const string NODE_COM = "COM";
        public const string NODE_SPEED = "Speed";
        public const string NODE_VERSION = "Version";
        public const string NODE_CONTYPE = "ConType";
        public const string NODE_HOSTNAME = "HostName";
        public const string NODE_HOSTPORT = "HostPort";
        public const string NODE_PROJECTAREAENABLENUMBERS = "ProjectAreaEnableNumbers";
        public const string NODE_PROJECTCOMPARECONFIG = "ProjectCompareConfig";
        /// <summary>
        /// Holds "PacketWriteConfig", not text based on its own name, so any lookup by this
        /// constant uses PacketWriteConfig.
        /// </summary>
        public const string NODE_PACKETLOADINGCONFIG = "PacketWriteConfig";
        public const string NODE_PROJECTVIEWSTATISTIC = "ProjectViewStatistic";
        public const string NODE_PROJECTVIEWAREASTATUS = "ProjectViewAreaStatus";
    }
}
