/*
 * Serves the admin pages by checking an admin's name and password against the admins table and
 * listing ads through the inherited ad-repository queries.
 */
using System.Collections.Generic;
using System.Linq;

namespace MelteRo.Models
{
    public interface IAdminRepository
    {
        bool CheckUserName(string userName, string password);
        IEnumerable<adpost> show_ads();
        adpost Adpost_Data(int id);
        void Delete_obj(adpost ad);
    }

    /// <summary>
    /// Adpost_Data and Delete_obj are met by the inherited AdpostRepository methods, which also own
    /// the shared db context.
    /// </summary>
    public class AdminRepository : AdpostRepository, IAdminRepository
    {
        public bool CheckUserName(string userName, string password)
        {
            return db.admins.Any(a => a.UserName == userName && a.Password == password);
        }

        public IEnumerable<adpost> show_ads()
        {
            return Show_Data();
        }
    }
}
