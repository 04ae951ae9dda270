using Autofac;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.Models.Repositories;
using EventCheckIn.Models;
using EventCheckIn.Services;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Rest;
using EventCheckIn.Services.Rest.Forms;

namespace EventCheckIn.ViewModels.Base
{
    public class DependencyBuilder : ContainerBuilder
    {
        /// <summary>
        /// Every registration is SingleInstance: one object per container, shared by all resolvers
        /// for the container's lifetime. SqliteRepository is registered as itself only, so it must
        /// be resolved by its class, not by an interface.
        /// </summary>
        public DependencyBuilder()
        {
            //-----------Repositories------------------
            RegisterType<CookiesRepository>().SingleInstance().As<ICookiesRepository>();
            RegisterType<OrgsRepository>().SingleInstance().As<IOrgsRepository>();
            RegisterType<EventsRepository>().SingleInstance().As<IEventsRepository>();
            RegisterType<AttendeesRepository>().SingleInstance().As<IAttendeesRepository>();
            RegisterType<UserRepository>().SingleInstance().As<IUserRepository>();
            RegisterType<WaiverRepository>().SingleInstance().As<IWaiverRepository>();

            //-----------Services------------------
            RegisterType<SqliteRepository>().SingleInstance();


            RegisterType<NavigationService>().SingleInstance().As<INavigationService>();
            // One context serves the whole app. EF Core contexts do not support overlapping
            // operations, so callers must not run queries on it concurrently.
            RegisterType<ApplicationContext>().SingleInstance().As<IApplicationContext>();

            //-----------API-------------------
            RegisterType<AdminApiService>().SingleInstance().As<IAdminApiService>();
            RegisterType<AuthApiService>().SingleInstance().As<IAuthApiService>();
            RegisterType<UserApiService>().SingleInstance().As<IUserApiService>();
            RegisterType<SearchApiService>().SingleInstance().As<ISearchApiService>();
            RegisterType<OrgsApiService>().SingleInstance().As<IOrgsApiService>();
            RegisterType<FormApiService>().SingleInstance().As<IFormApiService>();
            RegisterType<InvoiceApiService>().SingleInstance().As<IInvoiceApiService>();
            RegisterType<ProductsApiService>().SingleInstance().As<IProductsApiService>();
        }
    }
}
