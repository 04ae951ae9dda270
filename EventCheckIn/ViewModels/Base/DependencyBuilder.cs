/*
 * Fills an Autofac ContainerBuilder with the app's repositories, services and REST API clients.
 * DependencyLocator builds its container from this builder. Every registration here is
 * SingleInstance, so each type is created once per container and shared by all consumers. Almost
 * every type is exposed only through its interface, so resolving it by its concrete class would
 * fail. SqliteRepository is the exception: it has no As clause, so it is resolvable only by its
 * own type.
 */
using Autofac;
using EventCheckIn.DAL.Contexts;
using EventCheckIn.DAL.Interfaces.Repositories;
using EventCheckIn.DAL.Models;
using EventCheckIn.DAL.Models.Repositories;
using EventCheckIn.Models;
using EventCheckIn.Services;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Rest;

namespace EventCheckIn.ViewModels.Base
{
    public class DependencyBuilder : ContainerBuilder
    {
        /// <summary>
        /// Registrations must all be in place before Build is called. Once the container is built,
        /// adding to this builder has no effect on it.
        /// </summary>
        public DependencyBuilder()
        {
            //-----------Repositories------------------
            this.RegisterType<CookiesRepository>().SingleInstance().As<ICookiesRepository>();
            this.RegisterType<OrgsRepository>().SingleInstance().As<IOrgsRepository>();
            this.RegisterType<EventsRepository>().SingleInstance().As<IEventsRepository>();
            this.RegisterType<AttendeesRepository>().SingleInstance().As<IAttendeesRepository>();
            this.RegisterType<UserRepository>().SingleInstance().As<IUserRepository>();
            this.RegisterType<WaiverRepository>().SingleInstance().As<IWaiverRepository>();

            //-----------Services------------------
            this.RegisterType<SqliteRepository>().SingleInstance();


            this.RegisterType<NavigationService>().SingleInstance().As<INavigationService>();
            // One shared ApplicationContext for the whole app, reached only through
            // IApplicationContext.
            this.RegisterType<ApplicationContext>().SingleInstance().As<IApplicationContext>();

            //-----------API-------------------
            this.RegisterType<AdminApiService>().SingleInstance().As<IAdminApiService>();
            this.RegisterType<AuthApiService>().SingleInstance().As<IAuthApiService>();
            this.RegisterType<UserApiService>().SingleInstance().As<IUserApiService>();
            this.RegisterType<SearchApiService>().SingleInstance().As<ISearchApiService>();
            this.RegisterType<OrgsApiService>().SingleInstance().As<IOrgsApiService>();
            this.RegisterType<FormApiService>().SingleInstance().As<IFormApiService>();
            this.RegisterType<InvoiceApiService>().SingleInstance().As<IInvoiceApiService>();
            this.RegisterType<ProductsApiService>().SingleInstance().As<IProductsApiService>();
        }
    }
}
