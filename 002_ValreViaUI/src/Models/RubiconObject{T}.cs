/*
 * Holds a single configuration of type `T` and reads it from and writes it to the panel as one
 * file. Local saving and cloning also work on that one config. Property changes on `CFG` go
 * through `SetProperty`, so bindings follow replacements. `Update` and `Init` both skip a null
 * config, and only `Update` forces a change notification.
 */
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Children;
using ValreVia.UI.Models.Objects.SU;
using RubiconServer;
using RubiconServer.Configurations;
using RubiconServer.Configurations.Users;
using RubiconServer.Enums;
using System;
using System.Threading.Tasks;

namespace ValreVia.UI.Models
{
    class RubiconObject<T> : RubiconObjectBase, ICloneable, IGetConfig where T : ConfigObjectBase
    {
        private T _cfg;
        public virtual T CFG
        {
            get => _cfg;
            protected set => SetProperty(ref _cfg, value);
        }

        public ConfigObjectBase Config => CFG;

        public RubiconObject(T cfg, Guid ppkid) : base(ppkid)
        {
            CFG = cfg;
        }

        public void Update(T cfg)
        {
            if (cfg == null)
            {
                return;
            }

            // Going through `default` first makes `SetProperty` raise a change even when `cfg` is
            // the same instance already held.
            CFG = default;
            CFG = cfg;
            OnUpdate();
        }

        public void Init(T cfg)
        {
            if (cfg == null)
            {
                return;
            }

            CFG = cfg;
            OnInit();
        }

        public virtual object Clone()
        {
            // The config is serialized to bytes, and `T` is rebuilt through a constructor taking
            // `byte[]`; `Activator` throws if `T` has none.
            byte[] buf = Utils.CloneData(CFG);
            return Activator.CreateInstance(typeof(T), buf);
        }

        /// <summary>
        /// Unlike the derived class, there is no BusyFlag guard here; the local copy is saved
        /// and marked written only when the read succeeds.
        /// </summary>
        public sealed override async void ReadConfiguration()
        {
            var resp = await readConfiguration();
            if (!resp.IsSuccessful)
            {
                return;
            }

            if (StateContext.IsDirty)
            {
                App.ChangedObjects.Remove(PPKId, this);
            }

            Update(resp.Result);

            // `Save(false)` keeps the local save from setting SAVEDNOTWRITED just before the state
            // is set to written.
            Save(false);
            StateContext.ChangeState(ObjectState.SAVED_WRITED);
        }

        public override async Task WriteConfiguration()
        {
            if (StateContext.IsDirty)
            {
                App.ChangedObjects.SaveChanges(PPKId);
            }

            ICmdResponce written;
            // Net devices are written with the panel's RS-485 settings through `WriteNetDevice`;
            // every other type writes `CFG` under its `FileID`.
            switch (this)
            {
                case NetDeviceVM netDevice:
                {
                    var rs485 = TreeHelper.GetRS485CFG(PPKId);
                    written = await RubiconConnection.WriteNetDevice(netDevice.CFG, rs485);
                    uint sn = TreeHelper.GetPPK(PPKId).SerialNumber;
                    if(netDevice is KA2VM)
                    {
                        // The loop runs i = 0 to 100, which is 101 progress updates 1.5 s apart,
                        // about 151.5 s, and it runs whatever the write returned.
                        for(int i = 0; i <= 100; i++)
                        {
                            EventService.RaiseShowProgress(sn, @"Запись аш", i);
                            await Task.Delay(1500);
                        }
                    }
                    break;
                }
                default:
                    written = await RubiconConnection.WriteConfiguration<T>(FileID, CFG);
                    break;
            }
            
            // Marked written only when the panel took the file.
            if (!written.IsSuccessful)
                return;
            StateContext.ChangeState(ObjectState.SAVED_WRITED);
        }

        public override void Save(bool changeState = true)
        {
            // For a user, the panel's whole user list is saved rather than this one config.
            if (this is UserVM)
            {
                var ppk = TreeHelper.GetPPK(PPKId);
                ConfigManager.Save<User>(PPKId, ppk.Users.Configs);
            }
            else
            {
                ConfigManager.Save<T>(PPKId, CFG);
            }

            if (changeState)
            {
                StateContext.ChangeState(ObjectState.SAVEDNOTWRITED);
            }
        }

        /// <summary>
        /// Subclasses supply the panel read; the base returns null.
        /// </summary>
        protected virtual Task<ICmdResponce<T>> readConfiguration() => null;
    }
}
