/*
 * Gives typed access to one entity type over a DbContext supplied by the caller. Reads go through
 * Set<TEntity>(). Insert, Update and Delete only stage changes in the context's change tracker
 * until SaveChanges runs. Every repository built on the same context shares its tracked entities
 * and pending changes, so a save through any of them writes them all.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

namespace DBData
{
    /// <summary>
    /// Reads and writes one entity type through the unit of work's context; changes wait for
    /// SaveChanges or the unit of work's Commit.
    /// </summary>
    public class Repository<TContext, TEntity> where TContext : DbContext where TEntity : class
    {
        private readonly TContext Context;

        public Repository(TContext context)
        {
            Context = context;
        }

        public TContext GetDbContext()
        {
            return Context;
        }

        public IDbConnection GetDapper()
        {
            return Context.Database.GetDbConnection();
        }

        /// <summary>
        /// A null predicate returns every row.
        /// </summary>
        public IQueryable<TEntity> FindAll(Expression<Func<TEntity, bool>> predicate = null)
        {
            IQueryable<TEntity> query = Context.Set<TEntity>();
            // Where only composes the query, so callers can add filters, ordering or paging before
            // EF runs any SQL.
            return predicate == null ? query : query.Where(predicate);
        }

        /// <summary>
        /// DbSet.Find checks entities the context already tracks before it queries the database, so
        /// an entity staged by Insert is found by its key before it is saved.
        /// </summary>
        public TEntity Find(object keyValue)
        {
            return Context.Set<TEntity>().Find(keyValue);
        }

        public void Insert(TEntity entity)
        {
            Context.Set<TEntity>().Add(entity);
        }

        public void Update(TEntity entity)
        {
            Context.Set<TEntity>().Update(entity);
        }

        /// <summary>
        /// A key that matches no row does nothing rather than throwing.
        /// </summary>
        public void Delete(object keyValue)
        {
            var entity = Find(keyValue);
            if (entity != null)
            {
                Delete(entity);
            }
        }

        public void Delete(TEntity entity)
        {
            Context.Set<TEntity>().Remove(entity);
        }

        /// <summary>
        /// Returns the number of entries EF wrote, counted across every repository that shares this
        /// context.
        /// </summary>
        public int SaveChanges()
        {
            return Context.SaveChanges();
        }
    }
}
