/*
 * Presents one device's address-wire settings as a tree node with two wire children. It keeps a
 * UI-facing pair, a voltage-based Topology plus an IsReplyByCurrent flag, in step with the single
 * Topology value stored in CFG. Reading folds the by-current variants into that pair, and writing
 * expands the pair back into CFG. Status requests and resets are forwarded to both wires, and
 * GetFile packages CFG for saving.
 */
using ResourceLibrary.Properties;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Interfaces;
using RubiconServer;
using RubiconServer.Configurations.AddressWires;
using RubiconServer.ConfigFiles;
using RubiconServer.Enums;
using RubiconServer.Structs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ValreVia.UI.Models
{
	internal sealed class AddressWiresVM : RubiconObject<AISettings, WireSettings, WireVM>, IStatus
	{
		private WireVM _wire1;
		private WireVM _wire2;
		private bool _isReplyByCurrent;

		/// <summary>
		/// Builds default settings for the block and for wires numbered 1 and 2, then passes them
		/// to the full constructor.
		/// </summary>
		public AddressWiresVM(Guid ppkid, NetDevType parent) : this(
			new AISettings(),
			new WireSettings(1),
			new WireSettings(2),
			ppkid,
			parent) { }

		public AddressWiresVM(AISettings cfg, WireSettings wire1, WireSettings wire2, Guid ppkid, NetDevType parent) : base(new(cfg, ppkid), ppkid)
		{
			// init reads CFG.Topology, so it must run after the base constructor has stored the
			// settings; the two wires are then created and added as children.
			init();
			Wire1 = new WireVM(wire1, PPKId, parent);
			Wire2 = new WireVM(wire2, PPKId, parent);
			InternalChildren.Add(Wire1);
			InternalChildren.Add(Wire2);
		}

		public override FileID FileID => FileID.AI_CONF;
		public override bool CanDelete => false;
		public bool IsReplyByCurrent
		{
			get => _isReplyByCurrent;
			set
			{
				// Only the two voltage/current pairs are translated: true turns RING_BY_VOLTAGE
				// into RING_BY_CURRENT, false turns it back, and any other topology stays as
				// stored.
				CFG.Topology = value ? CFG.Topology switch
				{
					Topology.RING_BY_VOLTAGE => Topology.RING_BY_CURRENT,
					Topology.TWORAYS_BY_VOLTAGE => Topology.TWORAYS_BY_CURRENT,
					_ => CFG.Topology,
				} : CFG.Topology switch
				{
					Topology.RING_BY_CURRENT => Topology.RING_BY_VOLTAGE,
					Topology.TWORAYS_BY_CURRENT => Topology.TWORAYS_BY_VOLTAGE,
					_ => CFG.Topology,
				};
				SetProperty(ref _isReplyByCurrent, value);
			}
		}
		public Topology Topology
		{
			// Reports the voltage form of a by-current topology and sets IsReplyByCurrent to
			// match; e.g. a stored TWORAYS_BY_CURRENT reads as TWORAYS_BY_VOLTAGE with
			// IsReplyByCurrent true.
			get => CFG.Topology switch
			{
				Topology.RING_BY_CURRENT => setAndReturnTopology(Topology.RING_BY_VOLTAGE, true),
				Topology.TWORAYS_BY_CURRENT => setAndReturnTopology(Topology.TWORAYS_BY_VOLTAGE, true),
				_ => setAndReturnTopology(CFG.Topology, false),
			};
			set
			{
				// With reply-by-current on, a chosen voltage topology is stored as its current
				// variant; any other value leaves CFG.Topology unchanged.
				if (IsReplyByCurrent)
				{
					CFG.Topology = value switch
					{
						Topology.RING_BY_VOLTAGE => Topology.RING_BY_CURRENT,
						Topology.TWORAYS_BY_VOLTAGE => Topology.TWORAYS_BY_CURRENT,
						_ => CFG.Topology,
					};
				}
				else
				{
					CFG.Topology = value;
					RaisePropertyChanged(nameof(Topology));
				}

				//Очищаем таблицу шлейфа2, так как в нем нет адресов в режимах SingleMaster и SingleMaster_ReplyByCurrent;
				if (value is Topology.RING_BY_VOLTAGE or Topology.RING_BY_CURRENT) Wire2.ClearDevices();
			}
		}
		private Topology setAndReturnTopology(Topology top, bool isReplyByCurrent)
		{
			IsReplyByCurrent = isReplyByCurrent;
			return top;
		}
		public WireVM Wire1
		{
			get => _wire1;
			set => SetProperty(ref _wire1, value);
		}
		public WireVM Wire2
		{
			get => _wire2;
			set => SetProperty(ref _wire2, value);
		}

		protected override void OnUpdate()
		{
			RaisePropertyChanged(nameof(Topology));
			RaisePropertyChanged(nameof(IsReplyByCurrent));
		}
		protected override void OnInit()
		{
			OnUpdate();
		}
		protected override object GetValueFromCFG(string propName)
		{
			return CFG.GetType().GetProperty(propName)?.GetValue(CFG);
		}

		public override ICongigFile GetFile()
		{
			return new AISettingsFile(CFG);
		}

		public override void UpdateNameInDictionary()
		{
			// The key ORs a fixed high-order marker into the device's complex ID, so this node's
			// name entry is kept apart per device.
			AllDevicesNames[0x1100000000000000ul | TreeHelper.GetPPKComplexID(PPKId)] = Name;
		}
		private void init()
		{
			Img = "AddressWires.png";
			Name = Notifications.AddressWires;
			ContextMenu = (System.Windows.Controls.ContextMenu)Application.Current.Resources["AISettingsMenu"];
			_isReplyByCurrent = CFG.Topology == Topology.RING_BY_CURRENT || CFG.Topology == Topology.TWORAYS_BY_CURRENT;
		}

		public void ShowStatuses(IEnumerable<RequestedStatus> statusesCollection)
		{
			// Materialized once so both wires receive the same list instead of each enumerating
			// the source.
			var reqest = statusesCollection.ToList();

			Wire1.ShowStatuses(reqest);
			Wire2.ShowStatuses(reqest);
		}

		public void ResetStatuses()
		{
			Wire1.ResetStatuses();
			Wire2.ResetStatuses();
		}

		protected override Task<ICmdResponce<AISettings>> readConfiguration()
		{
			return RubiconConnection.Read.AISettings();
		}
	}
}
