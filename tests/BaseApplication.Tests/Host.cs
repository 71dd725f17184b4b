using DBData;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using PriroLin.BaseApplication.Entity;
using PriroLin.BaseApplication.Stubs;
using System;

namespace PriroLin.BaseApplication.Tests
{
    /// <summary>
    /// The tests' signed-in account: an ordinary user unless a test makes it a system account.
    /// </summary>
    public class Account : IAccountService
    {
        public UserEntity Current { get; } = new UserEntity { UserId = "u-1", RealName = "Tester", OrganizeId = "org-1", RoleId = "role-1", CreateUserId = "admin", CreateUserName = "Admin" };
        public string UserId => Current.UserId;
        public bool IsSystem { get; set; }
    }

    /// <summary>
    /// Wires the services as a web host does, over a fresh stand-in database, in one request scope.
    /// </summary>
    public class Host : IDisposable
    {
        public readonly Account Account = new Account();
        private readonly SqlServerStandIn connection = new SqlServerStandIn();
        private readonly ServiceProvider provider;
        private IServiceScope scope;

        public Host()
        {
            var services = new ServiceCollection();
            services.AddDbContext<BaseContext>(o => o.UseSqlite(connection));
            services.AddScoped<IUnitOfWork<BaseContext>, UnitOfWork<BaseContext>>();
            services.AddSingleton<IAccountService>(Account);
            services.AddBaseModule();
            provider = services.BuildServiceProvider();
            scope = provider.CreateScope();
            Db.Database.EnsureCreated();
        }

        /// <summary>
        /// Starts the next request, with a context of its own, as a web host does.
        /// </summary>
        public void NewRequest()
        {
            scope.Dispose();
            scope = provider.CreateScope();
        }

        public IServiceProvider Services => scope.ServiceProvider;

        public BaseContext Db => Get<BaseContext>();

        public T Get<T>() => Services.GetRequiredService<T>();

        public void Dispose()
        {
            scope.Dispose();
            provider.Dispose();
            connection.Dispose();
        }
    }
}
