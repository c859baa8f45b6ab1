/*
 * Gives each test class a bUnit context with the program's registered services and no data file.
 * It also offers helpers to reach the cloud and client, read the current path, add accounts and
 * log in.
 */
using System;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Rhubarb_Web;
using RhubarbCloudClient;
using RhubarbCloudClient.Model;

namespace Rhubarb_Shared.Tests
{
    // The pages with the services that the program registers, on an empty stand-in cloud that each test seeds.
    public abstract class RhubarbTestContext : BunitContext
    {
        protected RhubarbTestContext()
        {
            // A null path makes FromFile return an empty CloudServer, so each test starts with no
            // users or DMs.
            Services.AddRhubarbCloud(null);
        }

        protected CloudServer Cloud => Services.GetRequiredService<CloudServer>();
        protected RhubarbAPIClient Api => Services.GetRequiredService<RhubarbAPIClient>();
        protected string Path => new Uri(Services.GetRequiredService<NavigationManager>().Uri).AbsolutePath;

        protected CloudAccount AddUser(string name, string code = null)
        {
            var account = new CloudAccount { UserName = name, Email = name + "@example.com", Password = "secret", Code = code };
            Cloud.Users.Add(account);
            return account;
        }

        protected void LogIn(CloudAccount account)
        {
            // Passes the account's own code so the code check succeeds. The stub's Login completes
            // before it returns, so the login applies at once, and its response is ignored.
            Api.Login(new RAccountLogin { Email = account.Email, Password = account.Password, Code = account.Code });
        }
    }
}
