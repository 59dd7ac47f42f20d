/*
 * Generic data access for one entity class over a UnitOfWork. Queries take EntityMap's select for
 * T, add a condition and an order, and run through the unit, so rows the unit already tracks come
 * back as the same objects. Create and Delete only register objects with the unit; nothing reaches
 * the database until SaveChanges. DAOs built over one unit share its cache and commit together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>Base of every DAO: reads and writes one entity class through a shared UnitOfWork.</summary>
    public abstract class AbstractDAO<T> where T : DomainObject
    {
        /// <summary>
        /// Public and shared: every DAO built over this unit sees the same identity map and pending
        /// changes.
        /// </summary>
        public UnitOfWork _unitOfWork;

        protected AbstractDAO(UnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>select * over T's table (limited to T in a shared table), ending in a WHERE clause to extend with "and ...".</summary>
        protected string Select(out DynamicParameters param)
        {
            object discriminators;
            var sql = EntityMap.Of(typeof(T)).SelectSql(_unitOfWork.Connection, out discriminators);
            param = new DynamicParameters(discriminators);
            return sql;
        }

        /// <summary>Rows of T matching <paramref name="where"/> (SQL with @parameters), ordered by <paramref name="orderBy"/>.</summary>
        protected List<T> Where(string where, object param = null, string orderBy = "id")
        {
            DynamicParameters p;
            var sql = Select(out p);
            if (param != null) p.AddDynamicParams(param);
            // Example: Where("id = @id", new { id }, null) on a root class runs "select * from t
            // where true and (id = @id)" without order by; the parentheses keep an "or" inside the
            // condition from escaping the discriminator filter.
            return _unitOfWork.Query<T>(sql + (string.IsNullOrEmpty(where) ? "" : " and (" + where + ")") + (orderBy == null ? "" : " order by " + orderBy), p);
        }

        public virtual List<T> GetAll()
        {
            return Where(null);
        }

        public virtual T GetById(long id)
        {
            var entity = GetByIdOrNull(id);
            // Raised when neither the unit's cache nor the database has the row.
            if (entity == null) throw new InvalidOperationException(string.Format("Запись «{0}» с Id = {1} не найдена.", typeof(T).Name, id));
            return entity;
        }

        public T GetByIdOrNull(long id)
        {
            // The cache is checked first, so an object already read by this unit comes back with
            // its unsaved edits and no query is run.
            return GetLocalById(id) ?? Where("id = @id", new { id }, null).FirstOrDefault();
        }

        public virtual T Create()
        {
            // The new object has Id 0, so Add queues it for insert on the next SaveChanges and
            // gives it the lazy loader.
            return _unitOfWork.Add(Activator.CreateInstance<T>());
        }

        public void SaveChanges()
        {
            _unitOfWork.SaveChanges();
        }

        public void Delete(T entity)
        {
            // Only registers the deletion; a never-saved object is just detached, and a saved one
            // is deleted at SaveChanges.
            _unitOfWork.Remove(entity);
        }

        public void DeleteAndCommit(T entity)
        {
            _unitOfWork.Remove(entity);
            _unitOfWork.SaveChanges();
        }

        public void DeleteAndCommit(long id)
        {
            // Throws through GetById when the id is unknown, before anything is marked for
            // removal.
            DeleteAndCommit(GetById(id));
        }

        public void DeleteFromLocal(T entity)
        {
            if (entity != null) _unitOfWork.Detach(entity);
        }

        public void Load()
        {
            // Runs no query: it drops the unchanged cached rows of T's table, so the next read
            // loads them again.
            _unitOfWork.Evict(typeof(T));
        }

        public bool IsLocal(long id)
        {
            return _unitOfWork.IsLocal(typeof(T), id);
        }

        public T GetLocalById(long id)
        {
            return (T)_unitOfWork.GetLocal(typeof(T), id);
        }

        public EntityValidationResult Validate(T entity)
        {
            // Checks only [Required] properties; SaveChanges runs the same check when the unit
            // validates on save.
            return EntityValidationResult.Of(entity);
        }
    }
}
