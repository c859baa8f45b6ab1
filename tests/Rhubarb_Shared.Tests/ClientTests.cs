/*
 * Renders the Client page on a seeded cloud with alice logged in, and checks what each category
 * and sub-category shows and where its entries lead. The constructor seeds three users and two DMs
 * before logging alice in, so every test starts from that state. Open renders Client with the
 * route parameters. A click only moves bUnit's fake navigation, so tests that click then render
 * Client again with the matching parameters to check the destination.
 */
using System;
using System.Linq;
using Bunit;
using DataModel.Enums;
using Rhubarb_Shared.Elements;
using Rhubarb_Shared.Pages;
using RhubarbCloudClient;
using Xunit;

namespace Rhubarb_Shared.Tests
{
    public class ClientTests : RhubarbTestContext
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a DM with a fresh Id. The
        /// collection initializer adds both names to the list the class already creates.
        /// </summary>
        readonly CloudDm dm = new CloudDm { Users = { "alice", "bob" } };

        public ClientTests()
        {
            // 1 GiB used of 4 GiB, which the @me page should show as 3 GB free of 4 GB with a 25%
            // bar. The group makes the builders category reachable for alice.
            var alice = AddUser("alice");
            alice.UsedBytes = 1L << 30;
            alice.TotalBytes = 4L << 30;
            alice.Groups.Add("builders");
            var bob = AddUser("bob");
            bob.Status = UserStatus.Idle;
            bob.CustomStatusMsg = "Away";
            bob.Avatar = "https://example.com/bob.png";
            AddUser("carol");
            Cloud.Dms.Add(dm);
            // A DM without alice, so GetDms leaves it out and the messages list has a single
            // entry.
            Cloud.Dms.Add(new CloudDm { Users = { "bob", "carol" } });
            // Logs in last, after the account data is set, because Login copies the byte counts
            // into the User it builds.
            LogIn(alice);
        }

        IRenderedComponent<Client> Open(string category, string sub = null) =>
            Render<Client>(ps => ps.Add(p => p.Category, category).Add(p => p.SubCategory, sub));

        /// <summary>
        /// Trimmed texts of the sidebar entries marked active, used to check which entry the
        /// sub-category selects.
        /// </summary>
        static string[] ActiveEntries(IRenderedComponent<Client> cut) =>
            cut.FindAll(".RElementeBar .active").Select(e => e.TextContent.Trim()).ToArray();

        [Fact]
        public void MyPageShowsTheUserSettingsAndStorage()
        {
            var cut = Open("@me");
            Assert.Equal("alice", cut.Find(".RElementeBar h4").TextContent);
            Assert.Equal(new[] { "Settings" }, ActiveEntries(cut));
            // FormatSize divides the 3×2^30 free bytes by 1024 three times, reaching 3 and giving
            // 3 GB; 4×2^30 gives 4 GB in the same way.
            Assert.Equal("3 GB free of 4 GB", cut.Find(".RElementeBar .container > div").TextContent);
            Assert.Equal("width: 25%", cut.Find(".progress-bar").GetAttribute("style"));
            Assert.Equal("Log out", cut.FindComponent<UserSettings>().Find("button").TextContent);
        }

        [Fact]
        public void StorageEntryOpensMyStorage()
        {
            Open("@me").Find(".RElementeBar .text-center[style*=cursor]").Click();
            Assert.Equal("/Client/@me/storage", Path);
            var cut = Open("@me", "storage");
            Assert.Equal("/Client/@me/storage", Path);
            Assert.Equal(new[] { "3 GB free of 4 GB" }, ActiveEntries(cut));
            Assert.True(cut.HasComponent<UserStorage>());
            Assert.False(cut.HasComponent<UserSettings>());
        }

        [Fact]
        public void MessagesListTheUsersDmsAndOpenOne()
        {
            var cut = Open("@messages");
            Assert.Equal("Messages", cut.Find(".RElementeBar h4").TextContent);
            Assert.Equal(new[] { "Relations" }, ActiveEntries(cut));
            Assert.Contains("Create DM", cut.Find(".RElementeBar").TextContent);
            Assert.True(cut.HasComponent<UsersRelations>());
            // GetDms maps only the alice–bob DM, and GetUser picks the member who isn't alice, so
            // the name, custom status, avatar and Idle badge all come from bob.
            var entry = cut.FindComponents<MessageComponent>().Single();
            Assert.Equal("bob", entry.Find(".RUserName").TextContent);
            Assert.Equal("Away", entry.Find(".RSessionName").TextContent);
            Assert.Equal("https://example.com/bob.png", entry.Find("img").GetAttribute("src"));
            Assert.NotNull(entry.Find(".RhuBadgeIdle"));

            entry.Find(".RUserFriend").Click();
            // The entry navigates by the DM's Guid, which the test then passes back as the
            // sub-category.
            Assert.Equal("/Client/@messages/" + dm.Id, Path);
            cut = Open("@messages", dm.Id.ToString());
            Assert.Contains("bob", ActiveEntries(cut).Single());
            Assert.Contains(dm.Id.ToString(), cut.FindComponent<UserDM>().Markup);
        }

        [Fact]
        public void CreateDmEntryOpensTheCreateDmElement()
        {
            Open("@messages").FindAll(".RElementeBar > div.border")
                .First(e => e.TextContent.Contains("Create DM")).Click();
            Assert.Equal("/Client/@messages/createdm", Path);
            var cut = Open("@messages", "createdm");
            Assert.Equal(new[] { "Create DM" }, ActiveEntries(cut));
            Assert.True(cut.HasComponent<CreateDM>());
            Assert.False(cut.HasComponent<UserDM>());
        }

        [Fact]
        public void GroupsOfTheUserOpenAndOthersGoBackToMe()
        {
            // alice belongs to builders, so the page stays on that group; for strangers it
            // redirects to /Client/@me.
            var cut = Open("builders");
            Assert.Equal("Group Name Here", cut.Find(".RElementeBar h4").TextContent);
            Assert.NotEqual("/Client/@me", Path);
            Open("strangers");
            Assert.Equal("/Client/@me", Path);
        }
    }
}
