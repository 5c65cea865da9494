/*
 * Keeps a tree node's child configuration records (Configs) and its child view objects
 * (InternalChildren), and keeps both in step with the panel through RubiconConnection and with
 * local storage through ConfigManager. Each added child gets a subscription to the connection
 * source of this node's PPK, and that subscription is disposed when the child is removed or
 * cleared. WriteConfiguration removes panel records that Configs no longer holds, writes Configs,
 * stores it locally, and marks the node and its children written only if the panel reports
 * success. ReadConfiguration changes nothing when the panel read fails. On success it replaces
 * Configs and the stored copy. BusyFlag keeps the two from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using ValreVia.UI.Helpers;
using ValreVia.UI.Models.Interfaces;
using RubiconServer.Configurations;
using RubiconServer.Extensions;

namespace ValreVia.UI.Models
{
    class RubiconVirtualObject<TChild, TView> : RubiconObjectBase, IChildren
        where TChild : ConfigObjectBase
        where TView : RubiconObjectBase, IObserver<bool>
    {
        /// <summary>
        /// Built on first access and then reused. It calls CreateChild, which does nothing here
        /// unless a subclass overrides it.
        /// </summary>
        public override DelegateCommand CreateChildCommand => _createChildCommand ??= new DelegateCommand(CreateChild);
        private DelegateCommand _createChildCommand;

        /// <summary>
        /// This list is what gets sent to the panel and what ConfigManager stores. Update and Init
        /// replace it, and ClearChildren empties it in place.
        /// </summary>
        public List<TChild> Configs { get; protected set; }
        protected ObservableCollection<TView> InternalChildren { get; }

        public IEnumerable<TView> Children => InternalChildren;

        IEnumerable<RubiconObjectBase> IChildren.Children => InternalChildren;

        public RubiconVirtualObject(Guid ppkid) : base(ppkid)
        {
            InternalChildren = new ObservableCollection<TView>();
            Configs = new List<TChild>();
        }

        public void AddChild(TView child)
        {
            InternalChildren.Add(child);
            // The subscription is kept on the child so it can be disposed later. The child
            // receives connection values through its IObserver<bool> side.
            child.UnSubscriber = TreeHelper.GetPPK(PPKId).Subscribe(child);
            // The default hook gives the new child this node's current Connected value.
            OnAddChild(child);
        }

        public void RemoveChild(TView child)
        {
            if (child is null) { return; }
            // Disposing first means a detached child no longer gets connection updates.
            child.UnSubscriber?.Dispose();
            InternalChildren.Remove(child);
            OnRemoveChild(child);
        }

        public override void RemoveChild(Guid id)
        {
            // Looks the child up by ID. Unknown ids are ignored.
            var child = InternalChildren.FirstOrDefault(ch => ch.ID.Equals(id));
            if (child is null)
            {
                return;
            }
            RemoveChild(child);
        }

        public virtual void CreateChild() { }

        public override async Task WriteConfiguration()
        {
            if (BusyFlag) { return; }
            if (Children.Any(ch => ch.StateContext.IsDirty))
            {
                // Pending edits for this PPK are saved only when at least one child is dirty.
                App.ChangedObjects.SaveChanges(PPKId);
            }
            BusyFlag = true;
            // This is assigned only at the end of the try block. If anything in the block throws,
            // the exception leaves the method after finally, so written is always set whenever it
            // is read.
            bool written;
            try
            {
                var ch = await ReadChildrenConfigurations();
                // Yields the panel records that have no equal in Configs under
                // ConfigObjectBaseComparer. For example, if the panel holds A, B and C and Configs
                // holds A and C, only B is removed.
                foreach (var c in ch.Except(Configs, new ConfigObjectBaseComparer()))
                {
                    switch (c)
                    {
                        case RubiconServer.Configurations.Areas.Area a:
                            // Areas map ObjSNID.ID to a FileID, while scripts and access levels
                            // use their FileID. Records of any other kind are not removed.
                            _ = await RubiconConnection.RemoveConfiguration((RubiconServer.Enums.FileID)a.ObjSNID.ID);
                            break;
                        case RubiconServer.Configurations.Scripts.Script s:
                            _ = await RubiconConnection.RemoveConfiguration((RubiconServer.Enums.FileID)s.FileID);
                            break;
                        case RubiconServer.Configurations.AccessLevels.AccessLevel lvl:
                            _ = await RubiconConnection.RemoveConfiguration((RubiconServer.Enums.FileID)lvl.FileID);
                            break;
                    }
                }
                // Sends the whole Configs list under this node's FileID and keeps only the
                // result's IsSuccessful flag.
                written = (await RubiconConnection.WriteConfiguration(FileID, Configs)).IsSuccessful;
            }
            finally
            {
                // BusyFlag is reset whether the awaits complete or throw.
                BusyFlag = false;
            }
            // The local copy is saved even when the panel rejected the write.
            Save(false);
            // Marked written only when the panel took the files.
            if (!written)
                return;
            // Reached only after a successful write. The node and then each child move to
            // SAVED_WRITED.
            StateContext.ChangeState(ObjectState.SAVED_WRITED);
            foreach (var child in Children)
            {
                child.StateContext.ChangeState(ObjectState.SAVED_WRITED);
            }
        }

        protected void SetChildrenConnectionState(bool connected)
        {
            foreach (var child in Children) { child.Connected = connected; }
        }

        /// <summary>
        /// Declared async void so ReadConfigurationCommand can call it directly, which means
        /// callers cannot await it.
        /// </summary>
        public override async void ReadConfiguration()
        {
            if (BusyFlag) { return; }
            // Set before the await. The finally block clears it on every path, including the early
            // return from the catch.
            BusyFlag = true;
            IEnumerable<TChild> list;
            try
            {
                list = await ReadChildrenConfigurations();
            }
            catch (Exception)
            {
                // A failed read returns here, so Configs, the children, pending changes and local
                // storage all stay as they were.
                return;
            }
            finally
            {
                BusyFlag = false;
            }
            // Pending child changes are discarded only after a successful read, so a failed read
            // does not lose unsaved edits.
            if (StateContext.IsDirty)
            {
                App.ChangedObjects.Remove(PPKId, Children);
            }
            // Update clears the children and Configs. When the list is not null, it copies the
            // list and calls OnUpdate.
            Update(list);
            // Deletes the stored file for this PPK and FileID, then saves the new Configs in its
            // place.
            ConfigManager.Delete(PPKId, FileID);
            ConfigManager.Save(PPKId, Configs);
            // Gives the children rebuilt by Update this node's current Connected value.
            SetChildrenConnectionState(Connected);
        }

        public void Update(IEnumerable<TChild> children)
        {
            ClearChildren();
            // A null list leaves the node empty, with no hook called. Init below follows the same
            // path but calls OnInit.
            if (children is null) { return; }
            Configs = children.ToList();
            OnUpdate();
        }

        public void Init(IEnumerable<TChild> children)
        {
            ClearChildren();
            if (children is null) { return; }
            Configs = children.ToList();
            OnInit();
        }

        public void ClearChildren()
        {
            foreach (var child in InternalChildren)
            {
                child.UnSubscriber?.Dispose();
            }
            InternalChildren.Clear();
            // Clears the existing list in place instead of replacing it.
            Configs.Clear();
        }

        public override void Save(bool changeState = true)
        {
            ConfigManager.Save(PPKId, Configs);
        }

        protected virtual Task<IEnumerable<TChild>> ReadChildrenConfigurations() => Task.FromResult((IEnumerable<TChild>)null);
        protected virtual void OnAddChild(TView child) => child.Connected = Connected;
        protected virtual void OnRemoveChild(TView child) { }
        public override bool ContainsChild(Guid id) => InternalChildren.Any(ch => ch.ID.Equals(id));
    }
}
