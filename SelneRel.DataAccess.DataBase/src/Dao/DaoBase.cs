using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;
using System.Data.Entity;

namespace SelneRel.DataAccess.DataBase.Dao
{
    /// <summary>
    /// Generic data-access object that maps business objects of type T to stored entities of type
    /// TEntity. Each public call opens its own short-lived context on the shared connection, so
    /// nothing stays tracked between calls.
    /// </summary>
    public class DaoBase<T, TEntity> : IDao<T> where T : class, IBusinessObject, new() where TEntity : class, IEntity, new()
    {
        protected readonly DbConnection DbConnection;

        /// <summary>
        /// The context factory as a member, for the DAOs that call this.DbContextFactory; it hands
        /// out the same configured contexts as the static DbContextFactory.
        /// </summary>
        protected ContextFactory DbContextFactory { get; } = new ContextFactory();

        protected sealed class ContextFactory
        {
            public TaxDbContext CreateContext(DbConnection connection) => DataBase.DbContextFactory.CreateContext(connection);
        }

        /// <summary>
        /// Gets the mapper.
        /// </summary>
        public Mapper<T, TEntity> Mapper { get; private set;}
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DaoBase" /> class.
        /// </summary>
        /// <param name="dbConnection">The db connection.</param>
        public DaoBase(DbConnection dbConnection)
        {
            DbConnection = dbConnection;
            // The mapper is fetched once per DAO and reused in both directions: item to entity on
            // save, and entity to item on load.
            Mapper = MapperFactory.Instance.GetMapper<T, TEntity>();
        }

        /// <summary>
        /// Creates the item.
        /// </summary>
        /// <returns></returns>
        public T CreateItem()
        {
            using (var context = DbContextFactory.CreateContext(DbConnection))
            {
                // The entity is created through the set rather than with new, so the item starts
                // with whatever defaults the context gives a fresh entity.
                var t = context.Set<TEntity>().Create();
                var item = new T();
                Mapper.Map(t, item);
                return item;
            }
        }
        
        /// <summary>
        /// Saves the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="System.ArgumentNullException">item</exception>
        public void SaveItem(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            using (var context = DbContextFactory.CreateContext(DbConnection))
            {
                TEntity entity;
                // An Id of zero or below marks an item that has never been stored, so it is
                // inserted. A positive Id is treated as an existing row and updated.
                if (item.Id <= 0)
                {
                    entity = context.Set<TEntity>().Create();
                    Mapper.Map(item, entity);
                    context.Set<TEntity>().Add(entity);
                    context.SaveChanges();
                }
                else
                {
                    // An entity already tracked by this context is reused, because attaching a
                    // second instance with the same key would fail. SingleOrDefault throws if two
                    // tracked entities share the Id.
                    var local = context.Set<TEntity>().Local.SingleOrDefault(w => w.Id == item.Id);
                    if (local != null)
                    {
                        Mapper.Map(item, local);
                        entity = local;
                    }
                    else
                    {
                        entity = context.Set<TEntity>().Create();
                        Mapper.Map(item, entity);
                        context.Set<TEntity>().Attach(entity);
                        // The entity is attached as Modified without being loaded first, so every
                        // mapped column is written. If no row has this Id, SaveChanges fails
                        // instead of inserting.
                        context.Entry(entity).State = EntityState.Modified;
                    }
                    context.SaveChanges();
                }
                // Mapping back after SaveChanges copies store-generated values into the caller's
                // item, including the new Id after an insert.
                Mapper.Map(entity, item);
            }
        }

        /// <summary>
        /// Saves multiple items in a batched maneer. Note that this method is much cheaper in terms of
        /// io operations than several calls to SaveItem().
        /// </summary>
        /// <param name="items">The items.</param>
        /// <exception cref="System.ArgumentNullException">items</exception>
        public void SaveItems(ICollection<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }
            // batch the calls to the db (this limits the biggest sql statement issued by context.SaveChanges() to a sane size)
            var batches = items.Batch(100);

