// Stand-in for Firebase Auth: e-mail/password and anonymous accounts kept in firebase_auth.json in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace Firebase.Auth
{
    /// <summary>The error codes this stand-in reports (FirebaseException.ErrorCode).</summary>
    public enum AuthError
    {
        None = 0,
        UserNotFound = 1,
        WrongPassword = 2,
        EmailAlreadyInUse = 3,
        ProviderAlreadyLinked = 4,
        NoSuchProvider = 5,
        MissingEmail = 6,
        MissingPassword = 7,
    }

    public interface IUserInfo
    {
        string ProviderId { get; }
    }

    public class Credential
    {
        internal string Email;
        internal string Password;
    }

    public static class EmailAuthProvider
    {
        public static Credential GetCredential(string email, string password)
        {
            return new Credential { Email = email, Password = password };
        }
    }

    /// <summary>One stored account; Email is null for an anonymous one.</summary>
    internal sealed class Account
    {
        public string Uid;
        public string Email;
        public string Password;
    }

    public sealed class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        /// <summary>The user signed in last in this process, or null.</summary>
        public FirebaseUser CurrentUser { get; private set; }

        private FirebaseAuth()
        {
        }

        /// <summary>Adds an account and signs it in; fails if the e-mail or password is empty or the e-mail is taken.</summary>
        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            // Only empty values are refused here, whereas Firebase also rejects a malformed e-mail
            // address and a password shorter than six characters.
            if (Missing(email, password, "create " + email) is Task<FirebaseUser> missing)
                return missing;
            List<Account> accounts = Load();
            if (accounts.Any(a => a.Email == email))
                return Fail(AuthError.EmailAlreadyInUse, "The email address is already in use by another account.", "create " + email);
            Account account = Add(accounts, email, password);
            Debug.Log($"[FirebaseAuth] created user {email} (uid {account.Uid})");
            return SignIn(account);
        }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            if (Missing(email, password, "sign in " + email) is Task<FirebaseUser> missing)
                return missing;
            Account account = Load().FirstOrDefault(a => a.Email == email);
            if (account == null)
                return Fail(AuthError.UserNotFound, "There is no user record corresponding to this identifier.", "sign in " + email);
            if (account.Password != password)
                return Fail(AuthError.WrongPassword, "The password is invalid.", "sign in " + email);
            Debug.Log($"[FirebaseAuth] signed in {email} (uid {account.Uid})");
            return SignIn(account);
        }

        /// <summary>Makes a new anonymous account and signs it in.</summary>
        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            // Every call here makes a new account, unlike Firebase, which returns the already
            // signed-in anonymous user when there is one.
            Account account = Add(Load(), null, null);
            Debug.Log($"[FirebaseAuth] signed in anonymously (uid {account.Uid})");
            return SignIn(account);
        }

        private Task<FirebaseUser> SignIn(Account account)
        {
            CurrentUser = new FirebaseUser(account);
            // The task returned here has already finished, so continuations can run at once,
            // whereas Firebase completes its auth tasks later.
            return Task.FromResult(CurrentUser);
        }

        /// <summary>New uids are numbered in creation order, so runs repeat.</summary>
        private static Account Add(List<Account> accounts, string email, string password)
        {
            var account = new Account { Uid = $"uid{accounts.Count + 1:D6}", Email = email, Password = password };
            accounts.Add(account);
            Save(accounts);
            return account;
        }

        /// <summary>The refusal of an empty e-mail or password, or null when both are given.</summary>
        private static Task<FirebaseUser> Missing(string email, string password, string operation)
        {
            if (string.IsNullOrEmpty(email))
                return Fail(AuthError.MissingEmail, "An email address must be provided.", operation);
            if (string.IsNullOrEmpty(password))
                return Fail(AuthError.MissingPassword, "A password must be provided.", operation);
            return null;
        }

        internal static Task<FirebaseUser> Fail(AuthError error, string message, string operation)
        {
            Debug.Log($"[FirebaseAuth] {operation} failed: {error}");
            return Task.FromException<FirebaseUser>(new FirebaseException((int)error, message));
        }

        private static string FilePath => Path.Combine(Engine.DataPath, "firebase_auth.json");

        internal static List<Account> Load()
        {
            return File.Exists(FilePath) ? JsonConvert.DeserializeObject<List<Account>>(File.ReadAllText(FilePath)) : new List<Account>();
        }

        internal static void Save(List<Account> accounts)
        {
            Directory.CreateDirectory(Engine.DataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(accounts, Formatting.Indented));
        }
    }

    public sealed class FirebaseUser
    {
        private sealed class UserInfo : IUserInfo
        {
            public string ProviderId { get; set; }
        }

        private readonly Account _account;

        internal FirebaseUser(Account account)
        {
            _account = account;
        }

        /// <summary>No display name is ever set by the game.</summary>
        public string DisplayName => null;

        public string UserId => _account.Uid;

        /// <summary>"password" when an e-mail is linked; empty for an anonymous account.</summary>
        public IEnumerable<IUserInfo> ProviderData
        {
            get
            {
                return _account.Email == null ? new IUserInfo[0] : new IUserInfo[] { new UserInfo { ProviderId = "password" } };
            }
        }

        /// <summary>Adds an e-mail and password to this account; fails if it has one or the e-mail is taken.</summary>
        public Task<FirebaseUser> LinkWithCredentialAsync(Credential credential)
        {
            List<Account> accounts = FirebaseAuth.Load();
            if (_account.Email != null)
                return FirebaseAuth.Fail(AuthError.ProviderAlreadyLinked, "User has already been linked to the given provider.", "link " + credential.Email);
            if (accounts.Any(a => a.Email == credential.Email))
                return FirebaseAuth.Fail(AuthError.EmailAlreadyInUse, "The email address is already in use by another account.", "link " + credential.Email);
            _account.Email = credential.Email;
            _account.Password = credential.Password;
            Store(accounts);
            Debug.Log($"[FirebaseAuth] linked {credential.Email} to uid {UserId}");
            return Task.FromResult(this);
        }

        /// <summary>Removes the e-mail and password ("password" provider) from this account.</summary>
        public Task<FirebaseUser> UnlinkAsync(string provider)
        {
            if (provider != "password" || _account.Email == null)
                return FirebaseAuth.Fail(AuthError.NoSuchProvider, "User was not linked to an account with the given provider.", "unlink " + provider);
            List<Account> accounts = FirebaseAuth.Load();
            _account.Email = null;
            _account.Password = null;
            Store(accounts);
            Debug.Log($"[FirebaseAuth] unlinked {provider} from uid {UserId}");
            return Task.FromResult(this);
        }

        private void Store(List<Account> accounts)
        {
            accounts[accounts.FindIndex(a => a.Uid == _account.Uid)] = _account;
            FirebaseAuth.Save(accounts);
        }
    }
}
