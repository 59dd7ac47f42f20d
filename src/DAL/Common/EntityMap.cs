using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using Dapper;
using IS.DaldeNia.Platform.Core.Data;
using Npgsql;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// How a DomainObject class maps to PostgreSQL: table = [Table] name or the topmost class below DomainObject
    /// (a class hierarchy shares one table and tells its classes apart by a "discriminator" column holding the
    /// class name), column = property of a simple type, reference = property X of a DomainObject type with a
    /// foreign key property X_Id (or, without X_Id, the target's &lt;OwnerTable&gt;_Id), collection = property of a
    /// DomainObject element type whose rows carry &lt;OwnerTable&gt;_Id.
    /// </summary>
    internal sealed class EntityMap
    {
        private static readonly ConcurrentDictionary<Type, EntityMap> Maps = new ConcurrentDictionary<Type, EntityMap>();
        private static readonly ConcurrentDictionary<string, Dictionary<string, TableInfo>> Schemas = new ConcurrentDictionary<string, Dictionary<string, TableInfo>>();

        internal sealed class TableInfo
        {
            public bool IsView;
            public HashSet<string> Columns = new HashSet<string>();
        }

        public Type Type;
        public string Table;
        public Type Root;
        public List<PropertyInfo> Columns;
        public List<KeyValuePair<PropertyInfo, PropertyInfo>> References; // navigation, its X_Id (null: inverse one-to-one)
        public List<PropertyInfo> Collections;

        public static EntityMap Of(Type type)
        {
            return Maps.GetOrAdd(type, t => new EntityMap(t));
        }

        private EntityMap(Type type)
        {
            Type = type;
            Root = type;
            while (Root.BaseType != null && Root.BaseType != typeof(DomainObject) && typeof(DomainObject).IsAssignableFrom(Root.BaseType))
                Root = Root.BaseType;
            var table = type.GetCustomAttribute<TableAttribute>(true);
            Table = (table != null ? table.Name : Root.Name).ToLowerInvariant();
            var props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.Name != "IsDirty").ToList();
            Columns = props.Where(p => p.Name != "Id" && IsSimple(p.PropertyType) && p.GetCustomAttribute<NotMappedAttribute>() == null).ToList();
            References = props.Where(p => typeof(DomainObject).IsAssignableFrom(p.PropertyType))
                .Select(p => new KeyValuePair<PropertyInfo, PropertyInfo>(p, type.GetProperty(p.Name + "_Id")))
                .Where(r => r.Value != null || ForeignKeyIn(r.Key.PropertyType) != null).ToList();
            Collections = props.Where(p => ElementType(p.PropertyType) != null && ForeignKeyIn(ElementType(p.PropertyType)) != null).ToList();
        }

        /// <summary>The property of <paramref name="child"/> that points at a row of this class's table.</summary>
        public PropertyInfo ForeignKeyIn(Type child)
        {
            var names = new List<string> { Table + "_id" };
            for (var t = Type; t != null && t != typeof(DomainObject); t = t.BaseType) names.Add(t.Name.ToLowerInvariant() + "_id");
            return names.Select(n => child.GetProperties().FirstOrDefault(p => p.Name.ToLowerInvariant() == n)).FirstOrDefault(p => p != null);
        }

        public static Type ElementType(Type type)
        {
            if (type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type)) return null;
            var e = type.IsGenericType ? type.GetGenericArguments()[0] : null;
            return e != null && typeof(DomainObject).IsAssignableFrom(e) ? e : null;
        }

        public static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
                   || t == typeof(Guid) || t == typeof(byte[]) || t == typeof(TimeSpan);
        }

        public TableInfo Info(NpgsqlConnection connection)
        {
            var schema = Schemas.GetOrAdd(connection.ConnectionString, _ =>
            {
                var result = new Dictionary<string, TableInfo>();
                foreach (var row in connection.Query(
                    @"select c.table_name as t, c.column_name as c, tb.table_type as k from information_schema.columns c
                      join information_schema.tables tb on tb.table_schema = c.table_schema and tb.table_name = c.table_name
                      where c.table_schema = current_schema()"))
                {
                    TableInfo info;
                    if (!result.TryGetValue((string)row.t, out info)) result[(string)row.t] = info = new TableInfo { IsView = (string)row.k == "VIEW" };
                    info.Columns.Add((string)row.c);
                }
                return result;
            });
            TableInfo found;
            // A class without a table (a row of an ad hoc query) is read like a view and never written.
            return schema.TryGetValue(Table, out found) ? found : new TableInfo { IsView = true };
        }

        public static void ForgetSchema(string connectionString)
        {
            Dictionary<string, TableInfo> removed;
            Schemas.TryRemove(connectionString, out removed);
        }

        public bool HasDiscriminator(NpgsqlConnection connection)
        {
            return Info(connection).Columns.Contains("discriminator");
        }

        /// <summary>Names of the concrete classes a query for this type may return (for the discriminator filter).</summary>
        public string[] ConcreteNames()
        {
            return Type.Assembly.GetTypes().Where(t => Type.IsAssignableFrom(t) && !t.IsAbstract).Select(t => t.Name).ToArray();
        }

        public Type Resolve(string discriminator)
        {
            if (discriminator == Type.Name) return Type;
            return Type.Assembly.GetTypes().FirstOrDefault(t => t.Name == discriminator && Type.IsAssignableFrom(t) && !t.IsAbstract) ?? Type;
        }

        /// <summary>select * over the table, limited to this class and its subclasses when the table is shared.</summary>
        public string SelectSql(NpgsqlConnection connection, out object param)
        {
            param = null;
            if (Type != Root && HasDiscriminator(connection))
            {
                param = new { discriminators = ConcreteNames() };
                return "select * from " + Table + " where discriminator = any(@discriminators)";
            }
            return "select * from " + Table + " where true";
        }

        public static object ToDb(object value)
        {
            if (value != null && value.GetType().IsEnum) return Convert.ToInt32(value);
            return value;
        }
    }
}
