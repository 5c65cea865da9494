namespace ValreVia.UI.Models.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using ValreVia.UI.Models.Children;
    using Helpers;
    using ResourceLibrary.Utils;
    using ResourceLibrary.Properties;
    using RubiconServer;
    using RubiconServer.Configurations.AccessLevels;
    using RubiconServer.Enums;

    /// <summary>
    /// Виртуальный объект Уровни доступа
    /// </summary>
    internal sealed class AccessLevelsVM : RubiconVirtualObject<AccessLevel, AccessLevelVM>
    {
        #region Конструктор

        /// <summary>
        /// Инициализирует новый экземпляр <see cref="AccessLevelsVM"/>.
        /// </summary>
        /// <param name="ppkid">Id PPK</param>
        public AccessLevelsVM(Guid ppkid)
            : base(ppkid)
        {
            init();
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Свойство id файла
        /// </summary>
        public override FileID FileID => FileID.ACCESSLEVELS;

        public override bool CanDelete => false;

        #endregion

        #region Методы

        /// <summary>
        /// Метод создания Уровня доступа
        /// </summary>
        public override void CreateChild()
        {
            // ID 0 is left out of the used set, so a new level can get 0 only if the free-ID
            // search returns it. 0 is kept for the default level.
            var id = Helper.FindEmptyId(Configs.Select(al => al.ID).Where(id => id != 0));
            var child = new AccessLevelVM(id, PPKId);
            // The new level is added to Configs by OnAddChild and then saved to the device at
            // once.
            AddChild(child);
            //запись в ппк нового уровня доступак
            ConfigManager.Save(PPKId, child.CFG);
        }

        /// <summary>
        /// Метод события добавления дочернего элемента
        /// Переопределен из <see cref="RubiconVirtualObject{TDevice, TChild}"/>
        /// </summary>
        /// <param name="child">Дочерний элемент</param>
        protected override void OnAddChild(AccessLevelVM child)
        {
            base.OnAddChild(child);
            Configs.Add(child.CFG);
        }

        /// <summary>
        /// Метод события обновления виртуального объекта
        /// Переопределен из <see cref="RubiconVirtualObject{TDevice, TChild}"/>
        /// </summary>
        protected override void OnUpdate()
        {
            // сохранение УД по умолчанию
            if (!Configs.Exists(al => al.ID == 0))
            {
                // The default level with ID 0 is always put first, so it exists even after a read
                // from the device that does not include it.
                Configs.Insert(0, new AccessLevel(0));
            }
            var ppk = TreeHelper.GetPPK(PPKId);
            // A new view model is built for every config and subscribed to the panel. Children
            // that already exist are unsubscribed and removed first, so each call to OnUpdate or
            // DefaultACUpdate leaves exactly one set.
            foreach (var old in InternalChildren)
            {
                old.UnSubscriber?.Dispose();
            }
            InternalChildren.Clear();
            var childrens = Configs.Select(al => new AccessLevelVM(al, PPKId));
            foreach (var child in childrens)
            {
                child.UnSubscriber = ppk.Subscribe(child);
                InternalChildren.Add(child);
            }
        }

        public void DefaultACUpdate()
        {
            OnUpdate();
        }
        /// <summary>
        /// Метод события инициализации виртуального объекта
        /// Переопределен из <see cref="RubiconVirtualObject{TDevice, TChild}"/>
        /// </summary>
        protected override void OnInit()
        {
            OnUpdate();
        }

        private void init()
        {
            Img = "AccessLevels.png";
            Name = Notifications.AccessLevels;
            ContextMenu = (ContextMenu)Application.Current.Resources["AccessLevelsMenu"];
            // создание УД по умолчанию
            if (!Configs.Exists(al => al.ID == 0))
            {
                Configs.Insert(0, new AccessLevel(0));
            }
        }

        /// <summary>
        /// Метод чтения всех конфигов уровней доступа
        /// </summary>
        protected override Task<IEnumerable<AccessLevel>> ReadChildrenConfigurations()
        {
            return RubiconConnection.Read.AccessLevels();
        }

        /// <summary>
        /// Метод события удаления дочернего элемента
        /// Переопределен из <see cref="RubiconVirtualObject{TDevice, TChild}"/>
        /// </summary>
        /// <param name="child">Дочерний элемент</param>
        protected override void OnRemoveChild(AccessLevelVM child)
        {
            // The config is removed from the list and its file is deleted from the panel.
            Configs.Remove(child.CFG);
            ConfigManager.Delete(PPKId, new[] { child.CFG.FileID });
        }
        #endregion
    }
}
