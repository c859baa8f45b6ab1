// Stand-in for the RhubarbVR cloud client library: one browser connection's client of the shared CloudServer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RhubarbCloudClient.Model;

namespace RhubarbCloudClient
{
    public class RhubarbAPIClient
    {
        private const long StartingQuota = 1L << 30;

        private readonly CloudServer server;
        private CloudAccount account;

        public RhubarbAPIClient(CloudServer server)
        {
            this.server = server;
        }

        public bool IsOnline => true;
        public bool IsLogin => User != null;
        public PrivateUser User { get; private set; }

        public event Action<PrivateUser> OnLogin;
        public event Action OnLogout;

        public Task<ServerResponse> RegisterAccount(RUserRegistration registration)
        {
            lock (server)
            {
                if (server.FindByName(registration.UserName) != null)
                {
                    return Task.FromResult(new ServerResponse { Error = true, Data = "API.UserNameTaken" });
                }
                if (server.FindByEmail(registration.Email) != null)
                {
                    return Task.FromResult(new ServerResponse { Error = true, Data = "API.EmailTaken" });
                }
                server.Users.Add(new CloudAccount
                {
                    UserName = registration.UserName,
                    Email = registration.Email,
                    Password = registration.Password,
                    TotalBytes = StartingQuota,
                });
                return Task.FromResult(new ServerResponse { Data = "API.Email.Sent" });
            }
        }

        public Task<ServerResponse> Login(RAccountLogin login)
        {
            CloudAccount found;
            lock (server)
            {
                found = server.FindByEmail(login.Email);
            }
            if (found == null || found.Password != login.Password)
            {
                return Task.FromResult(new ServerResponse { Error = true, MSG = "API.InvalidLogin" });
            }
            if (!string.IsNullOrEmpty(found.Code) && found.Code != login.Code)
            {
                var answer = string.IsNullOrEmpty(login.Code) ? "API.NeedsCode" : "API.InvalidCode";
                return Task.FromResult(new ServerResponse { Error = true, MSG = answer });
            }
            account = found;
            User = new PrivateUser { UserName = found.UserName, UsedBytes = found.UsedBytes, TotalBytes = found.TotalBytes };
            OnLogin?.Invoke(User);
            return Task.FromResult(new ServerResponse());
        }

        public Task LogOut()
        {
            account = null;
            User = null;
            OnLogout?.Invoke();
            return Task.CompletedTask;
        }

        public Task<string> SendForgotPassword(string email)
        {
            lock (server)
            {
                var known = !string.IsNullOrEmpty(email) && server.FindByEmail(email) != null;
                return Task.FromResult(known ? "API.Email.Sent" : "API.Email.Unknown");
            }
        }

        public IEnumerable<DMManaged> GetDms()
        {
            if (account == null)
            {
                return Enumerable.Empty<DMManaged>();
            }
            var self = account.UserName;
            lock (server)
            {
                return server.Dms.Where(dm => dm.Users.Contains(self)).Select(dm => new DMManaged(server, dm, self)).ToList();
            }
        }

        public bool IsPartOfGroup(string group) => account != null && account.Groups.Contains(group);

        public class DMManaged
        {
            private readonly CloudServer server;
            private readonly string self;

            public DMManaged(CloudServer server, CloudDm dm, string self)
            {
                this.server = server;
                this.self = self;
                DM = dm;
            }

            public CloudDm DM { get; }
            public Guid DMid => DM.Id;
            public bool IsUserDm => DM.Users.Count == 2;

            public Task<CloudAccount> GetUser()
            {
                lock (server)
                {
                    return Task.FromResult(server.FindByName(DM.Users.First(user => user != self)));
                }
            }

            public async Task<Uri> DMAsset()
            {
                var user = await GetUser();
                return string.IsNullOrEmpty(user?.Avatar) ? null : new Uri(user.Avatar, UriKind.RelativeOrAbsolute);
            }
        }
    }
}
