/*
 * Drives the start, login, register and log-out pages and the tooltip on an empty cloud. Each test
 * checks the path a page navigates to, the message it shows, and the effect on Cloud and Api.
 * Forms are filled with Change on inputs found by id and sent with Submit, and the Register and
 * Login helpers wrap those steps. Tests that need an account seed it with AddUser first.
 */
using System.Linq;
using Bunit;
using Rhubarb_Shared.Elements;
using Rhubarb_Shared.Pages;
using Xunit;

namespace Rhubarb_Shared.Tests
{
    public class PageTests : RhubarbTestContext
    {
        [Fact]
        public void StartPageShowsChangingFactsAndGoesToLogin()
        {
            var cut = Render<Index>();
            var fact = cut.Find(".LoadingCube-container p").TextContent;
            // The fact must be resolved text, not the raw placeholder. With no login the page
            // moves to /login at once. The fact is picked at random, so the same one can repeat,
            // and the wait allows up to 8 s for a different one to appear.
            Assert.NotEqual("Rhubarb has random LoadingFacts.", fact);
            Assert.Equal("/login", Path);
            cut.WaitForAssertion(() => Assert.NotEqual(fact, cut.Find(".LoadingCube-container p").TextContent), System.TimeSpan.FromSeconds(8));
        }

        [Fact]
        public void StartPageGoesIntoTheClientWhenLoggedIn()
        {
            // With a login in place, both the start page and the login page send the user to
            // /Client.
            LogIn(AddUser("alice"));
            Render<Index>();
            Render<LoginScreen>();
            Assert.Equal("/Client", Path);
        }

        IRenderedComponent<RegesterScreen> Register(string name, string email, string confirm)
        {
            var cut = Render<RegesterScreen>();
            cut.Find("#typeUserNameX").Change(name);
            cut.Find("#typeEmailX").Change(email);
            cut.Find("#typePasswordX").Change("secret");
            // The confirmation is set apart from the password so tests can make the two differ.
            cut.Find("#typePasswordConfX").Change(confirm);
            cut.Find("form").Submit();
            return cut;
        }

        [Fact]
        public void RegisterAddsAnAccountThatCanLogIn()
        {
            Register("carol", "carol@example.com", "secret");
            // Registration adds the account to the shared cloud without a Code. Logging in with
            // the same email and password therefore succeeds through the same Api instance.
            Assert.Equal("/Login", Path);
            var login = Render<LoginScreen>();
            login.Find("#typeEmailX").Change("carol@example.com");
            login.Find("#typePasswordX").Change("secret");
            login.Find("form").Submit();
            Assert.Equal("carol", Api.User?.UserName);
        }

        [Fact]
        public void RegisterRefusesAConfirmThatDiffersOrATakenName()
        {
            AddUser("alice");
            var cut = Register("carol", "carol@example.com", "other");
            // A mismatched confirmation stops the page before RegisterAccount runs, so carol is
            // never added.
            Assert.Equal("Passwords do not match", cut.Find("label.alert-danger").TextContent);
            Assert.DoesNotContain(Cloud.Users, u => u.UserName == "carol");

            cut = Register("alice", "new@example.com", "secret");
            // RegisterAccount checks the name before the email, so alice with a new email gets
            // UserNameTaken and the user count stays at one.
            Assert.Equal("That user name is taken", cut.Find("label.alert-danger").TextContent);
            Assert.Single(Cloud.Users);
            Assert.NotEqual("/Login", Path);
        }

        [Fact]
        public void RegisterSendsNothingWhenARequiredFieldIsEmpty()
        {
            // The empty user name fails the Required rule of RUserRegistration, so validation
            // messages show and nothing reaches the cloud.
            var cut = Register("", "carol@example.com", "");
            Assert.NotEmpty(cut.FindAll(".validation-message"));
            Assert.Empty(Cloud.Users);
        }

