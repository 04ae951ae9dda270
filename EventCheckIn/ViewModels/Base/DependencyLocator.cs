/*
 * Holds the app-wide Autofac container in a static field, so any code can resolve from it.
 * Constructing an instance builds the container; building again replaces it.
 */
using Autofac;
using EventCheckIn.Services.Interfaces;
using EventCheckIn.Services.Rest;

namespace EventCheckIn.ViewModels.Base
{
    public class DependencyLocator
    {
        #region --Private fields --

        private static ICookieService _cookieService;

        #endregion

        #region --Public properties --

        /// <summary>
        /// Created lazily on first access, outside the container, and reused afterwards.
        /// </summary>
        public static ICookieService CookieService => _cookieService ?? (_cookieService = new CookieService());

        #endregion

        #region -- Constructor --

        public DependencyLocator(ContainerBuilder builder)
        {
            // Overwrites the static Container, so every later Resolve call in the app uses the
            // newest build.
            Container = builder.Build();
        }

        public static IContainer Container;

        /// <summary>
        /// Stays null until an instance has been constructed, so calls made before then fail.
        /// </summary>
        public static T Resolve<T>() where T : class
        {
            return Container.Resolve<T>();
        }

        #endregion
    }
}
