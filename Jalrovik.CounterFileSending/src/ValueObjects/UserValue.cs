/*
 * Connection and login data for the LDAP check in UserController.LoginLdap, which parses Port as
 * an integer and uses 0 when it is not numeric.
 */
using System;

namespace Jalrovik.CounterFileSending.ValueObjects
{
    [Serializable]
    public class UserValue
    {
        public enum eUserType
        {
            User = 0,
            Admin = 1
        };

        public string Hostname { get; set; }
        public string Port { get; set; }
        public string UserDN { get; set; }
        public string Password { get; set; }
        public string Searchbase { get; set; }
        /// <summary>
        /// LoginLdap writes 1 or 0 here, matching the eUserType values Admin and User; ToString
        /// masks Password.
        /// </summary>
        public int IsAdmin { get; set; }

        public override string ToString()
        {
            return "User.Hostname = " + Hostname + "\n"
                   + "User.Port = " + Port + "\n"
                   + "User.UserDN = " + UserDN + "\n"
                   + "User.Password = ********\n"
                   + "User.Searchbase = " + Searchbase + "\n"
                   + "User.IsAdmin = " + IsAdmin.ToString();
        }

    }
}