            foreach (var batch in batches)
            {
                using (var context = DbContextFactory.CreateContext(DbConnection))
                {
                    var workOrderSet = context.Set<TEntity>();
                    List<KeyValuePair<T, TEntity>> workOrderKvps = new List<KeyValuePair<T, TEntity>>();

                    var workOrderEntitiesToAdd = new List<TEntity>();
                    // New items are collected and added with one AddRange call rather than one Add
                    // per item.
                    foreach (T item in batch.Where(item => item.Id <= 0))
                    {
                        TEntity entity = workOrderSet.Create();
                        Mapper.Map(item, entity);
                        workOrderEntitiesToAdd.Add(entity);
                        // Each pair keeps the caller's item linked to its entity, so ids generated
                        // on insert can be copied back after SaveChanges.
                        workOrderKvps.Add(new KeyValuePair<T, TEntity>(item, entity));
                    }
                    workOrderSet.AddRange(workOrderEntitiesToAdd);

                    foreach (T modifiedItem in batch.Where(item => item.Id > 0))
                    {
                        // As in SaveItem, an entity already tracked is reused to avoid a
                        // duplicate-key attach.
                        TEntity entity = context.Set<TEntity>().Local.SingleOrDefault(w => w.Id == modifiedItem.Id);
                        if (entity != null)
                        {
                            Mapper.Map(modifiedItem, entity);
                        }
                        else
                        {
                            entity = workOrderSet.Create();
                            Mapper.Map(modifiedItem, entity);

                            workOrderSet.Attach(entity);
                            context.Entry(entity).State = EntityState.Modified;
                        }
                        workOrderKvps.Add(new KeyValuePair<T, TEntity>(modifiedItem, entity));
                    }

                    context.SaveChanges();

                    // Mapping happens only after SaveChanges has succeeded, so the items are left
                    // unchanged if the batch throws.
                    workOrderKvps.ForEach(kvp => Mapper.Map(kvp.Value, kvp.Key));
                }
            }
        }
        
        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <exception cref="System.ArgumentNullException">item</exception>
        public void DeleteItem(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            using (var context = DbContextFactory.CreateContext(DbConnection))
            {
                // find the entity by id
                TEntity entityToDelete = context.Set<TEntity>().Find(item.Id);
                if (entityToDelete != null)
                {
                    // delete the entity
                    context.Set<TEntity>().Remove(entityToDelete);
                    context.SaveChanges();
                }
                // note if entityToDelete is null, we silently ignore the delete
            }
        }

        /// <summary>
        /// Deletes the items in a batched maneer. Note that this method is much cheaper in terms of
        /// io operations than several calls to DeleteItem().
        /// </summary>
        /// <param name="ids">The ids.</param>
        public void DeleteItems(ICollection<int> ids)
        {
            // All ids are deleted in one context and one SaveChanges, with no batching. An empty
            // collection issues no statement.
            using (var context = DbContextFactory.CreateContext(DbConnection))
            {
                foreach (var id in ids)
                {
                    // Stub entities holding only the Id are marked Deleted without being loaded.
                    // An id with no matching row affects nothing, which EF reports as an error,
                    // and the whole call fails.
                    var entity = new TEntity {Id = id};
                    context.Entry(entity).State = EntityState.Deleted;
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="id">The id of the item.</param>
        /// <returns></returns>
        public T GetItem(int id)
        {
            using (var context = DbContextFactory.CreateContext(DbConnection))
            {
                TEntity item = context.Set<TEntity>().Find(id);
                // A missing row returns null rather than throwing.
                if (item == null)
                {
                    return null;
                }
                var tItem = new T();
                Mapper.Map(item, tItem);
                return tItem;
            }
        }
        
        /// <summary>
        /// Gets all items.
        /// </summary>
        /// <returns>The collection of all itmes.</returns>
        public IEnumerable<T> GetItems()
        {
            using (var context = DbContextFactory.CreateContext(DbConnection))
            {
                var ret = new List<T>();
                // Every row of the table is loaded and mapped, with no filtering or paging.
                foreach(var item in context.Set<TEntity>())
                {
                    var tItem = new T();
                    Mapper.Map(item, tItem);
                    ret.Add(tItem);
                }

                return ret;
            }
        }

        /// <summary>
        /// Gets the items for the given ids
        /// </summary>
        /// <param name="ids">The ids.</param>
        /// <returns></returns>
        public IEnumerable<T> GetItems(IEnumerable<int> ids)
        {
            using (var context = DbContextFactory.CreateContext(DbConnection))
            {
                // Contains is translated into an IN list. Ids that do not exist are skipped, so
                // the result can be shorter than the input, and an empty id list gives an empty
                // result.
                return GetItems(context.Set<TEntity>().Where(p => ids.Contains(p.Id)));
            }
        }
        
        /// <summary>
        /// Maps the given entities to items.
        /// </summary>
        /// <returns>The collection of the mapped itmes.</returns>
        protected IEnumerable<T> GetItems(IEnumerable<TEntity> entities)
        {
            if (entities == null)
            {
                throw new ArgumentNullException("entities");
            }
            var ret = new List<T>();
            foreach (var entity in entities)
            {
                var tItem = new T();
                Mapper.Map(entity, tItem);
                ret.Add(tItem);
            }
            return ret;
        }
    }
}
