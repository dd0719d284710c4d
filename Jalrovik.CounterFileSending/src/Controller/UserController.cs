using System;
using System.DirectoryServices.Protocols;
using System.Net;
using Jalrovik.CounterFileSending.ValueObjects;
using log4net;

namespace Jalrovik.CounterFileSending.Controller
{
    public class UserController
    {
        internal static ILog logger = LogManager.GetLogger("cntrMntr.log");
        private static bool loginSuccessful = false;
        private const int LDAP_INVALID_CREDENTIALS = 49;
        public static bool LoginLdap(ref UserValue userValue)
        {
            try
            {
                int port = 0;
                int.TryParse(userValue.Port, out port);

                // Create the New instance of the NetworkCredential class and pass the credentials
                // through the constructor
                NetworkCredential nc = new NetworkCredential(userValue.UserDN, userValue.Password, userValue.Hostname);
                // Create the New instance of the LdapDirectoryIdentifier Class and pass the host, port 
                var ld = new LdapDirectoryIdentifier(userValue.Hostname, port);
                // Create the New instance of the LdapConnection Class and pass the ldap directory
                // identifier and network credentials 
                using (var connection = new LdapConnection(ld, nc))
                {
                    var requestTimeOut = new TimeSpan(0, 0, 0, 60);
                    // Encrypt/Decrypt the entire communication
                    connection.SessionOptions.Sealing = true;
                    connection.SessionOptions.Signing = true;
                    // Set the maximum amount of time that a client waits for a response 
                    // from the server for both synchronous and asynchronous requests.
                    connection.Timeout = requestTimeOut;

                    try
                    {
                        // Binds to the server using the credentials provided with the construction of the LdapConnection object.
                        // If an attempt is made to connect to a nonexistent directory using bound authentication,
                        // a LDAPException containing the error code – 49 (invalid credentials)  gets thrown
                        connection.Bind();
                    }
                    catch (LdapException)
                    {
                        loginSuccessful = false;
                        return false;
                    }

                    var searchRequest = new SearchRequest(
                                        userValue.Searchbase,
                                        "(&(objectClass=user)(objectClass=person)(admincount=1))", // The LDAP filter				
                                        System.DirectoryServices.Protocols.SearchScope.Subtree);

                    // Get the response from the server by passing the SearchRequest
                    var response = (SearchResponse)connection.SendRequest(searchRequest);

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

                        if (String.Compare(returnedSAM, userValue.UserDN, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            userValue.IsAdmin = 1;
                            break;
                        }
                        else if (String.Compare(returnedUPN, userValue.UserDN, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            userValue.IsAdmin = 1;
                            break;
                        }
                        else
                        {
                            userValue.IsAdmin = 0;
                        }
                    }

                    loginSuccessful = true;
                }
            }

            catch (Exception ex)
            {
                logger.Debug("UserController.LoginLdap() error: " + ex.ToString());
                loginSuccessful = false;
            }

            if (loginSuccessful)
            {
                return true;
            }
            else {
                return false;
            }
        }

        public bool CreateLdapDatFile(UserValue userValue)
        {
            bool success = true;            
            return success;
        }
    }
}
