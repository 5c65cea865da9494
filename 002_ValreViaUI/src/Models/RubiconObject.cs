/*
 * Reads and writes a parent configuration together with its list of child configurations as one
 * unit on the panel. The parent config lives in a composed `RubiconObject<T>`, and the children
 * live in the inherited `Configs`. `Save` stores both locally. `ReadConfiguration` fetches the
 * panel's copy through the overridable `readConfiguration`, drops pending edits and replaces the
 * local data. `WriteConfiguration` first reads the panel copy to find children that are no longer
 * held locally and removes their files. It then writes the children and then the parent.
 * `BusyFlag` keeps a read or write from starting while another is running.
 */
using ValreVia.UI.Helpers;
using RubiconServer;
using RubiconServer.Configurations;
using RubiconServer.Configurations.RS485;
using RubiconServer.Configurations.CalendarAndTimeZones;
using RubiconServer.Configurations.Devices.Net;
using RubiconServer.Enums;
using RubiconServer.Extensions;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Linq;
using TimeZone = RubiconServer.Configurations.CalendarAndTimeZones.TimeZone;

namespace ValreVia.UI.Models
{
    abstract class RubiconObject<T, TChild, TView> : RubiconVirtualObject<TChild, TView>, ICloneable
        where T : ConfigObjectBase
        where TChild : ConfigObjectBase
        where TView : RubiconObjectBase, IObserver<bool>
    {
        /// <summary>
        /// Holds the parent config; `CFG`, `Update`, `Init`, `Save` and `Clone` all forward to it,
        /// while child configs stay in the inherited `Configs`.
        /// </summary>
        protected RubiconObject<T> ConfigComponent { get; }

        public T CFG => ConfigComponent.CFG;

        protected RubiconObject(RubiconObject<T> @object, Guid ppkid) : base(ppkid)
        {
            ConfigComponent = @object;
        }

        /// <summary>
        /// The component ignores a null cfg, but `OnUpdate` on this object still runs in that case.
        /// </summary>
        public void Update(T cfg)
        {
            ConfigComponent.Update(cfg);
            OnUpdate();
        }

        public void Init(T cfg)
        {
            ConfigComponent.Init(cfg);
            OnInit();
        }

        /// <summary>
        /// The component gets the same `changeState` flag, so with false neither object leaves its
        /// current state.
        /// </summary>
        public override void Save(bool changeState = true)
        {
            ConfigComponent.Save(changeState);
            ConfigManager.Save<TChild>(PPKId, Configs);
            if (changeState)
            {
                StateContext.ChangeState(ObjectState.SAVEDNOTWRITED);
            }
        }

        /// <summary>
        /// Being async void, callers cannot await this. `BusyFlag` is set before the first await,
        /// so a second call made meanwhile returns at once. A thrown read is swallowed, and the
        /// `finally` still clears the flag.
        /// </summary>
        public override async void ReadConfiguration()
        {
            if (BusyFlag)
            {
                return;
            }

            BusyFlag = true;
            ICmdResponce<T> resp;
            try
            {
                resp = await readConfiguration();
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                BusyFlag = false;
            }
            if (!resp.IsSuccessful)
            {
                return;
            }

            // Pending unsaved changes, of this node and of the children that Update replaces, are
            // dropped before the panel's copy replaces them.
            if (StateContext.IsDirty)
            {
                App.ChangedObjects.Remove(PPKId, this);
            }
            App.ChangedObjects.Remove(PPKId, Children);

            // `Update` replaces the parent before any save, so both the component save and the
            // child save store the panel's data.
            Update(resp.Result);
            StateContext.ChangeState(ObjectState.SAVED_WRITED);
            ConfigComponent.Save();
            OnReadConfiguration();
            ConfigManager.Save<TChild>(PPKId, Configs);
            // `CFG` here only forwards to the component, so its change has to be raised by name on
            // this object for bindings to see it.
            RaisePropertyChanged(nameof(CFG));
            SetChildrenConnectionState(Connected);
        }

        protected virtual void OnReadConfiguration()
        {
        }

        /// <summary>
        /// The whole write is skipped while busy. Pending edits are saved before the panel is
        /// touched.
        /// </summary>
        public override async Task WriteConfiguration()
        {
            if (!BusyFlag)
            {
                if (StateContext.IsDirty)
                {
                    App.ChangedObjects.SaveChanges(PPKId);
                }
                BusyFlag = true;
                bool written;
                try
                {
                    // The panel's current copy is read only to find children it holds that the
                    // local copy no longer has.
                    var resp = (await readConfiguration()).Result;
                    // Example: the panel lists devices A, B, C and the local list has A, C, so B
                    // is compared out and its file removed; types other than `RS485Settings` and
                    // `Calendar` remove nothing.
                    IEnumerable<ConfigObjectBase> removed = resp switch
                    {
                        RS485Settings rs485 => rs485.Devices.Except<ConfigObjectBase>((CFG as RS485Settings).Devices, new ConfigObjectBaseComparer()),
                        Calendar calendar => calendar.TimeZones.Except<ConfigObjectBase>((CFG as Calendar).TimeZones, new ConfigObjectBaseComparer()),
                        _ => Array.Empty<ConfigObjectBase>()
                    };

                    foreach (var dev in removed)
                    {
                        switch (dev)
                        {
                            case NetDevice nd:
                                await RubiconConnection.RemoveConfiguration((FileID)nd.FileID);
                                break;
                            case TimeZone tz:
                                await RubiconConnection.RemoveConfiguration((FileID)tz.FileID);
                                break;
                        }
                    }

                    // For the RS-485 file, a fixed bridge device is put at index 0 for the
                    // duration of the write only, so the stored list never keeps it.
                    if (FileID == FileID.RS485_CONF)
                    {
                        var bridge = new NetDevice(new byte[] { 0x00, 0x00, 0x00, 0xF0 });
                        (CFG as RS485Settings).Devices.Insert(0, bridge);
                    }

                    try
                    {
                        // Children go first, then the parent. `&=` leaves `written` true only if
                        // both succeed, and the parent write still runs after a failed child
                        // write.
                        written = (await RubiconConnection.WriteConfiguration<TChild>(FileID, Configs)).IsSuccessful;
                        written &= (await RubiconConnection.WriteConfiguration<T>(FileID, CFG)).IsSuccessful;
                    }
                    finally
                    {
                        // The bridge leaves the list whether the writes complete or throw.
                        if (FileID == FileID.RS485_CONF)
                        {
                            (CFG as RS485Settings).Devices.RemoveAt(0);
                        }
                    }
                }
                finally
                {
                    BusyFlag = false;
                }

                // Marked written only when the panel took both files.
                if (written)
                    StateContext.ChangeState(ObjectState.SAVED_WRITED);
            }
        }

        /// <summary>
        /// Subclasses supply the panel read; the base returns null.
        /// </summary>
        protected virtual Task<ICmdResponce<T>> readConfiguration() => null;

        /// <summary>
        /// Copies only the parent config, not the children.
        /// </summary>
        public object Clone() => ConfigComponent.Clone();
    }
}
