/*
 * Checks that AddBaseModule wires up the ten base services. Each one must resolve by its interface
 * from a test host, and each interface must get exactly one registration with the lifetime passed
 * in.
 */
using Microsoft.Extensions.DependencyInjection;
using PriroLin.BaseApplication.Area;
using PriroLin.BaseApplication.BaseManage;
using PriroLin.BaseApplication.BaseManger;
using PriroLin.BaseApplication.Config;
using PriroLin.BaseApplication.DataItem;
using PriroLin.BaseApplication.Module;
using PriroLin.BaseApplication.ModuleButton;
using PriroLin.BaseApplication.Permission;
using PriroLin.BaseApplication.Role;
using System;
using System.Linq;
using Xunit;

namespace PriroLin.BaseApplication.Tests
{
    public class WiringTests
    {
        /// <summary>
        /// Both tests use this array, so a service added to the module but left out here is checked
        /// by neither.
        /// </summary>
        private static readonly Type[] Interfaces =
        {
            typeof(IAreaService), typeof(IDepartmentService), typeof(IOrganizeService), typeof(IRoleService), typeof(IConfigService),
            typeof(IDataItemService), typeof(IDataItemDetailService), typeof(IModuleService), typeof(IModuleButtonService), typeof(IAuthorizeService)
        };

        [Fact]
        public void EveryServiceResolvesByItsInterface()
        {
            using (var host = new Host())
            {
                foreach (var type in Interfaces)
                {
                    // GetRequiredService throws when no registration exists, so a missing service
                    // fails here before the type check.
                    Assert.IsAssignableFrom(type, host.Services.GetRequiredService(type));
                }
            }
        }

        [Theory]
        [InlineData(ServiceLifetime.Scoped)]
        [InlineData(ServiceLifetime.Singleton)]
        [InlineData(ServiceLifetime.Transient)]
        public void AddBaseModuleRegistersInTheLifetimeAsked(ServiceLifetime lifetime)
        {
            var services = new ServiceCollection();
            services.AddBaseModule(lifetime);
            foreach (var type in Interfaces)
            {
                // Assert.Single fails on zero or duplicate registrations of an interface, and
                // returns the one descriptor whose Lifetime is then compared.
                Assert.Equal(lifetime, Assert.Single(services, t => t.ServiceType == type).Lifetime);
            }
        }
    }
}
