/*
 * Presents one area of a device configuration as a tree node whose children are TCOVM wrappers
 * around the entries in the area's CFG.TCOs. OnInit and OnUpdate rebuild those children from the
 * config, refreshing area links, script links and addressable analog devices from TreeHelper
 * lookups. Children added or removed afterwards are mirrored into the config through the
 * OnAddChild and OnRemoveChild overrides. UI commands open the dialogs for adding areas, scripts
 * or TCOs, send control commands for the area, and select a linked area on double-click. Status
 * updates and resets are applied to the area and then passed down to every child.
 */
using Prism.Services.Dialogs;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Statuses;
using ValreVia.UI.Statuses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.UI.Models.Children
{
    using Prism.Commands;

    using RubiconServer;
    using RubiconServer.Configurations;
    using RubiconServer.Configurations.Areas;
    using RubiconServer.Configurations.Scripts;
    using RubiconServer.ConfigFiles;
    using RubiconServer.Data;
    using RubiconServer.Enums;
    using RubiconServer.Extensions;
    using RubiconServer.Structs;

    internal sealed class AreaVM : RubiconObject<Area, TCO, TCOVM>, Interfaces.IMultiSelect, Interfaces.IStatus
    {
        #region Const

        /// <summary>
        /// Added to an area number to form the AreaID. AreaNumber reverses it by keeping the low 12
        /// bits, so area 5 becomes 0x4005, and 0x4005 &amp; 0xFFF gives 5 again.
        /// </summary>
        private const ushort AREA_FILEID = 0x4000;

        private const string DEFAULTURI = "AreaDefault.png";

        #endregion

        private AreasVisualGraph.Vertex _vertex;
        private readonly StatusTrackerBase<AreaVM> _statusTracker;

        /// <summary>
        /// Other areas of the same PPK, excluding this one, for which Exist(CFG.AreaID) is true.
        /// Used to give the graph vertex its parents.
        /// </summary>
        private IEnumerable<Area> ParentsLinkAreas =>
           TreeHelper.GetAreasConfigs(PPKId).Except(new Area[] { CFG }).Where(a => a.Exist(CFG.AreaID));

        #region Properties

        public override FileID FileID => (FileID)CFG.AreaID;

        public IEnumerable<Area> ChildAreaLinks
        {
            get
            {
                // The Intersect keeps only linked areas that are still in the PPK's current area
                // list, matched by Area equality.
                var ch = CFG.TCOs.OfType<AreaLink>().Select(al => al.Area).ToList();
                return TreeHelper.GetAreasConfigs(PPKId).Intersect(ch);
            }

        }

        private int? _areaNumber;

        public int AreaNumber
        {
            get
            {
                // Taken lazily from the low 12 bits of AreaID unless the setter has already stored
                // a value.
                if(!_areaNumber.HasValue)
                {
                    _areaNumber = CFG.AreaID & 0xFFF;
                }

                return _areaNumber.Value;
            }
            set
            {
                SetProperty(ref _areaNumber, value);
            }
        }

        public bool AllowMultiSelect => true;

        private DelegateCommand<Area> _areaLinkDoubleClickCommand;

        public DelegateCommand<Area> AreaLinkDoubleClickCommand => _areaLinkDoubleClickCommand ??= new DelegateCommand<Area>(childLinkDoubleClick);

        public int TCOCount => CFG.TcoCount;

        public int ScriptsCount => CFG.TCOs.Count(t => t is ScriptLink);

        public string Description
        {
            // Stored per AreaID in AdditionalParamsManager rather than on CFG.
            get => (string)AdditionalParamsManager.GetParam(CFG.AreaID, "Description");
            set => AdditionalParamsManager.SaveParam(CFG.AreaID, value, "Description");
        }

        private DelegateCommand<string> _executeAreaCommand;

        public DelegateCommand<string> SendCommand => _executeAreaCommand ??= new DelegateCommand<string>(sendCommand);

        private DelegateCommand _showAddTCODialog;

        public DelegateCommand ShowAddTCODialog => _showAddTCODialog ??= new DelegateCommand(showAddTCODialog);

        private DelegateCommand<string> _addTCO;

        public DelegateCommand<string> AddTCOCommand => _addTCO ??= new DelegateCommand<string>(addTCO);

        private bool _assignIDAuto;

        public bool AssignIDAuto
        {
            get
            {
                var s = AdditionalParamsManager.GetParam(CFG.AreaID, "AssignIDAuto");
                // An area with no stored value reads as false. The backing field only supports
                // change notification, and the getter always reads the store.
                if (s == null)
                    return false;

                return (bool)s;
            }

            set
            {
                AdditionalParamsManager.SaveParam(CFG.AreaID, value, "AssignIDAuto");
                SetProperty(ref _assignIDAuto, value);
            }
        }

        public override string Name
        {
            get => CFG?.Name;

            set
            {
                // The global names dictionary is refreshed before listeners are notified, so they
                // see the new name there too.
                CFG.Name = value;
                UpdateNameInDictionary();
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// The number is offset by AREA_FILEID and cast to ushort to build the Area. AreaNumber is
        /// then set to the plain number.
        /// </summary>
        public AreaVM(int areaId, Guid ppkid) : this(new Area((ushort)(areaId + AREA_FILEID)), ppkid)
            => AreaNumber = areaId;

        public AreaVM(Area cfg, Guid ppkid) : base(new RubiconObject<Area>(cfg, ppkid), ppkid)
        {
            _statusTracker = new AreaStatusTrackerBase(this);
            Img = DEFAULTURI;

            // Requires a running WPF Application with an "AreaMenu" resource, or the cast or
            // lookup fails.
            ContextMenu = (ContextMenu)Application.Current.Resources["AreaMenu"];

            UpdateNameInDictionary();
        }

        #endregion

        /// <summary>
        /// Returns the first child whose CFG.ID equals id, or null when there is none.
        /// </summary>
        public TCOVM this[ushort id]
            => Children.Select(t => t.CFG.ID).Contains(id) ? Children.First(c => c.CFG.ID == id) : null;

        protected override void OnUpdate() => initTcos(false);

        protected override void OnInit() => initTcos();

        private void initTcos(bool isInit = true)
        {
            // Stamps the PPK's complex ID into the area's serial number before the children are
            // built.
            CFG.ObjSNID.SerialNumber = TreeHelper.GetPPKComplexID(PPKId);

            if (!isInit)
                ClearChildren();

            foreach (var tco in CFG.TCOs)
            {
                if (tco is AreaLink AL)
                {
                    // A link is pointed at the live Area config from the tree when one exists.
                    // Otherwise it keeps its stored Area.
                    var area = TreeHelper.GetArea(PPKId, AL.Area.AreaID);
                    if (area != null)
                        AL.Area = area.CFG;

                    InternalChildren.Add(new TCOVM(AL, ID, PPKId, isInit));
                }
                else if (tco is ScriptLink SL)
                {
                    var script = TreeHelper.GetScript(PPKId, SL.ID);
                    if (script != null)
                        SL.Name = script.Name;

                    InternalChildren.Add(new TCOVM(SL, ID, PPKId, isInit));
                }
                else
                {
                    // For addressable analog TCOs, the line and address are decoded from the ID to
                    // find the device, whose type is copied into AUType.
                    if (tco.ID.IsAddrAnalogTCO())
                    {
                        var line = tco.ID.AddrGetLineNumber();
                        var address = tco.ID.GetAddressFromSNID();
                        var fau = TreeHelper.GetAU(PPKId, tco.DeviceID, line, address);
                        if (fau != null)
                            tco.AUType = fau.Type;
                    }

                    InternalChildren.Add(new TCOVM(tco, ID, PPKId, isInit));
                }
            }

            RaisePropertyChanged(nameof(TCOCount));
            RaisePropertyChanged(nameof(ScriptsCount));
        }

        #region Methods

        public void ShowStatuses(IEnumerable<RequestedStatus> statusesCollection)
        {
            var collection = statusesCollection.ToList();
            // Entries whose AreaSNID.ID is 0 and whose ObjSNID.ID matches AreaID address the area
            // itself. If several match, the last one wins.
            foreach (var status in collection.Where(s => s.AreaSNID.ID == 0 && s.ObjSNID.ID == CFG.AreaID))
            {
                _statusTracker.Status = status.Status;
            }

            // The list is materialised once above, so each child gets the same snapshot without
            // re-enumerating the caller's sequence.
            foreach (var child in Children)
            {
                child.ShowStatuses(collection);
            }
        }

        public void ResetStatuses()
        {
            // Clears the hint and status text, restores the default image, then does the same
            // recursively for every child.
            StatusInfo = Hint = String.Empty;
            Img = DEFAULTURI;

            foreach (var child in Children)
            {
                child.ResetStatuses();
            }
        }

        public override void ApplyChanges()
        {
            foreach (var t in this.Children)
                t.ApplyChanges();
        }

        public void AddTCO(TCOVM tco)
        {
            AddChild(tco);

            RaisePropertyChanged(nameof(TCOCount));
            RaisePropertyChanged(nameof(ScriptsCount));

            RaiseChanges();
        }

        public override ICongigFile GetFile()
        {
            // The file is built from the children's configs in their current order, paired with
            // the area config.
            var tco = Children.Select(t => t.CFG).ToList();
            return new AreaFile(CFG, tco);
        }

        public override void UpdateNameInDictionary()
            => RubiconVisualObjectBase.AllDevicesNames[(ulong)CFG.AreaID << 48 | TreeHelper.GetPPKComplexID(PPKId)] = Name;

        /// <summary>
        /// Looks up a CFG property by name through reflection. Returns null when no such property
        /// exists.
        /// </summary>
        protected override object GetValueFromCFG(string propName)
            => CFG.GetType().GetProperty(propName)?.GetValue(CFG);

        #region Vertex
        public AreasVisualGraph.Vertex Vertex
        {
			get
			{
                // Built once and cached. onAddTCODialogClosed adds new child links to the cache,
                // but parents are read only on this first build or replaced through the setter.
                if (_vertex != null)
                    return _vertex;

                _vertex = new AreasVisualGraph.Vertex(CFG.AreaID, Name);

                var link = CFG.TCOs.OfType<AreaLink>().Select(a => a.Area);
                _vertex.AddChildren(link.Select(a => new AreasVisualGraph.Vertex(a.AreaID, a.Name)));

                var parentLink = ParentsLinkAreas.ToList();
                _vertex.AddParents(parentLink.Select(p => new AreasVisualGraph.Vertex(p.AreaID, p.Name)));

                return _vertex;

			}
            set => SetProperty(ref _vertex, value);
        }
        #endregion

        public void UpdateLinks(Area link)
        {
            // Finds the child whose config is an AreaLink to the given area and refreshes its
            // view. Change notification for CFG is raised even when no child matches.
            var a = Children.FirstOrDefault(t => t.CFG is AreaLink L ? L.Area.AreaID.Equals(link.AreaID) : false);
            if (a != null)
                a.RefreshView();

            RaisePropertyChanged(nameof(CFG));
        }

        /// <summary>
        /// True when a TCO of the given AU type has an ID whose decoded address equals address.
        /// </summary>
        public bool ContainsAU(AUType auType, byte address) => CFG.TCOs.Where(t=> t.AUType == auType).Any(tco => tco.ID.GetAddressFromSNID() == address);

        #endregion

        #region Overrides

        protected override void OnAddChild(TCOVM child)
        {
            base.OnAddChild(child);
            // The base handling runs first, then the TCO is appended to CFG so the config matches
            // the children.
            CFG.AddTCO(child.CFG);
        }

        protected override void OnRemoveChild(TCOVM child)
        {
            // Removes the TCO from CFG and flags unsaved changes. No base handling is invoked
            // here.
            CFG.RemoveTCO(child.CFG);
            RaiseChanges();
        }

        /// <summary>
        /// Children are marked saved only after the base write has finished, and only when it
        /// marked the area written.
        /// </summary>
        public override async Task WriteConfiguration()
        {
            await base.WriteConfiguration();
            if (StateContext.NotWrited)
                return;
            foreach(var tco in Children)
                tco.StateContext.ChangeState(ObjectState.SAVED_WRITED);
        }
        #endregion

        #region PrivateMethods

        /// <summary>
        /// Opens the TCO picker limited to this area. Its result goes to onTCOWindowClosed.
        /// </summary>
        private void showAddTCODialog() => TreeHelper.AddTCO(PPKId, onTCOWindowClosed, TCOSelectMode.OneArea, ID);
        private IEnumerable<Area> getParents(Area area) => TreeHelper.GetAreasConfigs(PPKId).Except(new Area[] { CFG }).Where(a => a.Exist(area.AreaID));
        private void onAddTCODialogClosed(IDialogResult res)
        {
            // Only OK results are handled, and an "Areas" result takes precedence over "Scripts".
            // Each new area link is also added to the cached Vertex so the graph stays in step.
            if (res.Result != ButtonResult.OK) return;

            if (res.Parameters.ContainsKey("Areas"))
            {
                foreach (var link in res.Parameters.GetValue<IEnumerable<ushort>>("Areas"))
                {
                    var area = TreeHelper.GetArea(PPKId, link);
                    var AL = new AreaLink(area.CFG);
                    AddChild(new TCOVM(AL, ID, PPKId, false));
                    Vertex.AddChild(new AreasVisualGraph.Vertex(area.CFG.AreaID, area.Name));
                }

                RaisePropertyChanged(nameof(TCOCount));
            }
            else if (res.Parameters.ContainsKey("Scripts"))
            {
                foreach (var link in res.Parameters.GetValue<IEnumerable<ushort>>("Scripts"))
                {
                    var script = TreeHelper.GetScript(PPKId, link);
                    if (script != null)
                    {
                        // A script link is built from the script's FileID and the PPK complex ID.
                        // Script IDs with no matching script are skipped.
                        var sl = new ScriptLink(script.FileID, TreeHelper.GetPPK(PPKId).ComplexID, "") { Name = script.Name };
                        AddChild(new TCOVM(sl, ID, PPKId, false));
                    }
                }

                RaisePropertyChanged(nameof(ScriptsCount));
            }

            RaiseChanges();
        }

        private void onTCOWindowClosed(IDialogResult res)
        {
            if (res.Result != ButtonResult.OK) return;

            // TCOs already among the children are skipped. AddTCO raises the counts and the change
            // flag once per added item.
            foreach (var tco in res.Parameters.GetValue<IEnumerable<TCOVM>>("TCO").Where(t => !Children.Contains(t)))
                AddTCO(tco);
        }


        private void addTCO(string prm)
        {
            if (prm == null) return;

            switch (prm)
            {
                case "area":
                    {
                        // Offers every area except this one, its direct child links and all of its
                        // ancestors. Excluding ancestors keeps a new link from pointing back up
                        // the chain.
                        var areas = TreeHelper.GetAreasConfigs(PPKId).ToList();
                        var parentAreas = new List<Area>();

                        var childAreas = CFG.TCOs.OfType<AreaLink>().Select(a => a.Area);

                        getParentsRecursive(parentAreas, CFG);

                        DialogWindowService.ShowAddAreaDialog(areas.Except(new Area[] { CFG })
                                                                 .Except(childAreas)
                                                                 .Except(parentAreas), onAddTCODialogClosed);
                        break;
                    }

                default:
                    {
                        // Any other non-null parameter offers the scripts whose FileID is not
                        // already a child ID.
                        var existScripts = Children.Select(t => t.CFG.ID);
                        DialogWindowService.ShowAddAreaDialog(TreeHelper.GetScriptsConfigs(PPKId).Where(s => !existScripts.Contains(s.FileID)), onAddTCODialogClosed);
                        break;
                    }
            }
        }

        private void childLinkDoubleClick(Area area)
        {
            // Selects the tree node of the linked area when it is found.
            if (area == null) return;
            var foundArea = TreeHelper.GetArea(PPKId, area.AreaID);
            if (foundArea != null)
                foundArea.IsSelected = true;
        }

        private void sendCommand(string cmd)
        {
            // Unrecognised names leave the code at 0, and no command is sent.
            var c = (CMDCODE)0;
            switch (cmd)
            {
                case "Reset":
                    c = CMDCODE.CMDCODE_RESET;
                    break;
                case "Arm":
                    c = CMDCODE.CMDCODE_ARM;
                    break;
                case "Disarm":
                    c = CMDCODE.CMDCODE_DISARM;
                    break;
                case "Bypass":
                    c = CMDCODE.CMDCODE_DISABLE;
                    break;
                case "Onduty":
                    c = CMDCODE.CMDCODE_ENABLE;
                    break;
            }

            if (c != (CMDCODE)0)
            {
                // The serial number is refreshed so the command carries the current PPK complex
                // ID.
                CFG.ObjSNID.SerialNumber = TreeHelper.GetPPKComplexID(PPKId);
                RubiconConnection.SendCommand(CFG, (ushort)0, c);
            }
        }

        private void getParentsRecursive(List<Area> result, Area area)
        {
            // Collects parents depth-first, adding the parents of each parent. An area reachable
            // by several paths is added more than once, which is harmless because the result is
            // only passed to Except.
            var links = getParents(area).ToList();

            result.AddRange(links);
            foreach (var link in links)
                getParentsRecursive(result, link);
        }

        #endregion

        /// <summary>
        /// Reads this area's configuration from the connection, addressed by its AreaID.
        /// </summary>
        protected override Task<ICmdResponce<Area>> readConfiguration()
            => RubiconConnection.Read.OneArea((FileID)CFG.AreaID);
    }
}
