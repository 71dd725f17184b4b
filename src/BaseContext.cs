/*
 * An Entity Framework Core context that exposes one DbSet for each entity type in the application,
 * from areas and organizations to logs and configuration. It adds no model configuration of its
 * own, so tables and keys follow EF Core conventions or the entities' own attributes. The caller
 * supplies the database provider and connection through the options.
 */
using PriroLin.BaseApplication.Entity;
using Microsoft.EntityFrameworkCore;

namespace PriroLin.BaseApplication
{
    public class BaseContext : DbContext
    {
        /// <summary>
        /// Options are typed to BaseContext so that dependency injection can supply this context's
        /// own configuration; the base constructor applies the provider and connection string.
        /// </summary>
        public BaseContext(DbContextOptions<BaseContext> options):
            base(options)
        {
        }

        /// <summary>
        /// Each set is named after its entity type, and by EF Core convention that property name
        /// becomes the default table name.
        /// </summary>
        public DbSet<AreaEntity> AreaEntity
        {
            get;
            set;
        }

        public DbSet<OrganizeEntity> OrganizeEntity
        {
            get;
            set;
        }

        public DbSet<RoleEntity> RoleEntity
        {
            get;
            set;
        }

        public DbSet<UserEntity> UserEntity
        {
            get;
            set;
        }

        public DbSet<ModuleEntity> ModuleEntity
        {
            get;
            set;
        }

        public DbSet<ModuleButtonEntity> ModuleButtonEntity
        {
            get;
            set;
        }

        public DbSet<UserRelationEntity> UserRelationEntity
        {
            get;
            set;
        }

        public DbSet<DataItemEntity> DataItemEntity
        {
            get;
            set;
        }

        public DbSet<DataItemDetailEntity> DataItemDetailEntity
        {
            get;
            set;
        }

        public DbSet<AuthorizeEntity> AuthorizeEntity
        {
            get;
            set;
        }

        public DbSet<AuthorizeDataEntity> AuthorizeDataEntity
        {
            get;
            set;
        }

        public DbSet<DepartmentEntity> DepartmentEntity
        {
            get;
            set;
        }

        public DbSet<LogEntity> LogEntity
        {
            get;
            set;
        }

        public DbSet<ConfigEntity> ConfigEntity
        {
            get;
            set;
        }

    }
}
