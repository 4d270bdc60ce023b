/*
 * Declare the contracts for forms sign-in and sign-out and for membership user validation,
 * creation and password change; CreateUser reports its outcome as a MembershipCreateStatus rather
 * than a bool. FormsAuthenticationService signs in and out through FormsAuthentication.
 */
using System.Web;
using System.Web.Security;

namespace PreBuildGalvevex.Models {
    public interface IFormsAuthenticationService {
        void SignIn(string userName, bool createPersistentCookie);
        void SignOut();
    }

    public interface IMembershipService {
        int MinPasswordLength { get; }

        bool ValidateUser(string userName, string password);
        MembershipCreateStatus CreateUser(string userName, string password, string email);
        bool ChangePassword(string userName, string oldPassword, string newPassword);
    }

    public class FormsAuthenticationService : IFormsAuthenticationService {
        public void SignIn(string userName, bool createPersistentCookie) {
            FormsAuthentication.SetAuthCookie(userName, createPersistentCookie);
        }

        public void SignOut() {
            FormsAuthentication.SignOut();
        }
    }
}
