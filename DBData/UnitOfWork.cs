/*
 * Holds one DbContext, and every repository it creates, its Dapper connection and Commit all use
 * that context. Changes staged through any of them are saved together by one Commit.
 */
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace DBData
{
    public class UnitOfWork<TContext> : IUnitOfWork<TContext> where TContext : DbContext
    {
        private readonly TContext Context;

        public UnitOfWork(TContext context)
        {
            Context = context;
        }

        public TContext GetDbContext()
        {
            return Context;
        }

        /// <summary>
        /// The context's own connection, so Dapper reads what EF has saved.
        /// </summary>
        public IDbConnection GetDapper()
        {
            return Context.Database.GetDbConnection();
        }

        public Repository<TContext, TEntity> Repository<TEntity>() where TEntity : class
        {
            // Each call builds a new repository object, but all of them wrap the same context.
            return new Repository<TContext, TEntity>(Context);
        }

        public int Commit()
        {
            return Context.SaveChanges();
        }
    }
}
