/*
 * View model for a TI configuration. It exposes IsWaitReply as the inverse of CidMode.NoHandShake
 * and offers an access-level filter list that starts with a fixed "Не фильтровать" entry followed
 * by the panel's access levels. The constructor only registers the display name and does not call
 * InitVersion.
 */
namespace ValreVia.UI.Models.Objects.SU
{
    using Helpers;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using RubiconServer.Configurations.AccessLevels;
    using RubiconServer.Configurations.Devices.Net;
    using RubiconServer.Devices;
    using ResourceLibrary.Properties;
    using System;

    internal sealed class TIVM : NetDeviceVM
    {
        #region Свойства и поля

        private TI _cfg;

        public IEnumerable<AccessLevel> AccessLevelFilters
        {
            get
            {
                // A new list is built on each read; copying the one static entry via Take(1) keeps
                // AddRange from modifying the shared list. A panel with levels A and B yields ["Не
                // фильтровать", A, B].
                var filters = _filters.Take(1).ToList();
                filters.AddRange(TreeHelper.GetAccessLevels(PPKId));
                return filters;
            }
        }

        public bool IsWaitReply
        {
            // Inverted flag: NoHandShake true shows as false, and setting true stores NoHandShake
            // false.
            get => !_cfg.CidMode.NoHandShake;
            set
            {
                _cfg.CidMode.NoHandShake = !value;
                RaisePropertyChanged("IsWaitReply");
            }
        }

        /// <summary>
        /// Static and shared by all instances, so it must never be modified; it holds a single
        /// AccessLevel(0) entry.
        /// </summary>
        private static readonly List<AccessLevel> _filters = new List<AccessLevel>
        {
            new AccessLevel(0) {Name = "Не фильтровать"}
        };

        public override NetDevice CFG
        {
            get => _cfg;
            // The cast throws InvalidCastException for a NetDevice that is not a TI.
            protected set => SetProperty(ref _cfg, (TI)value, nameof(CFG));
        }

        #endregion Свойства и поля

        #region Конструкторы и инициализаторы

        public TIVM(TI cfg, Guid ppkid) : base(cfg, ppkid)
        {
            init();
        }

        private void init()
        {
            UpdateNameInDictionary();
        }

        #endregion Конструкторы и инициализаторы

        #region Методы

        public override void GetHelp() => Process.Start(new ProcessStartInfo(Notifications.HelpTI) { UseShellExecute = true });

        #endregion Методы
    }
}
