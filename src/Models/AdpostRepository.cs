/*
 * Reads and writes ads through one Entity Framework context per repository instance, saving after
 * each change so every write reaches the database before the method returns. Dispose releases that
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelteRo.Models
{
    public interface IAdpostRepository : IDisposable
    {
        IEnumerable<adpost> Show_Data();
        List<adpost> index_data();
        IEnumerable<adpost> Showmy_Ads(int uid);
        adpost get_data(string type);
        adpost Adpost_Data(int id);
        void save(adpost ad);
        void Edit(adpost ad);
        void Delete_obj(adpost ad);
    }

    public class AdpostRepository : IAdpostRepository
    {
        /// <summary>
        /// Protected so that AdminRepository queries the same context.
        /// </summary>
        protected Database1Entities3 db = new Database1Entities3();

        public IEnumerable<adpost> Show_Data()
        {
            return index_data();
        }

        public List<adpost> index_data()
        {
            return db.adposts.ToList();
        }

        public IEnumerable<adpost> Showmy_Ads(int uid)
        {
            return db.adposts.Where(a => a.Uid == uid).ToList();
        }

        public adpost get_data(string type)
        {
            // Gives the first ad of that type or null; when several ads share a type, no ordering
            // fixes which one is returned.
            return db.adposts.FirstOrDefault(a => a.Type == type);
        }

        public adpost Adpost_Data(int id)
        {
            return db.adposts.Find(id);
        }

        public void save(adpost ad)
        {
            db.adposts.Add(ad);
            db.SaveChanges();
        }

        public void Edit(adpost ad)
        {
            // Copies the incoming values onto the tracked row with the same Id, leaving the passed
            // object untracked; an Id with no row makes Find give null, and Entry then throws.
            db.Entry(db.adposts.Find(ad.Id)).CurrentValues.SetValues(ad);
            db.SaveChanges();
        }

        public void Delete_obj(adpost ad)
        {
            db.adposts.Remove(ad);
            db.SaveChanges();
        }

        public void Dispose()
        {
            db.Dispose();
        }
    }
}
