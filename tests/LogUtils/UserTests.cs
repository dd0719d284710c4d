/*
 * Each test builds an entered User and passes it to Login on a separate session User. IsLoginOK is
 * set on the session, while IsAdmin is set on the entered object. ValidateInputs checks that every
 * field is filled.
 */
using LogUtils;
using Xunit;

namespace Tests.LogUtils
{
    /// <summary>
    /// Logs in against the directory stand-in's directory.ldif (stubs/System.DirectoryServices.Protocols).
    /// </summary>
    public class UserTests
    {
        private static User Entered(string name, string password)
        {
            // Every field is set here, so ValidateInputs passes unless a test clears one.
            return new User { Hostname = "localhost", Port = "389", UserDN = name, Password = password, Searchbase = "DC=example,DC=local" };
        }

        [Fact]
        public void AnAdministratorLogsInAsAdministrator()
        {
            User session = new User();
            User entered = Entered("logadmin@example.local", "admin-pass");

            session.Login(entered);

            Assert.True(session.IsLoginOK);
            Assert.Equal(1, entered.IsAdmin);

            // The bare account name, without the domain suffix, also logs in as administrator.
            User byAccountName = Entered("logadmin", "admin-pass");
            session.Login(byAccountName);
            Assert.Equal(1, byAccountName.IsAdmin);
        }

        [Fact]
        public void APlainUserIsNoAdministratorAndAWrongPasswordFails()
        {
            User session = new User();
            User plain = Entered("loguser", "user-pass");
            session.Login(plain);
            Assert.True(session.IsLoginOK);
            Assert.Equal(0, plain.IsAdmin);

            // The administrator name with the other account's password fails. The same session's
            // earlier success does not carry over.
            session.Login(Entered("logadmin", "user-pass"));
            Assert.False(session.IsLoginOK);
        }

        [Fact]
        public void EveryFieldMustBeFilled()
        {
            User session = new User();
            Assert.True(session.ValidateInputs(Entered("logadmin", "admin-pass")));

            User noSearchBase = Entered("logadmin", "admin-pass");
            noSearchBase.Searchbase = "";
            Assert.False(session.ValidateInputs(noSearchBase));
        }
    }
}
