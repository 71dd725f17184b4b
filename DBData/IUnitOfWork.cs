using Microsoft.EntityFrameworkCore;
using System.Data;

namespace DBData
{
    /// <summary>
    /// One context per unit of work; its repositories and its Dapper connection share that
    /// context.
    /// </summary>
    public interface IUnitOfWork<TContext> where TContext : DbContext
    {
        TContext GetDbContext();

        IDbConnection GetDapper();

        Repository<TContext, TEntity> Repository<TEntity>() where TEntity : class;

        int Commit();
    }
}
