/*
 * On start, registers Web API configuration, global MVC filters and the URL routes; on shutdown,
 * calls NinjectWebCommon.Stop.
 */
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using MelteRo.App_Start;

namespace MelteRo
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            WebApiConfig.Register(GlobalConfiguration.Configuration);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }

        protected void Application_End()
        {
            NinjectWebCommon.Stop();
        }
    }
}
