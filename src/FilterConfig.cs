/*
 * Registers HandleErrorAttribute globally, so unhandled action exceptions can use the shared error
 * view.
 */
using System.Web.Mvc;

namespace MelteRo
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
