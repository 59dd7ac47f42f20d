/*
 * Reads rows through one NpgsqlConnection with Dapper, keeps each row of a table in an identity
 * map keyed by table and id, and writes every pending change in SaveChanges. Load parses each row
 * as the class named by its discriminator and merges it into an already tracked object when that
 * object is clean. FillReferences and LoadChildren then set the navigation properties and
 * collections, and LazyLoad does the same on a property's first read. SaveChanges walks the graph
 * starting from the map, the added objects and the removed objects, then validates, inserts in
 * dependency order, updates, deletes, commits and tracks the saved objects. The _loading counter
 * turns lazy loading off while the unit reads properties itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using Dapper;
using IS.DaldeNia.Platform.Core.Data;
using Npgsql;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// One connection, an identity map of the rows read through it, and one transaction per SaveChanges.
    /// Rows of tables are tracked (same row = same object); rows of views are returned untracked. Navigation
    /// references are filled from their X_Id on load; collections load on first read (properties written with
    /// Get/Set) or on load (auto-properties). SaveChanges inserts new objects (Id == 0) reachable from the tracked
    /// ones, updates dirty ones, deletes removed ones, children of collections getting &lt;ParentTable&gt;_Id.
    /// </summary>
    public class UnitOfWork : IDisposable
    {
        /// <summary>
        /// Static, so every unit uses it; it must be set before a unit first reads Connection,
        /// which builds its connection from it.
        /// </summary>
        public static string ConnectionString { get; set; }

        // The flag is EF's ValidateOnSaveEnabled: true (the parameterless ctor, the view models' units) checks
        // [Required] properties of new and dirty objects in SaveChanges; false is passed by the units that read
        // lists and report data or write apart from any edit form (BIC import, the GIS unlink, CSV export,
        // report forms), where nothing is entered by the user.
        private readonly bool _validateOnSave;
        /// <summary>
        /// Created on first use and built again after Dispose sets it to null.
        /// </summary>
        private NpgsqlConnection _connection;
        /// <summary>
        /// Non-null only inside SaveChanges, so Execute, Scalar and loads made during a save join
        /// its transaction.
        /// </summary>
        private NpgsqlTransaction _transaction;
        /// <summary>
        /// Nesting depth: while it is above zero LazyLoad returns null, so property reads made by
        /// the unit itself start no query and no recursion.
        /// </summary>
        private int _loading;
        /// <summary>
        /// Keys look like "person#42"; subclasses sharing a table share its key space, so one id
        /// maps to one object whatever its class.
        /// </summary>
        private readonly Dictionary<string, DomainObject> _map = new Dictionary<string, DomainObject>();
        /// <summary>
        /// New objects (Id 0) given to Add, inserted on the next SaveChanges.
        /// </summary>
        private readonly List<DomainObject> _added = new List<DomainObject>();
        /// <summary>
        /// Saved objects given to Remove, deleted on the next SaveChanges.
        /// </summary>
        private readonly List<DomainObject> _removed = new List<DomainObject>();
        private readonly List<Action> _onDispose = new List<Action>();
        // Ids that auto-property references had when loaded: a changed X_Id then wins over an unchanged reference.
        private readonly Dictionary<DomainObject, Dictionary<string, long>> _loadedReferences =
            new Dictionary<DomainObject, Dictionary<string, long>>(new ReferenceComparer());

        /// <summary>
        /// Compares by instance identity, whatever Equals or GetHashCode DomainObject defines, so
        /// an object stays found after insert changes its Id.
        /// </summary>
        private sealed class ReferenceComparer : IEqualityComparer<DomainObject>
        {
            public bool Equals(DomainObject x, DomainObject y) { return ReferenceEquals(x, y); }
            public int GetHashCode(DomainObject o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        /// <summary>
        /// The default unit validates [Required] properties on save.
        /// </summary>
        public UnitOfWork() : this(true) { }

        public UnitOfWork(bool validateOnSave)
        {
            _validateOnSave = validateOnSave;
        }

        public NpgsqlConnection Connection
        {
            get
            {
                // Left closed between calls (Dapper opens and closes it), so a unit that is never disposed
                // holds no server connection; SaveChanges keeps it open for its transaction.
                if (_connection == null) _connection = new NpgsqlConnection(ConnectionString);
                return _connection;
            }
        }

        /// <summary>
        /// Tracked rows may come back as instances already in the map, carrying their pending
        /// edits, rather than as new objects.
        /// </summary>
        public List<T> Query<T>(string sql, object param = null) where T : DomainObject
        {
            return Load(typeof(T), sql, param).Cast<T>().ToList();
        }

        /// <summary>
        /// Loads every row of T's table, or its discriminator subset, at once; LINQ applied to the
        /// result runs in memory, not in SQL.
        /// </summary>
        public IQueryable<T> DbSet<T>() where T : DomainObject
        {
            object param;
            var sql = EntityMap.Of(typeof(T)).SelectSql(Connection, out param);
            return Query<T>(sql, param).AsQueryable();
        }

        public int Execute(string sql, object param = null)
        {
            // Raw SQL bypasses the identity map: tracked objects keep their old values until they
            // are evicted or changed through ApplySaved.
            return Connection.Execute(sql, param, _transaction);
        }

        public T Scalar<T>(string sql, object param = null)
        {
            return Connection.ExecuteScalar<T>(sql, param, _transaction);
        }

        /// <summary>
        /// An object with an Id is attached as an existing row unless its table is a view, and one
        /// without an Id is queued once for insert; both get the lazy loader.
        /// </summary>
        public T Add<T>(T entity) where T : DomainObject
        {
            if (entity.Id == 0 && !_added.Contains(entity)) _added.Add(entity);
            if (entity.Id != 0) Attach(entity);
            entity._lazyLoader = LazyLoad;
            return entity;
        }

        public void Remove(DomainObject entity)
        {
            // Rows of views, and of classes with no table, cannot be deleted.
            if (EntityMap.Of(entity.GetType()).Info(Connection).IsView)
                throw new InvalidOperationException(string.Format("Запись «{0}» — строка представления, ее нельзя удалить.", entity.GetType().Name));
            // A never-saved object has nothing to delete, so it is simply forgotten.
            if (entity.Id == 0) Detach(entity);
            else if (!_removed.Contains(entity)) _removed.Add(entity);
        }

        /// <summary>Forgets the object: no longer tracked, taken out of the loaded collections that hold it.</summary>
        public void Detach(DomainObject entity)
        {
            _added.Remove(entity);
            _removed.Remove(entity);
            _loadedReferences.Remove(entity);
            var map = EntityMap.Of(entity.GetType());
            DomainObject known;
            // The key is removed only if the map holds this very instance, so detaching a stale
            // copy leaves the tracked object in place.
            if (entity.Id != 0 && _map.TryGetValue(Key(map, entity.Id), out known) && known == entity) _map.Remove(Key(map, entity.Id));
            // Reading collection getters below must not start lazy loads.
            _loading++;
            try
            {
                foreach (var owner in _map.Values.Concat(_added).ToList())
                    foreach (var c in EntityMap.Of(owner.GetType()).Collections)
                    {
                        var list = c.GetValue(owner) as IList;
                        // Only collections that implement IList are cleaned; other enumerable
                        // types keep the object.
                        if (list != null && list.Contains(entity)) list.Remove(entity);
                    }
            }
            finally { _loading--; }
        }

        /// <summary>Drops the unchanged cached rows of the type's table, so the next read loads them again.</summary>
        public void Evict(Type type)
        {
            var prefix = EntityMap.Of(type).Table + "#";
            // Dirty or removed rows stay cached so their pending changes survive; the "#" keeps
            // "person#" from matching keys such as "personview#1".
            foreach (var key in _map.Where(p => p.Key.StartsWith(prefix) && !p.Value.IsDirty && !_removed.Contains(p.Value)).Select(p => p.Key).ToList())
                _map.Remove(key);
        }

        public bool IsLocal(Type type, long id)
        {
            return GetLocal(type, id) != null;
        }

        public DomainObject GetLocal(Type type, long id)
        {
            DomainObject found;
            // An object of another class cached under the same key, such as a sibling subclass in
            // a shared table, yields null.
            return _map.TryGetValue(Key(EntityMap.Of(type), id), out found) && type.IsInstanceOfType(found) ? found : null;
        }

        /// <summary>Tracked rows of type T (already read or saved through this unit).</summary>
        public List<T> Tracked<T>() where T : DomainObject
        {
            // Covers only the identity map, not new objects that are still unsaved.
            return _map.Values.OfType<T>().ToList();
        }

        /// <summary>Applies to a tracked object a change already written to the database, leaving its IsDirty as it was.</summary>
        public void ApplySaved(DomainObject entity, Action change)
        {
            var dirty = entity.IsDirty;
            change();
            // Restoring the flag keeps a clean object clean, so SaveChanges does not write again a
            // change that is already in the database.
            entity.IsDirty = dirty;
        }

        /// <summary>Runs when the unit is disposed (QRCodeDAO saves its record this way).</summary>
        public void OnDispose(Action action)
        {
            // Actions run in the order they were added.
            _onDispose.Add(action);
        }

        public void Dispose()
        {
            // Copying and clearing first means a second Dispose reruns nothing, and actions
            // registered while these run wait for a later Dispose.
            var actions = _onDispose.ToList();
            _onDispose.Clear();
            try
            {
                foreach (var action in actions) action();
            }
            finally
            {
                // The connection is disposed even when an action throws; the exception still
                // propagates, and actions after the failing one do not run.
                if (_connection != null) _connection.Dispose();
                _connection = null;
            }
        }

        private static string Key(EntityMap map, long id)
        {
            return map.Table + "#" + id;
        }

        private void Attach(DomainObject entity)
        {
            var map = EntityMap.Of(entity.GetType());
            // View rows are never tracked.
            if (map.Info(Connection).IsView) return;
            var key = Key(map, entity.Id);
            // An existing entry wins, so the first instance seen for a key stays the tracked one.
            if (!_map.ContainsKey(key)) _map[key] = entity;
        }

        #region Loading

        /// <summary>
        /// Returns one object per result row in reader order. A row that is already tracked comes
        /// back as the tracked instance, refreshed only when that instance is clean, of the same
        /// class and not pending removal, so unsaved edits are never overwritten. Only new or
        /// refreshed objects get their references and collections filled.
        /// </summary>
        internal List<DomainObject> Load(Type type, string sql, object param)
        {
            var map = EntityMap.Of(type);
            bool tracked = !map.Info(Connection).IsView;
            var result = new List<DomainObject>();
            var fresh = new List<DomainObject>();
            _loading++;
            try
            {
                using (var reader = Connection.ExecuteReader(sql, param, _transaction))
                {
                    var parsers = new Dictionary<Type, Func<IDataReader, object>>();
                    // Index of the discriminator column, or -1 when the query returns none, in
                    // which case every row is parsed as the requested type.
                    int discriminator = -1;
                    for (int i = 0; i < reader.FieldCount; i++)
                        if (reader.GetName(i) == "discriminator") discriminator = i;
                    while (reader.Read())
                    {
                        // A NULL discriminator, or a name with no matching concrete subclass,
                        // falls back to the requested type.
                        var concrete = discriminator >= 0 && !reader.IsDBNull(discriminator) ? map.Resolve(reader.GetString(discriminator)) : type;
                        Func<IDataReader, object> parser;
                        // One Dapper parser is kept per concrete class and built at the first row
                        // of that class, reusing the reader's column layout.
                        if (!parsers.TryGetValue(concrete, out parser)) parsers[concrete] = parser = reader.GetRowParser<object>(concrete);
                        var row = (DomainObject)parser(reader);
                        // A freshly read row starts clean, whatever the setters run by the parser
                        // did to the flag.
                        row.IsDirty = false;
                        row._lazyLoader = LazyLoad;
                        DomainObject known;
                        // Rows with Id 0, such as rows from a query with no id column, are never
                        // looked up or tracked.
                        if (tracked && row.Id != 0 && _map.TryGetValue(Key(map, row.Id), out known))
                        {
                            if (!known.IsDirty && known.GetType() == row.GetType() && !_removed.Contains(known))
                            {
                                // Copies only simple columns; references, collections and Id of
                                // the tracked object are left as they are.
                                foreach (var c in EntityMap.Of(known.GetType()).Columns) c.SetValue(known, c.GetValue(row));
                                known.IsDirty = false;
                                fresh.Add(known);
                            }
                            // A dirty tracked object is returned as it is, so the user's pending
                            // edits win over the database values.
                            row = known;
                        }
                        else
                        {
                            if (tracked && row.Id != 0) _map[Key(map, row.Id)] = row;
                            fresh.Add(row);
                        }
                        result.Add(row);
                    }
                }
                // Runs after the reader is closed, because filling issues its own queries on the
                // same connection.
                FillReferences(fresh);
            }
            finally { _loading--; }
            return result;
        }

        // Loads the referenced rows of a batch with one query per target table, then sets the references.
        private void FillReferences(List<DomainObject> rows)
        {
            // Grouped by class, since each class has its own references and collections.
            foreach (var group in rows.GroupBy(r => r.GetType()).ToList())
            {
                var map = EntityMap.Of(group.Key);
                foreach (var reference in map.References)
                {
                    var target = EntityMap.Of(reference.Key.PropertyType);
                    if (reference.Value == null)
                    {
                        // Inverse one-to-one with no X_Id: one query per row finds the child whose
                        // key points back at this row.
                        foreach (var row in group) reference.Key.SetValue(row, LoadInverse(map, reference.Key, row));
                        continue;
                    }
                    // Example: X_Id values 5, null, 0 and 5 give ids [5].
                    var ids = group.Select(r => reference.Value.GetValue(r)).Where(v => v != null).Select(Convert.ToInt64).Where(v => v != 0).Distinct().ToList();
                    var found = new Dictionary<long, DomainObject>();
                    foreach (var id in ids)
                    {
                        var local = GetLocal(reference.Key.PropertyType, id);
                        if (local != null) found[id] = local;
                    }
                    var missing = ids.Where(id => !found.ContainsKey(id)).ToArray();
                    // One query for every id not yet cached; Load then fills the references of
                    // those rows in turn.
                    if (missing.Length > 0)
                        foreach (var loaded in Load(reference.Key.PropertyType, "select * from " + target.Table + " where id = any(@ids)", new { ids = missing }))
                            found[loaded.Id] = loaded;
                    foreach (var row in group)
                    {
                        var fk = reference.Value.GetValue(row);
                        DomainObject value = null;
                        if (fk != null) found.TryGetValue(Convert.ToInt64(fk), out value);
                        // An id that no row matches leaves the reference null while X_Id keeps its
                        // value.
                        reference.Key.SetValue(row, value);
                        // Setting the navigation must not leave a just-loaded row dirty.
                        row.IsDirty = false;
                        if (IsAutoProperty(reference.Key))
                        {
                            Dictionary<string, long> loaded;
                            if (!_loadedReferences.TryGetValue(row, out loaded)) _loadedReferences[row] = loaded = new Dictionary<string, long>();
                            // Records the id the reference had on load, 0 for none, so
                            // SyncForeignKeys can tell an untouched reference from a changed X_Id.
                            loaded[reference.Key.Name] = value == null ? 0 : value.Id;
                        }
                    }
                }
                foreach (var collection in map.Collections)
                {
                    var toFill = new List<DomainObject>();
                    foreach (var row in group)
                    {
                        object stored;
                        if (row.TryGetStored(collection.Name, out stored))
                        {
                            // A collection already stored on the row is dropped so the next read
                            // lazy-loads fresh children, unless it holds a new (Id 0) child that
                            // would be lost.
                            if (!(stored is IEnumerable) || !((IEnumerable)stored).Cast<DomainObject>().Any(c => c.Id == 0)) row.ForgetStored(collection.Name);
                        }
                        else if (IsAutoProperty(collection)) toFill.Add(row);
                    }
                    // Get/Set collections are left to lazy loading, so often nothing needs filling
                    // here.
                    if (toFill.Count == 0) continue;
                    var lists = LoadChildren(map, collection, toFill);
                    foreach (var row in toFill)
                    {
                        collection.SetValue(row, lists[row]);
                        row.IsDirty = false;
                    }
                }
            }
        }

        private static bool IsAutoProperty(System.Reflection.PropertyInfo property)
        {
            // An auto-property has a backing field named "<Name>k__BackingField" in its declaring
            // type; Get/Set properties have none and load lazily instead.
            return property.DeclaringType.GetField("<" + property.Name + ">k__BackingField",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null;
        }

        /// <summary>
        /// Called by a Get/Set property on its first read, with the property name; returns the
        /// child list, the referenced object, or null.
        /// </summary>
        private object LazyLoad(DomainObject owner, string name)
        {
            // Reads made while the unit is loading get null, so nested loads start no query.
            if (_loading > 0) return null;
            var map = EntityMap.Of(owner.GetType());
            var collection = map.Collections.FirstOrDefault(c => c.Name == name);
            // LoadChildren raises _loading itself.
            if (collection != null) return LoadChildren(map, collection, owner);
            var reference = map.References.FirstOrDefault(r => r.Key.Name == name);
            if (reference.Key == null) return null;
            _loading++;
            try
            {
                if (reference.Value == null) return LoadInverse(map, reference.Key, owner);
                var fk = reference.Value.GetValue(owner);
                // An X_Id of null or 0 means there is no referenced row.
                if (fk == null || Convert.ToInt64(fk) == 0) return null;
                var id = Convert.ToInt64(fk);
                // The cached object is used first; otherwise one query runs, and a missing row
                // gives null.
                return GetLocal(reference.Key.PropertyType, id)
                       ?? Load(reference.Key.PropertyType, "select * from " + EntityMap.Of(reference.Key.PropertyType).Table + " where id = @id", new { id }).FirstOrDefault();
            }
            finally { _loading--; }
        }

        private DomainObject LoadInverse(EntityMap ownerMap, System.Reflection.PropertyInfo reference, DomainObject owner)
        {
            // An unsaved owner cannot have a row pointing back at it.
            if (owner.Id == 0) return null;
            var target = EntityMap.Of(reference.PropertyType);
            var fk = ownerMap.ForeignKeyIn(reference.PropertyType);
            // Example: "select * from car where person_id = @id order by id limit 1"; the
            // lowest-id match wins when several rows point back.
            return Load(reference.PropertyType, "select * from " + target.Table + " where " + fk.Name + " = @id order by id limit 1", new { id = owner.Id }).FirstOrDefault();
        }

        private object LoadChildren(EntityMap ownerMap, System.Reflection.PropertyInfo collection, DomainObject owner)
        {
            // Wrapper for a single owner around the batched load.
            return LoadChildren(ownerMap, collection, new List<DomainObject> { owner })[owner];
        }

        // Children of several owners with one query, one new list per owner.
        private Dictionary<DomainObject, IList> LoadChildren(EntityMap ownerMap, System.Reflection.PropertyInfo collection, List<DomainObject> owners)
        {
            var elementType = EntityMap.ElementType(collection.PropertyType);
            // Interface or abstract property types such as IList<T> get a List<T>; a concrete type
            // is created as it is, so it needs a parameterless constructor.
            var listType = collection.PropertyType.IsInterface || collection.PropertyType.IsAbstract
                ? typeof(List<>).MakeGenericType(elementType) : collection.PropertyType;
            var lists = owners.ToDictionary(o => o, o => (IList)Activator.CreateInstance(listType), new ReferenceComparer());
            var ids = owners.Where(o => o.Id != 0).Select(o => o.Id).Distinct().ToArray();
            // Unsaved owners get empty lists, and if every owner is unsaved no query runs.
            if (ids.Length == 0) return lists;
            var fk = ownerMap.ForeignKeyIn(elementType);
            _loading++;
            try
            {
                object param;
                // SelectSql already ends in a WHERE with a discriminator filter or "true", so the
                // key condition is appended with "and".
                var sql = EntityMap.Of(elementType).SelectSql(Connection, out param);
                var p = new DynamicParameters(param);
                p.Add("parents", ids);
                // Example: owners 7 and 9 run one query with "person_id = any(@parents) order by
                // id", and grouping by key keeps each owner's children in id order.
                var children = Load(elementType, sql + " and " + fk.Name + " = any(@parents) order by id", p).ToLookup(c => Convert.ToInt64(fk.GetValue(c)));
                foreach (var owner in owners)
                    foreach (var child in children[owner.Id])
                        lists[owner].Add(child);
            }
            finally { _loading--; }
            return lists;
        }

        #endregion

        #region Saving

        /// <summary>
        /// Throws ValidationException before anything is written when validation finds errors. On a
        /// database failure it rolls back, puts Id 0 back on the objects inserted so far and
        /// rethrows, leaving _added and _removed as they were.
        /// </summary>
        public void SaveChanges()
        {
            // Maps each child to its owner, whether through a collection or an inverse one-to-one
            // reference, so the child's key can receive the owner's id.
            var parents = new Dictionary<DomainObject, DomainObject>(new ReferenceComparer());
            var graph = CollectGraph(parents);
            // Rows of views, and of classes with no table, are never written.
            graph = graph.Where(e => !EntityMap.Of(e.GetType()).Info(Connection).IsView).ToList();
            var toInsert = graph.Where(e => e.Id == 0).ToList();
            // Removed objects have an Id, so they are neither inserted nor updated.
            var toUpdate = graph.Where(e => e.Id != 0 && !_removed.Contains(e)).ToList();
            if (_validateOnSave)
            {
                // Only new objects and dirty ones are validated; all messages are joined, one per
                // line.
                var errors = toInsert.Concat(toUpdate.Where(e => e.IsDirty)).SelectMany(e => EntityValidationResult.Of(e).ValidationErrors).ToList();
                if (errors.Count > 0) throw new ValidationException(string.Join(Environment.NewLine, errors.Select(e => e.ErrorMessage)));
            }
            var inserted = new List<DomainObject>();
            var updated = new List<DomainObject>();
            // Opened here so that every statement shares the transaction; finally closes it again.
            if (Connection.State != ConnectionState.Open) Connection.Open();
            _transaction = Connection.BeginTransaction();
            try
            {
                while (toInsert.Count > 0)
                {
                    // Inserts run in rounds, where an object is ready once its owner and every
                    // target of an X_Id reference have ids. A new parent with new children goes
                    // first and its children follow in the next round, and a round with nothing
                    // ready means the new objects form a cycle.
                    var ready = toInsert.Where(e => DependsOn(e, parents).All(d => d.Id != 0)).ToList();
                    if (ready.Count == 0) throw new InvalidOperationException("Новые записи ссылаются друг на друга по кругу.");
                    foreach (var entity in ready)
                    {
                        // Keys are copied just before insert, when the owner and the targets have
                        // just received their ids.
                        SyncForeignKeys(entity, parents);
                        // The id comes from the RETURNING clause of the insert.
                        entity.Id = Insert(entity);
                        inserted.Add(entity);
                        toInsert.Remove(entity);
                    }
                }
                foreach (var entity in toUpdate)
                {
                    // Syncing keys can mark the object dirty, for example when a target was
                    // inserted in this save, and only dirty objects are updated.
                    SyncForeignKeys(entity, parents);
                    if (entity.IsDirty)
                    {
                        Update(entity);
                        updated.Add(entity);
                    }
                }
                // Deletes run after inserts and updates, in the order Remove was called; only
                // objects passed to Remove are deleted here.
                foreach (var entity in _removed)
                {
                    var map = EntityMap.Of(entity.GetType());
                    Connection.Execute("delete from " + map.Table + " where id = @id", new { id = entity.Id }, _transaction);
                }
                _transaction.Commit();
            }
            catch
            {
                // Resetting the ids makes a later SaveChanges insert these objects again.
                foreach (var entity in inserted) entity.Id = 0;
                _transaction.Rollback();
                throw;
            }
            finally
            {
                _transaction.Dispose();
                _transaction = null;
                _connection.Close();
            }
            // Saved objects become clean, get the lazy loader and enter the map, so later reads
            // return them.
            foreach (var entity in inserted.Concat(updated))
            {
                entity.IsDirty = false;
                entity._lazyLoader = LazyLoad;
                Attach(entity);
            }
            _added.Clear();
            // Deleted objects leave the map and every loaded collection that held them.
            foreach (var entity in _removed.ToList()) Detach(entity);
            _removed.Clear();
        }

        // Tracked objects plus every new or foreign object reachable through loaded references and collections.
        private List<DomainObject> CollectGraph(Dictionary<DomainObject, DomainObject> parents)
        {
            var seen = new HashSet<DomainObject>(new ReferenceComparer());
            // The walk starts from every tracked, new and removed object.
            var queue = new Queue<DomainObject>(_map.Values.Concat(_added).Concat(_removed));
            var result = new List<DomainObject>();
            // Lazy loading is off during the walk, so only parts already loaded are walked.
            _loading++;
            try
            {
                while (queue.Count > 0)
                {
                    var entity = queue.Dequeue();
                    if (!seen.Add(entity)) continue;
                    result.Add(entity);
                    // Removed objects are kept in the result but their references and collections
                    // are not walked.
                    if (_removed.Contains(entity)) continue;
                    var map = EntityMap.Of(entity.GetType());
                    foreach (var reference in map.References)
                    {
                        var target = reference.Key.GetValue(entity) as DomainObject;
                        if (target == null) continue;
                        // For an inverse one-to-one reference the owner is recorded as the
                        // target's parent, so the target's key gets the owner's id.
                        if (reference.Value == null) parents[target] = entity;
                        // Only new objects and objects this unit does not track are queued;
                        // tracked ones are already in the queue.
                        if (target.Id == 0 || GetLocal(target.GetType(), target.Id) == null) queue.Enqueue(target);
                    }
                    foreach (var collection in map.Collections)
                    {
                        object stored;
                        // Auto-property collections are read directly; Get/Set ones only when
                        // already stored, so a collection never read is not loaded.
                        var items = IsAutoProperty(collection) ? collection.GetValue(entity) as IEnumerable
                            : entity.TryGetStored(collection.Name, out stored) ? stored as IEnumerable : null;
                        if (items == null) continue;
                        foreach (DomainObject child in items.Cast<object>().OfType<DomainObject>().ToList())
                        {
                            // A child found in several collections keeps the owner visited last.
                            parents[child] = entity;
                            if (child.Id == 0 || GetLocal(child.GetType(), child.Id) == null) queue.Enqueue(child);
                        }
                    }
                }
            }
            finally { _loading--; }
            // Keeps new objects, the tracked instances themselves, dirty objects outside the map
            // and removed ones; a clean, untracked copy of a tracked row is dropped.
            return result.Where(e => e.Id == 0 || GetLocal(e.GetType(), e.Id) == e || e.IsDirty || _removed.Contains(e)).ToList();
        }

        private IEnumerable<DomainObject> DependsOn(DomainObject entity, Dictionary<DomainObject, DomainObject> parents)
        {
            DomainObject parent;
            // The owner is yielded first, then the targets of references with an X_Id; inverse
            // references are left out, because there the target depends on this object.
            if (parents.TryGetValue(entity, out parent)) yield return parent;
            // Being an iterator, the guard is held only while the sequence is enumerated and is
            // released when All stops early and disposes it.
            _loading++;
            try
            {
                foreach (var reference in EntityMap.Of(entity.GetType()).References.Where(r => r.Value != null))
                {
                    var target = reference.Key.GetValue(entity) as DomainObject;
                    if (target != null) yield return target;
                }
            }
            finally { _loading--; }
        }

        /// <summary>
        /// Copies ids from navigation objects into their X_Id properties and the owner's id into
        /// the child's key, marking the entity dirty only when a value actually changes.
        /// </summary>
        private void SyncForeignKeys(DomainObject entity, Dictionary<DomainObject, DomainObject> parents)
        {
            var map = EntityMap.Of(entity.GetType());
            bool dirty = entity.IsDirty;
            _loading++;
            try
            {
                foreach (var reference in map.References.Where(r => r.Value != null))
                {
                    object stored;
                    var target = reference.Key.GetValue(entity) as DomainObject;
                    // A null reference clears X_Id only when TryGetStored finds a stored value for
                    // it; otherwise X_Id is left as it is.
                    bool explicitNull = target == null && entity.TryGetStored(reference.Key.Name, out stored);
                    if (target == null && !explicitNull) continue;
                    Dictionary<string, long> loaded;
                    long loadedId;
                    // An auto-property reference still pointing at the object it had on load does
                    // not override X_Id, so a changed X_Id wins. Example: loaded with X_Id 5 and
                    // X.Id 5, then X_Id set to 8; X still has Id 5, the check skips it, and 8 is
                    // saved.
                    if (target != null && target.Id != 0 && _loadedReferences.TryGetValue(entity, out loaded)
                        && loaded.TryGetValue(reference.Key.Name, out loadedId) && loadedId == target.Id) continue;
                    SetKey(entity, reference.Value, target == null ? (long?)null : target.Id, ref dirty);
                }
                DomainObject parent;
                if (parents.TryGetValue(entity, out parent))
                {
                    var fk = EntityMap.Of(parent.GetType()).ForeignKeyIn(entity.GetType());
                    // The owner's id goes into the child's column that points at the owner's
                    // table.
                    if (fk != null) SetKey(entity, fk, parent.Id, ref dirty);
                }
            }
            finally { _loading--; }
            // The flag ends as it was unless SetKey changed a key, whatever the setters did to it
            // meanwhile.
            entity.IsDirty = dirty;
        }

        private static void SetKey(DomainObject entity, System.Reflection.PropertyInfo fk, long? id, ref bool dirty)
        {
            var current = fk.GetValue(entity);
            // Equal values need no write: null stays null, or the same number after conversion to
            // long.
            if (current == null ? id == null : id != null && Convert.ToInt64(current) == id.Value) return;
            // A key of a non-nullable type such as long cannot hold null, so clearing the
            // reference leaves the old id.
            if (id == null && Nullable.GetUnderlyingType(fk.PropertyType) == null && fk.PropertyType.IsValueType) return;
            var type = Nullable.GetUnderlyingType(fk.PropertyType) ?? fk.PropertyType;
            // ChangeType converts the long id to the key's own type, such as int.
            fk.SetValue(entity, id == null ? null : Convert.ChangeType(id.Value, type));
            dirty = true;
        }

        private List<KeyValuePair<string, object>> ColumnValues(DomainObject entity, EntityMap map)
        {
            var info = map.Info(Connection);
            // Only properties whose lowercased name is a column of the table are written; other
            // properties are skipped without notice, and enums are written as int.
            var values = map.Columns.Where(c => info.Columns.Contains(c.Name.ToLowerInvariant()))
                .Select(c => new KeyValuePair<string, object>(c.Name.ToLowerInvariant(), EntityMap.ToDb(c.GetValue(entity)))).ToList();
            // The discriminator column gets the class name unless a property already supplies it.
            if (info.Columns.Contains("discriminator") && values.All(v => v.Key != "discriminator")) values.Add(new KeyValuePair<string, object>("discriminator", entity.GetType().Name));
            return values;
        }

        private long Insert(DomainObject entity)
        {
            var map = EntityMap.Of(entity.GetType());
            var values = ColumnValues(entity, map);
            var p = new DynamicParameters();
            for (int i = 0; i < values.Count; i++) p.Add("p" + i, values[i].Value);
            // A row with no writable columns is inserted with default values; either form returns
            // the new id.
            var sql = values.Count == 0
                ? "insert into " + map.Table + " default values returning id"
                : "insert into " + map.Table + " (" + string.Join(", ", values.Select(v => v.Key)) + ") values ("
                  + string.Join(", ", values.Select((v, i) => "@p" + i)) + ") returning id";
            return Convert.ToInt64(Connection.ExecuteScalar(sql, p, _transaction));
        }

        private void Update(DomainObject entity)
        {
            var map = EntityMap.Of(entity.GetType());
            var values = ColumnValues(entity, map);
            // With no writable columns there is nothing to update.
            if (values.Count == 0) return;
            var p = new DynamicParameters();
            for (int i = 0; i < values.Count; i++) p.Add("p" + i, values[i].Value);
            p.Add("id", entity.Id);
            // Example: "update person set surname = @p0, firstname = @p1 where id = @id".
            Connection.Execute("update " + map.Table + " set " + string.Join(", ", values.Select((v, i) => v.Key + " = @p" + i))
                               + " where id = @id", p, _transaction);
        }

        #endregion
    }
}
