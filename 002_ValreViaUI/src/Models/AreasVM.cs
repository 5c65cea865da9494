/*
 * Holds a device's areas as a tree node, giving each Area config in Configs an AreaVM child and
 * keeping Configs and the children in step when areas are added or removed. A new area takes
 * either the first free ID or one picked in a dialog, and is saved at once. A shared select-TCO
 * command opens a picker, and the chosen TCOs are added to their parent areas. Clone returns
 * copies of all area configs.
 */
using Prism.Commands;
using Prism.Services.Dialogs;
using ResourceLibrary.Properties;
using ResourceLibrary.Utils;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Interfaces;
using RubiconServer;
using RubiconServer.Configurations;
using RubiconServer.Configurations.Areas;
using RubiconServer.ConfigFiles;
using RubiconServer.Enums;
using RubiconServer.SNIDs;
using RubiconServer.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ValreVia.UI.Models
{
	internal sealed class AreasVM : RubiconVirtualObject<Area, AreaVM>, IStatus
	{
		private DelegateCommand _addTCO;
		private bool _assignIDAuto;

		public AreasVM(Guid ppkid) : base(ppkid)
		{
			init();

			// Registering with the composite command lets the app-wide TCO selection call this
			// node's addTCO.
			ApplicationCommands.SelectTCO.RegisterCommand(AddTCOCommand);
		}

		public override FileID FileID => FileID.AREAS;
		public override bool CanDelete => false;
		public DelegateCommand AddTCOCommand => _addTCO ?? (_addTCO = new DelegateCommand(addTCO));
		public bool AssignIDAuto { get => _assignIDAuto; set => SetProperty(ref _assignIDAuto, value); }
		/// <summary>
		/// Returns null when no child has that AreaID.
		/// </summary>
		public AreaVM this[ushort id] => InternalChildren.FirstOrDefault(a => a.CFG.AreaID == id);
		public override string Name { get; set; }

		protected override void OnUpdate()
		{
			Configs.ForEach(c => AddChild(new AreaVM(c, PPKId)));
			foreach (var child in InternalChildren)
			{
				child.Update(child.CFG);
			}
		}
		protected override void OnInit()
		{
			Configs.ForEach(c => AddChild(new AreaVM(c, PPKId)));
			foreach (var child in InternalChildren)
			{
				child.Init(child.CFG);
			}
		}

		/// <summary>
		/// Copies each area and each of its TCOs, rebuilding every TCO as its own subtype so the
		/// link kind is kept; the ScriptLink copy gets an empty second argument, and the list goes
		/// out as IEnumerable&lt;Area&gt;.
		/// </summary>
		public object Clone()
		{
			var list = new List<Area>();
			foreach (var c in Configs)
			{
				var a = new Area(Helpers.Utils.CloneData(c));
				((ConfigObjectBase)a).ObjSNID = new SNID(0, c.AreaID);
				a.Name = c.Name;
				foreach (var t in c.TCOs)
				{
					var data = Helpers.Utils.CloneData(t);
					TCO tco = t switch
					{
						AreaLink al => new AreaLink(al.Area, data),
						ScriptLink _ => new ScriptLink(data, ""),
						_ => new TCO(data)
					};
					a.AddTCO(tco);
				}
				list.Add(a);
			}
			return list.AsEnumerable();
		}
		public void ShowStatuses(IEnumerable<RequestedStatus> statusesCollection)
		{
			var requests = statusesCollection.ToList();

			foreach (var child in InternalChildren)
			{
				child.ShowStatuses(requests);
			}
		}

		public void ResetStatuses()
		{
			foreach (AreaVM child in InternalChildren)
			{
				child.ResetStatuses();
			}
		}

		public override void CreateChild()
		{
			// Only the low 12 bits of each AreaID are compared, so 0x1005 and 0x0005 both count as
			// ID 5; a null result aborts without changes.
			var res = AssignIDAuto ? Helper.FindEmptyId(Configs.Select(a => a.AreaID & 0xFFF)) : DialogWindowService.ShowAreaIdDialog(Configs.Select(a => a.AreaID & 0xFFF));
			if (!res.HasValue) return;
			var area = new AreaVM(res.Value, PPKId);
			// The config is added to Configs before the child is added, which keeps both in step;
			// only then is it saved.
			Configs.Add(area.CFG);
			AddChild(area);
			ConfigManager.Save(PPKId, area.CFG);
		}
		protected override Task<IEnumerable<Area>> ReadChildrenConfigurations()
		{
			return RubiconConnection.Read.Areas();
		}

		protected override void OnRemoveChild(AreaVM child)
		{
			_ = Configs.Remove(child.CFG);
		}
		private void init()
		{
			Name = Notifications.Areas;
			Img = "Areas.png";
			ContextMenu = (System.Windows.Controls.ContextMenu)Application.Current.Resources["AreasMenu"];
			foreach (var child in Configs)
			{
				AddChild(new AreaVM(child, PPKId));
			}
			Helpers.Utils.RefreshAreaLinkNames(InternalChildren);
		}
		private void onTCOWindowClosed(IDialogResult res)
		{
			if (res.Result != ButtonResult.OK) return;
			var tcoList = res.Parameters.GetValue<IEnumerable<TCOVM>>(nameof(TCO)).ToList();
			foreach (var tco in tcoList)
			{
				// First throws if no area matches the TCO's ParentID; a TCO already under its area
				// is skipped so it isn't added twice.
				var area = Children.First(a => a.ID.Equals(tco.ParentID));
				if (area.Children.Contains(tco)) continue;
				area.AddTCO(tco);
			}
		}
		private void addTCO()
		{
			// Without any area there is nowhere to put a TCO, so a warning is shown instead of
			// opening the picker.
			if (!InternalChildren.Any())
			{
				MessageBox.Show("В устройстве нет ни одной области, для добавления ТС добавьте область", "Рубикон Конфигуратор", MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}
			ValreVia.UI.Helpers.TreeHelper.AddTCO(PPKId, onTCOWindowClosed, TCOSelectMode.MultiArea);
		}
	}
}
