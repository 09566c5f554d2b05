// Stand-in for AMO (Analysis Management Objects, assembly Microsoft.AnalysisServices), which ABMServer
// builds and manages cubes with. No registry serves it and no Analysis Services server runs here, so this
// project gives the calls in ABMServer an in-process server (Server.cs). This file holds the base of the
// model objects, the one collection type behind all of AMO's collections, and AmoException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// The error of a failed connection or server command.
    /// </summary>
    public class AmoException : Exception
    {
        public AmoException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A part of the model: named, identified, and owned by the object whose collection or property holds it.
    /// </summary>
    public abstract class ModelComponent
    {
        internal ModelComponent parent;

        internal ModelComponent()
        {
        }

        public string Name { get; set; }

        public string ID { get; set; }

        /// <summary>
        /// The database this object belongs to, or null.
        /// </summary>
        internal Database OwningDatabase
        {
            get
            {
                ModelComponent c = this;
                while (c != null && !(c is Database))
                    c = c.parent;
                return (Database)c;
            }
        }

        /// <summary>
        /// The server this object belongs to; it must be connected.
        /// </summary>
        internal Server Server
        {
            get
            {
                ModelComponent c = this;
                while (c != null && !(c is Server))
                    c = c.parent;
                if (c == null || !((Server)c).Connected)
                    throw new AmoException("'" + Name + "' does not belong to a connected server.");
                return (Server)c;
            }
        }

        /// <summary>
        /// A deep copy for the given owner: parts, collections, schemas and XML are copied, values shared.
        /// </summary>
        internal ModelComponent Copy(ModelComponent owner)
        {
            ModelComponent copy = (ModelComponent)MemberwiseClone();
            copy.parent = owner;
            foreach (FieldInfo field in Fields(GetType()))
            {
                object value = field.GetValue(this);
                if (value is ModelComponent)
                    field.SetValue(copy, ((ModelComponent)value).Copy(copy));
                else if (value is IModelCollection)
                    field.SetValue(copy, ((IModelCollection)value).CopyFor(copy));
                else if (value is DataSet)
                    field.SetValue(copy, ((DataSet)value).Copy());
                else if (value is XmlNode)
                    field.SetValue(copy, ((XmlNode)value).CloneNode(true));
            }
            return copy;
        }

        /// <summary>
        /// This object and every part below it.
        /// </summary>
        internal IEnumerable<ModelComponent> All()
        {
            yield return this;
            foreach (FieldInfo field in Fields(GetType()))
            {
                object value = field.GetValue(this);
                IEnumerable<ModelComponent> parts = value is ModelComponent ? new[] { (ModelComponent)value }
                    : value is IModelCollection ? ((IModelCollection)value).Items : new ModelComponent[0];
                foreach (ModelComponent part in parts)
                    foreach (ModelComponent c in part.All())
                        yield return c;
            }
        }

        /// <summary>
        /// The server's collection that holds, or is to hold, this object: for a database the server's
        /// databases, else the same collection of the owner's copy on the server; null when the owner is not
        /// on the server.
        /// </summary>
        internal IModelCollection ServerCollection()
        {
            if (parent is Server)
                return this is Trace ? ((Server)parent).SavedTraces : ((Server)parent).Deployed;
            ModelComponent owner = parent == null ? null : parent.OnServer();
            return owner == null ? null : HoldingCollection(owner);
        }

        /// <summary>
        /// This object's copy on the server, or null when it is not there.
        /// </summary>
        internal ModelComponent OnServer()
        {
            IModelCollection collection = ServerCollection();
            return collection == null ? null : collection.Get(ID);
        }

        /// <summary>
        /// The collection of the owner that holds this object, read from the given copy of the owner.
        /// </summary>
        internal IModelCollection HoldingCollection(ModelComponent owner)
        {
            foreach (FieldInfo field in Fields(parent.GetType()))
            {
                IModelCollection collection = field.GetValue(parent) as IModelCollection;
                if (collection != null && collection.Holds(this))
                    return (IModelCollection)field.GetValue(owner);
            }
            return null;
        }

        /// <summary>
        /// The data source view a cube or dimension reads from; null for other objects.
        /// </summary>
        internal virtual DataSourceView OwnView()
        {
            return null;
        }

        internal DataSourceView ViewOf(Binding source)
        {
            DataSourceViewBinding binding = source as DataSourceViewBinding;
            Database database = OwningDatabase;
            return binding == null || database == null ? null : database.DataSourceViews.Find(binding.DataSourceViewID);
        }

        /// <summary>
        /// Throws when what this object reads is not in its source, as the server finds when it reads the data.
        /// </summary>
        internal virtual void CheckSource(DataSourceView view)
        {
        }

        internal void CheckSources(DataSourceView view)
        {
            view = OwnView() ?? view;
            CheckSource(view);
            foreach (FieldInfo field in Fields(GetType()))
            {
                object value = field.GetValue(this);
                if (value is ModelComponent)
                    ((ModelComponent)value).CheckSources(view);
                else if (value is IModelCollection)
                    foreach (ModelComponent item in ((IModelCollection)value).Items)
                        item.CheckSources(view);
            }
        }

        /// <summary>
        /// The instance fields of the type below ModelComponent (so not the owner).
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(ModelComponent); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return field;
        }
    }

    /// <summary>
    /// An object the server keeps on its own: Update puts it with its parts on the server, Drop takes it off,
    /// Process makes it and its parts Processed.
    /// </summary>
    public abstract class MajorObject : ModelComponent
    {
        internal MajorObject()
        {
        }

        public AnalysisState State { get; private set; }

        public void Update()
        {
            Update(0);
        }

        public void Update(UpdateOptions options)
        {
            Server.Run("Update", this, delegate
            {
                IModelCollection target = ServerCollection();
                if (target == null)
                    throw new AmoException("The owner of '" + Name + "' is not on the server.");
                foreach (ModelComponent part in All())
                    if (part is RoleMember && string.IsNullOrWhiteSpace(part.Name))
                        throw new AmoException("The role member '" + part.Name + "' is not a valid account.");
                target.Put(this);
            });
        }

        public void Drop()
        {
            Drop(0);
        }

        /// <summary>
        /// Takes the object off the server and out of its owner's collection.
        /// </summary>
        public void Drop(DropOptions options)
        {
            Server.Run(null, this, delegate
            {
                IModelCollection target = ServerCollection();
                if ((target == null || !target.Take(ID)) && options != DropOptions.IgnoreFailures)
                    throw new AmoException("'" + Name + "' is not on the server.");
                IModelCollection local = HoldingCollection(parent);
                if (local != null)
                    local.Take(ID);
            });
        }

        public void Process(ProcessType type)
        {
            Server.Run("Process", this, delegate
            {
                ModelComponent deployed = OnServer();
                if (deployed == null)
                    throw new AmoException("'" + Name + "' is not on the server; update it before processing.");
                DataSourceView view = null;
                for (ModelComponent c = parent; c != null && view == null; c = c.parent)
                    view = c.OwnView();
                CheckSources(view);
                foreach (ModelComponent root in new[] { this, deployed })
                    foreach (ModelComponent part in root.All())
                        if (part is MajorObject)
                            ((MajorObject)part).State = AnalysisState.Processed;
            });
        }
    }

    /// <summary>
    /// What the model objects need of a collection whatever its item type.
    /// </summary>
    internal interface IModelCollection
    {
        IEnumerable<ModelComponent> Items { get; }

        bool Holds(ModelComponent item);

        ModelComponent Get(string id);

        object CopyFor(ModelComponent owner);

        /// <summary>
        /// Puts a copy of the item in place of the one with its ID, or adds it.
        /// </summary>
        void Put(ModelComponent item);

        bool Take(string id);
    }

    /// <summary>
    /// The collection behind each of AMO's collections: items in order, found by ID (Find gives null when
    /// missing, the string indexer throws), by name, or a permission by its role. Adding sets the item's
    /// owner; IDs are unique.
    /// </summary>
    public class ModelCollection<T> : IModelCollection, IEnumerable<T> where T : ModelComponent
    {
        ModelComponent owner;
        List<T> items = new List<T>();

        internal ModelCollection(ModelComponent owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public T this[string id]
        {
            get
            {
                T item = Find(id);
                if (item == null)
                    throw new ArgumentException("The " + typeof(T).Name + " with the ID '" + id + "' is not in the collection.", "id");
                return item;
            }
        }

        public T Find(string id)
        {
            return items.Find(item => item.ID == id);
        }

        public T FindByName(string name)
        {
            return items.Find(item => item.Name == name);
        }

        public T FindByRole(string roleId)
        {
            return items.Find(item => item is Permission && ((Permission)(ModelComponent)item).RoleID == roleId);
        }

        public bool Contains(string id)
        {
            return Find(id) != null;
        }

        public bool ContainsName(string name)
        {
            return FindByName(name) != null;
        }

        public int Add(T item)
        {
            if (item.ID != null && Contains(item.ID))
                throw new AmoException("The collection already holds an object with the ID '" + item.ID + "'.");
            item.parent = owner;
            items.Add(item);
            return items.Count - 1;
        }

        public T Add(string name)
        {
            return Add(name, name);
        }

        public T Add(string name, string id)
        {
            T item = (T)Activator.CreateInstance(typeof(T), true);
            item.Name = name;
            item.ID = id;
            Add(item);
            return item;
        }

        public T AddNew(string name, string id)
        {
            return Add(name, id);
        }

        public void Remove(T item)
        {
            items.Remove(item);
        }

        public void Remove(string id)
        {
            items.RemoveAll(item => item.ID == id);
        }

        public void Remove(string id, bool cleanUp)
        {
            Remove(id);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerable<ModelComponent> IModelCollection.Items
        {
            get { return items; }
        }

        bool IModelCollection.Holds(ModelComponent item)
        {
            return items.Contains(item as T);
        }

        ModelComponent IModelCollection.Get(string id)
        {
            return Find(id);
        }

        object IModelCollection.CopyFor(ModelComponent owner)
        {
            ModelCollection<T> copy = (ModelCollection<T>)MemberwiseClone();
            copy.owner = owner;
            copy.items = items.ConvertAll(item => (T)item.Copy(owner));
            return copy;
        }

        void IModelCollection.Put(ModelComponent item)
        {
            T copy = (T)item.Copy(owner);
            int index = items.FindIndex(i => i.ID == item.ID);
            if (index < 0)
                items.Add(copy);
            else
                items[index] = copy;
        }

        bool IModelCollection.Take(string id)
        {
            return items.RemoveAll(item => item.ID == id) > 0;
        }
    }

    public class PartitionCollection : ModelCollection<Partition>
    {
        internal PartitionCollection(ModelComponent owner)
            : base(owner)
        {
        }
    }
}
