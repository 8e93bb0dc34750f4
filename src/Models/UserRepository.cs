/*
 * Keeps user accounts in a database context of its own, separate from the ad and comment
 * repositories, and saves each change at once. Lookups by name and password or by key give null
 * when nothing matches, so callers must check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelteRo.Models
{
    public interface IUserRepository : IDisposable
    {
        user First(string userName, string password);
        void save(user usr);
        bool CheckUserName(string userName);
        IEnumerable<user> Show_Data();
        user User_Data(int id);
        void Edit(user usr);
        void Remove(user usr);
    }

    public class UserRepository : IUserRepository
    {
        private Database1Entities3 db = new Database1Entities3();

        public user First(string userName, string password)
        {
            return db.users.FirstOrDefault(u => u.UserName == userName && u.Password == password);
        }

        public void save(user usr)
        {
            db.users.Add(usr);
            db.SaveChanges();
        }

        // true when the name is free
        public bool CheckUserName(string userName)
        {
            return !db.users.Any(u => u.UserName == userName);
        }

        public IEnumerable<user> Show_Data()
        {
            return db.users.ToList();
        }

        public user User_Data(int id)
        {
            return db.users.Find(id);
        }

        public void Edit(user usr)
        {
            // Update attaches usr and marks every property modified, so all columns are written;
            // if this context already tracks a different instance with the same key, such as one
            // loaded by User_Data, EF Core throws.
            db.users.Update(usr);
            db.SaveChanges();
        }

        public void Remove(user usr)
        {
            db.users.Remove(usr);
            db.SaveChanges();
        }

        public void Dispose()
        {
            db.Dispose();
        }
    }
}
