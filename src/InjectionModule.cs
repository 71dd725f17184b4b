/*
 * Registers classes from this assembly with dependency injection. It finds every type that is not
 * an interface and whose name ends in "Service", then registers that class under each interface it
 * implements, using one lifetime for all of them. A class with no interfaces is not registered at
 * all.
 */
using PriroLin.BaseApplication;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PriroLin.BaseApplication
{
    /// <summary>
    /// 依赖注入配置Service
    /// </summary>
    public static class InjectionModule
    {

        public static void AddBaseModule(this IServiceCollection services, ServiceLifetime serviceLifetime = ServiceLifetime.Scoped)
        {
            // The default Scoped lifetime gives one instance per scope, for example one per web
            // request.
            List<Type> tlist = new List<Type>();
            //加载本程序集中所有的Service
            List<Type> modules = Assembly.GetExecutingAssembly().GetTypes().Where(t => t.Name.EndsWith("Service") && !t.IsInterface).ToList();

            if (modules != null && modules.Count() > 0)
            {
                tlist.AddRange(modules);
            }
            //一个对象可以继承多个接口
            Dictionary<Type, Type[]> dlist = new Dictionary<Type, Type[]>();
            // Maps each class to its interfaces, so that UserService implementing IUserService is
            // registered as AddScoped(typeof(IUserService), typeof(UserService)).
            foreach (var t in tlist)
            {
                // GetInterfaces also returns inherited interfaces, so the class is registered
                // under base interfaces as well.
                Type[] typeArr = t.GetInterfaces();
                dlist.Add(t, typeArr);
            }
            if (dlist.Keys.Count() > 0)
            {
                foreach (var v in dlist.Keys)
                {
                    // If two classes implement the same interface, each one adds a registration:
                    // resolving a single instance gives the last one, and IEnumerable gives both.
                    foreach (var item in dlist[v])
                    {
                        switch (serviceLifetime)
                        {
                            case ServiceLifetime.Scoped:
                                services.AddScoped(item, v);
                                break;
                            case ServiceLifetime.Singleton:
                                services.AddSingleton(item, v);
                                break;
                            case ServiceLifetime.Transient:
                                services.AddTransient(item, v);
                                break;
                        }
                    }

                }

            }
        }
    }
}