        IRenderedComponent<LoginScreen> Login(string email, string password)
        {
            var cut = Render<LoginScreen>();
            cut.Find("#typeEmailX").Change(email);
            cut.Find("#typePasswordX").Change(password);
            cut.Find("form").Submit();
            return cut;
        }

        [Fact]
        public void LoginLandsOnMyPageFromTheStartPage()
        {
            AddUser("alice");
            // The start page moves to /login first; a successful login from there lands on
            // /Client/@me.
            Render<Index>();
            Login("alice@example.com", "secret");
            Assert.True(Api.IsLogin);
            Assert.Equal("/Client/@me", Path);
        }

        [Fact]
        public void WrongPasswordShowsTheCloudsAnswer()
        {
            AddUser("alice");
            var cut = Login("alice@example.com", "wrong");
            // The stub answers a wrong password with MSG API.InvalidLogin, and the alert label
            // shows its text; no user is set.
            Assert.Equal("The email or password is wrong", cut.Find("label.alert-danger").TextContent);
            Assert.False(Api.IsLogin);
        }

        [Fact]
        public void LoginCodeSwitchesToTheCodeFieldAndChecksIt()
        {
            // bob has code 1234. The first submit sends no code, so Login answers NeedsCode, and
            // the page swaps the email field for the code field without an error label.
            AddUser("bob", "1234");
            var cut = Login("bob@example.com", "secret");
            Assert.Empty(cut.FindAll("#typeEmailX"));
            Assert.Empty(cut.FindAll("label.alert-danger"));
            Assert.False(Api.IsLogin);

            cut.Find("#typeCodeX").Change("0000");
            cut.Find("form").Submit();
            // 0000 is a given code that differs from 1234, so Login answers InvalidCode and the
            // login still fails. 1234 then passes every check.
            Assert.Equal("The code is wrong", cut.Find("label.alert-danger").TextContent);
            Assert.False(Api.IsLogin);

            cut.Find("#typeCodeX").Change("1234");
            cut.Find("form").Submit();
            Assert.True(Api.IsLogin);
        }

        [Fact]
        public void ForgotPasswordShowsTheCloudsAnswer()
        {
            AddUser("alice");
            var cut = Render<LoginScreen>();
            cut.Find("#typeEmailX").Change("alice@example.com");
            // The link asks SendForgotPassword about the typed email. A known address gives
            // Email.Sent and an unknown one gives Email.Unknown, and both are shown in the alert
            // label.
            cut.Find("a.text-black-50").Click();
            Assert.Equal("An email has been sent", cut.Find("label.alert-danger").TextContent);

            cut.Find("#typeEmailX").Change("nobody@example.com");
            cut.Find("a.text-black-50").Click();
            Assert.Equal("No account has that email", cut.Find("label.alert-danger").TextContent);
        }

        [Fact]
        public void LogOutButtonLogsOutAndGoesBackToTheStart()
        {
            LogIn(AddUser("alice"));
            var client = Render<Client>(ps => ps.Add(p => p.Category, "@me"));
            // The button moves to /logout. Rendering LogOut then clears the login and returns to
            // /, after which the start page goes to /login again.
            client.FindComponent<UserSettings>().Find("button").Click();
            Assert.Equal("/logout", Path);
            Render<LogOut>();
            Assert.False(Api.IsLogin);
            Assert.Equal("/", Path);
            Render<Index>();
            Assert.Equal("/login", Path);
        }

        [Fact]
        public void ToolTipWrapsItsTextAndChildContent()
        {
            // AddChildContent passes the markup as ChildContent, and the wrapper must hold both
            // the Text span and the child.
            var cut = Render<ToolTip>(ps => ps.Add(p => p.Text, "Tip").AddChildContent("<b>child</b>"));
            var wrapper = cut.Find("div.tooltip-wrapper");
            Assert.Equal("Tip", wrapper.QuerySelector("span").TextContent);
            Assert.Equal("child", wrapper.QuerySelector("b").TextContent);
        }
    }
}
