// Stand-in for the framework's System.DirectoryServices.Protocols off Windows, where Mono's throws
// NotImplementedException. It holds only the members that LogUtils.User.Login and the counter
// sending's UserController.LoginLdap call, and it is no LDAP client: the directory is the file
// directory.ldif beside this assembly. Bind checks the host and the credential against it; a search
// returns the entries under its base that match every equality term of its "&" filter.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace System.DirectoryServices.Protocols
{
    public enum SearchScope
    {
        Base = 0,
        OneLevel = 1,
        Subtree = 2
    }

    public class LdapException : Exception
    {
        public LdapException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }

    public class LdapDirectoryIdentifier
    {
        public LdapDirectoryIdentifier(string server, int portNumber)
        {
            Servers = new[] { server };
            PortNumber = portNumber;
        }

        public string[] Servers { get; }
        public int PortNumber { get; }
    }

    public class LdapSessionOptions
    {
        public bool Sealing { get; set; }
        public bool Signing { get; set; }
    }

    public abstract class DirectoryRequest
    {
    }

    public abstract class DirectoryResponse
    {
    }

    public class SearchRequest : DirectoryRequest
    {
        /// <summary>
        /// Here attributeList is ignored, unlike the framework, which keeps it in Attributes so
        /// only those attributes come back. In this stub, every attribute but password is returned.
        /// </summary>
        public SearchRequest(string distinguishedName, string ldapFilter, SearchScope searchScope, params string[] attributeList)
        {
            DistinguishedName = distinguishedName;
            Filter = ldapFilter;
            Scope = searchScope;
        }

        public string DistinguishedName { get; set; }
        public object Filter { get; set; }
        public SearchScope Scope { get; set; }
    }

    public class DirectoryAttribute : ReadOnlyCollection<object>
    {
        internal DirectoryAttribute(string name, IList<object> values) : base(values)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class SearchResultAttributeCollection
    {
        private readonly Dictionary<string, DirectoryAttribute> attributes = new Dictionary<string, DirectoryAttribute>(StringComparer.OrdinalIgnoreCase);

        internal SearchResultAttributeCollection(IEnumerable<KeyValuePair<string, string>> values)
        {
            foreach (var group in values.GroupBy(v => v.Key, StringComparer.OrdinalIgnoreCase))
            {
                attributes[group.Key] = new DirectoryAttribute(group.Key, group.Select(v => (object)v.Value).ToList());
            }
        }

        /// <summary>
        /// The attribute of that name (any case), or null when the entry has none.
        /// </summary>
        public DirectoryAttribute this[string attributeName]
        {
            get { return attributes.TryGetValue(attributeName, out DirectoryAttribute attribute) ? attribute : null; }
        }
    }

    public class SearchResultEntry
    {
        internal SearchResultEntry(string distinguishedName, SearchResultAttributeCollection attributes)
        {
            DistinguishedName = distinguishedName;
            Attributes = attributes;
        }

        public string DistinguishedName { get; }
        public SearchResultAttributeCollection Attributes { get; }
    }

    public class SearchResultEntryCollection : ReadOnlyCollection<SearchResultEntry>
    {
        internal SearchResultEntryCollection(IList<SearchResultEntry> entries) : base(entries)
        {
        }
    }

    public class SearchResponse : DirectoryResponse
    {
        internal SearchResponse(IList<SearchResultEntry> entries)
        {
            Entries = new SearchResultEntryCollection(entries);
        }

        public SearchResultEntryCollection Entries { get; }
    }

    public class LdapConnection : IDisposable
    {
        private const int LDAP_INVALID_CREDENTIALS = 49;
        private const int LDAP_SERVER_DOWN = 81;
        private const int LDAP_FILTER_ERROR = 87;

        private readonly LdapDirectoryIdentifier identifier;
        private readonly NetworkCredential credential;

        public LdapConnection(LdapDirectoryIdentifier identifier, NetworkCredential credential)
        {
            this.identifier = identifier;
            this.credential = credential;
        }

        public LdapSessionOptions SessionOptions { get; } = new LdapSessionOptions();
        /// <summary>
        /// Timeout and the Sealing and Signing options are stored but never read here, unlike the
        /// framework, which applies them to the connection.
        /// </summary>
        public TimeSpan Timeout { get; set; }

        /// <summary>
        /// Succeeds when the host is one the directory answers for and an entry's account name
        /// (sAMAccountName), user principal name or dn, with its password, matches the credential.
        /// </summary>
        public void Bind()
        {
            List<List<KeyValuePair<string, string>>> blocks = ReadDirectory();
            if (!blocks.Any(block => Values(block, "host").Contains(identifier.Servers[0], StringComparer.OrdinalIgnoreCase)))
            {
                throw new LdapException(LDAP_SERVER_DOWN, "The LDAP server is unavailable.");
            }

            bool known = blocks.Any(block =>
                Values(block, "sAMAccountName").Concat(Values(block, "userPrincipalName")).Concat(Values(block, "dn")).Contains(credential.UserName, StringComparer.OrdinalIgnoreCase)
                && Values(block, "password").Contains(credential.Password));
            if (!known)
            {
                throw new LdapException(LDAP_INVALID_CREDENTIALS, "The supplied credential is invalid.");
            }
        }

        /// <summary>
        /// Answers a SearchRequest whose filter is one equality term or an "&amp;" of them; values
        /// compare without case, and an entry's password is never returned.
        /// </summary>
        public DirectoryResponse SendRequest(DirectoryRequest request)
        {
            SearchRequest search = (SearchRequest)request;
            string filter = (string)search.Filter;
            MatchCollection terms = Regex.Matches(filter, @"\(([^()=&|!]+)=([^()]*)\)");
            // Filters with '|' or '!' throw a filter error here, although a real server accepts
            // them.
            if (terms.Count == 0 || Regex.IsMatch(filter, @"[|!]") || (terms.Count > 1 && !filter.StartsWith("(&")))
            {
                throw new LdapException(LDAP_FILTER_ERROR, "The search filter is invalid.");
            }

            List<SearchResultEntry> found = new List<SearchResultEntry>();
            foreach (List<KeyValuePair<string, string>> block in ReadDirectory())
            {
                string dn = Values(block, "dn").FirstOrDefault();
                // Scope is never read in this stub, so Base, OneLevel and Subtree all return every
                // entry at or under the base. In the framework, Base gives only the base entry and
                // OneLevel only its children.
                bool underBase = dn != null && (dn.Equals(search.DistinguishedName, StringComparison.OrdinalIgnoreCase)
                    || dn.EndsWith("," + search.DistinguishedName, StringComparison.OrdinalIgnoreCase));
                // Each term is a plain case-insensitive equality, unlike LDAP, where "*" means
                // presence or a substring. For example, "(objectClass=*)" here matches only a
                // value that is literally "*".
                if (underBase && terms.Cast<Match>().All(term => Values(block, term.Groups[1].Value.Trim()).Contains(term.Groups[2].Value.Trim(), StringComparer.OrdinalIgnoreCase)))
                {
                    found.Add(new SearchResultEntry(dn, new SearchResultAttributeCollection(block.Where(v => !v.Key.Equals("password", StringComparison.OrdinalIgnoreCase)))));
                }
            }
            return new SearchResponse(found);
        }

        public void Dispose()
        {
        }

        private static IEnumerable<string> Values(List<KeyValuePair<string, string>> block, string name)
        {
            return block.Where(v => v.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Select(v => v.Value);
        }

        /// <summary>
        /// The blocks of directory.ldif, each a list of its "attribute: value" lines.
        /// </summary>
        private static List<List<KeyValuePair<string, string>>> ReadDirectory()
        {
            string file = Path.Combine(Path.GetDirectoryName(typeof(LdapConnection).Assembly.Location), "directory.ldif");
            List<List<KeyValuePair<string, string>>> blocks = new List<List<KeyValuePair<string, string>>> { new List<KeyValuePair<string, string>>() };
            foreach (string line in File.ReadAllLines(file))
            {
                int colon = line.IndexOf(':');
                if (line.Trim().Length == 0)
                {
                    blocks.Add(new List<KeyValuePair<string, string>>());
                }
                else if (!line.StartsWith("#") && colon > 0)
                {
                    blocks[blocks.Count - 1].Add(new KeyValuePair<string, string>(line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim()));
                }
            }
            return blocks;
        }
    }
}
