/*
 * Tracks objects with unsaved edits, grouped by a Guid key, so they can be saved or discarded
 * later in one batch. Add and AddRange put objects into per-key lists, and the Remove overloads
 * take them out. The SaveChanges overloads call ApplyChanges and then Save(true) on each object
 * and drop the saved entries. Each instance recomputes or sets HasUnsavedObjects after a change,
 * and HasChanges fires only when that flag flips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using ValreVia.UI.Models;

namespace ValreVia.UI.Helpers
{
    internal class ChangedObjectsContainer : BindableBase
    {
        /// <summary>
        /// Static, so every instance reads and writes the same dictionary, while the
        /// HasUnsavedObjects flag and the HasChanges event belong to each instance.
        /// </summary>
        private static readonly Dictionary<Guid, List<RubiconObjectBase>> _objects =
            new Dictionary<Guid, List<RubiconObjectBase>>();

        private bool _hasUnsavedObjects;

        public bool HasUnsavedObjects
        {
            get => _hasUnsavedObjects;
            private set
            {
                // HasChanges fires only on a real flip, for example false to true, never when true
                // is set again.
                if (_hasUnsavedObjects != value)
                {
                    SetProperty(ref _hasUnsavedObjects, value);
                    HasChanges?.Invoke();
                }
                else
                {
                    SetProperty(ref _hasUnsavedObjects, value);
                }
            }
        }

        public event Action HasChanges;

        public IEnumerable<RubiconObjectBase> GetUnsavedObjects()
        {
            return _objects.SelectMany(p => p.Value);
        }

        public void Remove(Guid ppk)
        {
            _objects.Remove(ppk);
        }

        public void Add(Guid ppk, RubiconObjectBase obj)
        {
            // An object already in the key's list (by Equals) is ignored, and then the flag is
            // left as it is.
            if (_objects.ContainsKey(ppk))
            {
                if (!_objects[ppk].Contains(obj))
                {
                    _objects[ppk].Add(obj);
                    HasUnsavedObjects = true;
                }
            }
            else
            {
                _objects.Add(ppk, new List<RubiconObjectBase> {obj});
                HasUnsavedObjects = true;
            }
        }

        public void AddRange(Guid ppk, IEnumerable<RubiconObjectBase> objects)
        {
            if (_objects.ContainsKey(ppk))
            {
                // Except also collapses duplicates in the input: adding [a, a, b] to [a] appends
                // only b. A new key's list keeps the input as given.
                var enumerbale = objects.Except(_objects[ppk]);
                _objects[ppk].AddRange(enumerbale);
            }
            else
            {
                _objects.Add(ppk, objects.ToList());
            }

            // Set even when no new object was appended.
            HasUnsavedObjects = true;
        }

        public bool Contains(Guid ppk, RubiconVisualObjectBase obj)
        {
            return _objects.ContainsKey(ppk) && _objects[ppk].Contains(obj);
        }

        public void SaveChanges(Guid ppkid)
        {
            if (!_objects.ContainsKey(ppkid))
            {
                return;
            }

            // Only objects whose PPKId equals the key are saved, yet the whole entry is removed
            // afterwards.
            foreach (var obj in _objects[ppkid].Where(o => o.PPKId == ppkid))
            {
                obj.ApplyChanges();
                obj.Save(true);
            }

            _objects.Remove(ppkid);
            HasUnsavedObjects = _objects.Any();
        }

        public void SaveChanges()
        {
            // The keys are copied first because SaveChanges(Guid) removes each entry it saves.
            foreach (var ppk in _objects.Keys.ToList())
            {
                SaveChanges(ppk);
            }
        }

        public void SaveChanges<T>(Guid ppk)
            where T : RubiconObjectBase
        {
            if (!_objects.ContainsKey(ppk))
            {
                return;
            }

            // Copied with ToList because the loop removes items from the list it came from.
            var savedObjects = _objects[ppk].OfType<T>().ToList();

            foreach (var obj in savedObjects)
            {
                obj.ApplyChanges();
                obj.Save(true);
                _objects[ppk].Remove(obj);
            }

            // An empty list is not kept, so Any() on the dictionary reflects pending work.
            if (!_objects[ppk].Any())
            {
                _objects.Remove(ppk);
            }

            HasUnsavedObjects = _objects.Any();
        }

        public void Remove(Guid ppk, RubiconObjectBase item)
        {
            if (!_objects.ContainsKey(ppk))
            {
                return;
            }

            _objects[ppk].Remove(item);

            if (!_objects[ppk].Any())
            {
                _objects.Remove(ppk);
            }

            HasUnsavedObjects = _objects.Any();
        }

        public void Remove(Guid ppk, IEnumerable<RubiconObjectBase> objects)
        {
            if (!_objects.ContainsKey(ppk))
            {
                return;
            }

            // Rebuilding through Except also drops duplicates of the objects that remain.
            _objects[ppk] = _objects[ppk].Except(objects).ToList();

            if (!_objects[ppk].Any())
            {
                _objects.Remove(ppk);
            }

            HasUnsavedObjects = _objects.Any();
        }

        public void Clear()
        {
            _objects.Clear();
            HasUnsavedObjects = false;
        }
    }
}
