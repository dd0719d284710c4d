/*
 * Holds the LDAP connection fields entered for an administrator and checks them. ValidateInputs
 * only tests that the five text fields of the user it is given are non-empty, and Login binds with
 * those fields and then searches the directory for administrator accounts. Login reports its
 * outcome in two places: IsLoginOK on the instance it is called on, and IsAdmin on the user passed
 * in, so a caller that passes the same object reads both from one place. Login does not check for
 * empty fields itself; an empty Port simply parses to 0.
 */
using System;
using System.DirectoryServices.Protocols;
using System.Net;

namespace LogUtils
{
    /// <summary>
    /// LDAP login of the administrator who changes the settings.
    /// </summary>
    [Serializable]
    public class User
    {
        public string Hostname { get; set; }
        public string Port { get; set; }
        public string UserDN { get; set; }
        public string Password { get; set; }
        public string Searchbase { get; set; }
        /// <summary>
        /// 1 when the user is an administrator
        /// </summary>
        public int IsAdmin { get; set; }
        /// <summary>
        /// Set only by Login: false after a rejected bind or any other exception, true once the
        /// search has run, whatever IsAdmin became.
        /// </summary>
        public bool IsLoginOK { get; set; }

        /// <summary>
        /// Returns true when every field is filled.
        /// </summary>
        public bool ValidateInputs(User user)
        {
            // The parameter is checked, not this instance; a null or empty value in any of the
            // five fields gives false, while IsAdmin and IsLoginOK play no part.
            return !(string.IsNullOrEmpty(user.Hostname)
                || string.IsNullOrEmpty(user.Port)
                || string.IsNullOrEmpty(user.UserDN)
                || string.IsNullOrEmpty(user.Password)
                || string.IsNullOrEmpty(user.Searchbase));
        }

        /// <summary>
        /// Binds to the LDAP server with the given user and searches the administrators under its
        /// search base. Sets the given user's IsAdmin and this user's IsLoginOK.
        /// </summary>
        public void Login(User user)
        {
            try
            {
                int port = 0;
                // An empty or non-numeric Port leaves port at 0, since TryParse sets it to 0 on
                // failure.
                int.TryParse(user.Port, out port);

                // The host name is also passed as the credential's domain.
                NetworkCredential nc = new NetworkCredential(user.UserDN, user.Password, user.Hostname);
                var ld = new LdapDirectoryIdentifier(user.Hostname, port);
                using (var connection = new LdapConnection(ld, nc))
                {
                    // Encrypt/Decrypt the entire communication
                    connection.SessionOptions.Sealing = true;
                    connection.SessionOptions.Signing = true;
                    // Each request on the connection may take up to 60 seconds.
                    connection.Timeout = new TimeSpan(0, 0, 0, 60);

                    try
                    {
                        // A wrong user or password throws LdapException 49 (invalid credentials)
                        connection.Bind();
                    }
                    catch (LdapException)
                    {
                        // Returning here skips the search, so the given user's IsAdmin keeps
                        // whatever value it had before.
                        IsLoginOK = false;
                        return;
                    }

                    var searchRequest = new SearchRequest(
                                        user.Searchbase,
                                        "(&(objectClass=user)(objectClass=person)(admincount=1))",
                                        System.DirectoryServices.Protocols.SearchScope.Subtree);

                    // A failing search throws into the outer handler, which reports IsLoginOK
                    // false.
                    var response = (SearchResponse)connection.SendRequest(searchRequest);

                    // Reset before scanning so a user no longer found among the administrators
                    // does not keep IsAdmin 1 from an earlier call.
                    user.IsAdmin = 0;
                    foreach (SearchResultEntry entry in response.Entries)
                    {
                        var returnedSAM = "";
                        var returnedUPN = "";

                        if (entry.Attributes["samaccountname"] != null)
                        {
                            returnedSAM = entry.Attributes["samaccountname"][0].ToString();
                        }

                        if (entry.Attributes["userprincipalname"] != null)
                        {
                            returnedUPN = entry.Attributes["userprincipalname"][0].ToString();
                        }

                        // UserDN must equal the first value of either attribute, case ignored; for
                        // example UserDN "admin1" matches a samaccountname of "Admin1". The loop
                        // stops at the first match.
                        if (String.Compare(returnedSAM, user.UserDN, StringComparison.CurrentCultureIgnoreCase) == 0
                            || String.Compare(returnedUPN, user.UserDN, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            user.IsAdmin = 1;
                            break;
                        }
                    }

                    // True even when no administrator matched; IsAdmin, not this flag, tells
                    // whether the user may change settings.
                    IsLoginOK = true;
                }
            }
            catch (Exception)
            {
                IsLoginOK = false;
            }
        }
    }
}
