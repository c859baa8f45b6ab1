/*
 * Renders the signed-in client as a Blazor page with three columns: a narrow rail of section
 * buttons, a menu bar for the chosen section, and a centre body that hosts the chosen child
 * component. The URL decides everything shown: Category picks the section (`@me`, `@messages`, or
 * anything else as a group) and SubCategory picks the view inside it, both read through the `Is*`
 * properties. The navigation methods only change the URL, and the router then feeds new parameters
 * back in. Until the API client reports a login, only a loading screen is drawn, and the login and
 * logout events drive redraws and redirects.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Rhubarb_Shared.Elements;
using RhubarbCloudClient.Model;
using System;
using System.Threading.Tasks;

namespace Rhubarb_Shared.Pages
{
    [Route("/Client")]
    [Route("/Client/{Category}")]
    [Route("/Client/{Category}/{SubCategory}")]
    public class Client : ComponentBase
    {
        [Inject]
        private NavigationManager nav { get; set; }
        [Inject]
        private RhubarbCloudClient.Localisation loc { get; set; }
        [Inject]
        private RhubarbCloudClient.RhubarbAPIClient client { get; set; }

        #region Render
        /// <summary>
        /// The outer div is always emitted; its children switch between the full layout and the
        /// loading screen on `client.IsLogin`, so logging in swaps the whole content.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "RClientMain");
            if (client.IsLogin)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "RSideBarHodler");
                RenderGroupsSideBar(builder, 4);
                RenderElementBar(builder, 5);
                builder.CloseElement();
                RenderCenterBody(builder, 6);
            }
            else
            {
                builder.OpenComponent<LoadingScreen>(7);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Draws the section rail: live buttons for messages and for the user, followed by fixed
        /// markup entries that carry no click handlers of their own.
        /// </summary>
        private void RenderGroupsSideBar(RenderTreeBuilder builder, int sequence)
        {
            // Each helper opens a region so that it can restart its own sequence numbers at 0
            // without clashing with the caller's numbering.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "RGroupsSideBar NoBar RGray2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "d-flex flex-column p-1");
            RenderGroupButton(builder, 4, IsMessages, "bi-chat-text", OpenAtMessages);
            RenderGroupButton(builder, 5, IsUser, "bi-person", OpenAtMe);
            builder.AddMarkupContent(6,
                "<a><div class=\"RGroupItem rounded-circle btn-outline-dark border\"><div class=\"RClosed\"></div>" +
                "<img class=\"RAvatarIcon\" src=\"https://avatars.example/avatar.webp\">" +
                "<p class=\"RhuBadge\">33</p></div></a>" +
                "<div class=\"RWDash RGray3 rounded\"></div>");
            builder.AddMarkupContent(7,
                "<ul class=\"nav nav-pills nav-flush flex-column text-center\"><li class=\"nav-item\"><a href=\"/\">" +
                "<div class=\"RGroupItem rounded-circle btn-outline-dark border\"><div class=\"RClosed\"></div>" +
                "<i class=\"bi bi-plus\"></i></div></a></li></ul>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// An active button gets the extra "active" class and an "ROpen" marker instead of
        /// "RClosed"; the click goes through EventCallback, so the page re-renders after the
        /// handler runs.
        /// </summary>
        private void RenderGroupButton(RenderTreeBuilder builder, int sequence, bool active, string icon, Action onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "a");
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            var itemClass = active ? "RGroupItem rounded-circle btn-outline-dark border active" : "RGroupItem rounded-circle btn-outline-dark border";
            var stateClass = active ? "ROpen" : "RClosed";
            builder.AddMarkupContent(2, $"<div class=\"{itemClass}\"><div class=\"{stateClass}\"></div><i class=\"bi {icon}\"></i></div>");
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The menu bar shows a user or group block or a messages block; the two conditions cannot
        /// both hold, because IsGroup excludes IsMessages.
        /// </summary>
        private void RenderElementBar(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "RElementeBar NoBar RGray1");
            // The heading uses the logged-in user's name for `@me`, and a fixed placeholder text
            // for any group category.
            if (IsUser || IsGroup)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "text-center p-1 m-1");
                builder.OpenElement(4, "h4");
                builder.AddContent(5, IsUser ? client.User.UserName : "Group Name Here");
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(6, "<div class=\"RWDash RGray3 rounded\"></div>");
                RenderMenuEntry(builder, 7, IsSubRoot, "bi-person", loc.GetLocalString("Programs.Settings.Name"), OpenAtMe);
                RenderStorageEntry(builder, 8, IsStorage);
            }
            if (IsMessages)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "text-center p-1 m-1");
                builder.OpenElement(11, "h4");
                builder.AddContent(12, loc.GetLocalString("Messaging.Messages"));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(13, "<div class=\"RWDash RGray3 rounded \"></div>");
                RenderMenuEntry(builder, 14, IsSubRoot, "bi-person", loc.GetLocalString("Messaging.UserRelations"), OpenAtMessages);
                // Both branches draw the same create-DM entry and differ only in the active flag,
                // with distinct sequence numbers so the diff treats them as separate frames.
                if (IsCreateDM)
                {
                    RenderMenuEntry(builder, 15, true, "bi-plus", loc.GetLocalString("Messaging.CreateDm"), CreateDM);
                }
                else
                {
                    RenderMenuEntry(builder, 16, false, "bi-plus", loc.GetLocalString("Messaging.CreateDm"), CreateDM);
                }
                builder.AddMarkupContent(17, "<div class=\"RWDash RGray3 rounded\"></div>");
                // One MessageComponent is drawn per DM, and each receives SubCategory so it can
                // tell whether it is the DM currently open.
                foreach (var dm in client.GetDms())
                {
                    builder.OpenComponent<MessageComponent>(18);
                    builder.AddAttribute(19, "Dm", dm);
                    builder.AddAttribute(20, "CurrentDM", SubCategory);
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void RenderMenuEntry(RenderTreeBuilder builder, int sequence, bool active, string icon, string text, Action onClick)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", active ? "btn-outline-dark border p-1 m-1 active" : "btn-outline-dark border p-1 m-1");
            builder.AddAttribute(2, "style", "border-radius:20px");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "RUserFriend");
            builder.AddMarkupContent(6, $"<div class=\"RAvatarMsgIcon border\"><i class=\"bi {icon}\"></i></div>");
            builder.OpenElement(7, "p");
            builder.AddAttribute(8, "style", "margin-top:-30px;    margin-left: 55px;");
            builder.AddContent(9, text);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Clicking anywhere on the storage card goes to the storage view; the bar width is
        /// StoragePercent as a CSS percentage, and the caption is StorageUsedString.
        /// </summary>
        private void RenderStorageEntry(RenderTreeBuilder builder, int sequence, bool active)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", active ? "btn-outline-dark border p-1 m-1 text-center active" : "btn-outline-dark border p-1 m-1 text-center");
            builder.AddAttribute(2, "style", "border-radius:20px;cursor:pointer;");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenAtMeStorage));
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "container");
            builder.OpenElement(6, "div");
            builder.AddContent(7, StorageUsedString);
            builder.CloseElement();
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "progress m-1");
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "progress-bar");
            builder.AddAttribute(12, "role", "progressbar");
            builder.AddAttribute(13, "style", "width: " + StoragePercent.ToString() + "%");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        private void RenderCenterBody(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "RCenterBody");
            if (IsUser)
            {
                if (IsSubRoot)
                {
                    builder.OpenComponent<UserSettings>(2);
                    builder.CloseComponent();
                }
                else if (IsStorage)
                {
                    builder.OpenComponent<UserStorage>(3);
                    builder.CloseComponent();
                }
            }
            if (IsMessages)
            {
                if (IsSubRoot)
                {
                    builder.OpenComponent<UsersRelations>(4);
                    builder.CloseComponent();
                }
                else if (IsCreateDM)
                {
                    builder.OpenComponent<Elements.CreateDM>(7);
                    builder.CloseComponent();
                }
                else
                {
                    // Under `@messages`, any SubCategory that is neither empty nor "createdm" is
                    // taken as a DM identifier and passed on as TargetDM.
                    builder.OpenComponent<UserDM>(5);
                    builder.AddAttribute(6, "TargetDM", SubCategory);
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
            builder.CloseRegion();
        }
        #endregion

        public bool IsMessages { get => Category?.ToLower() == "@messages"; }
        public bool IsUser { get => Category?.ToLower() == "@me"; }
        public bool IsGroup { get => !IsUser && !IsMessages; }
        public bool IsSubRoot { get => string.IsNullOrEmpty(SubCategory); }

        public bool IsCreateDM { get => SubCategory?.ToLower() == "createdm"; }
        public bool IsStorage { get => SubCategory?.ToLower() == "storage"; }

        /// <summary>
        /// These handlers only change the URL; the matching route re-binds Category and
        /// SubCategory, and the menus and the body follow from those values.
        /// </summary>
        public void OpenAtMeStorage()
        {
            nav.NavigateTo("/Client/@me/storage");
        }
        public void OpenAtMe()
        {
            nav.NavigateTo("/Client/@me");
        }
        public void OpenAtMessages()
        {
            nav.NavigateTo("/Client/@messages");
        }
        public void CreateDM()
        {
            nav.NavigateTo("/Client/@messages/createdm");
        }

        /// <summary>
        /// Returns the share of storage in use as 0–100, for example UsedBytes 250 and TotalBytes
        /// 1000 give 250 / 1000 * 100 = 25.
        /// </summary>
        public float StoragePercent
        {
            get
            {
                try
                {
                    // The cast to float makes the division floating-point, so a zero total does
                    // not throw; a positive used count over a zero total gives infinity, which is
                    // then reset to 0.
                    float percent = (float)(client.User?.UsedBytes ?? 0) / (client.User?.TotalBytes ?? 0) * 100;
                    if (float.IsInfinity(percent))
                    {
                        percent = 0;
                    }
                    return percent;
                }
                catch
                {
                    return 100;
                }
            }
        }
        public string StorageUsedString {
            get
            {
                // A missing user counts as 0 for both values; the first placeholder receives the
                // free space, so used 250 and total 1000 format 750 and 1000.
                long used = client.User?.UsedBytes ?? 0;
                long total = client.User?.TotalBytes ?? 0;
                return loc.GetLocalString("Free.Of", RhubarbCloudClient.FileSizeFormatter.FormatSize(total - used), RhubarbCloudClient.FileSizeFormatter.FormatSize(total));
            }
        }


        [Parameter]
        public string? Category { get; set; }
        [Parameter]
        public string? SubCategory { get; set; }

        #region Load
        /// <summary>
        /// Both load steps only write a marker line to the console.
        /// </summary>
        public void LocalUserLoad()
        {
            Console.WriteLine("LocalUserLoad");
        }
        public void LoadGroup()
        {
            Console.WriteLine("LoadGroup");
        }

        public void LoadDataInit()
        {

            if (Category?.ToLower() == "@me")
            {
                LocalUserLoad();
                return;
            }
            if (Category?.ToLower() == "@messages")
            {
                LocalUserLoad();
                return;
            }
            if (client.IsPartOfGroup(Category))
            {
                LoadGroup();
                return;
            }
            this.nav.NavigateTo("/Client/@me");
        }
        #endregion

        /// <summary>
        /// On login the page redraws first and then re-runs the category check; LoadDataInit also
        /// runs once at initialisation, whether or not a user is logged in yet.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            this.client.OnLogout += () =>
            {
                this.nav.NavigateTo("/");
            };
            this.client.OnLogin += (PrivateUser user) => 
            { 
                this.StateHasChanged(); 
                this.LoadDataInit(); 
            };
            this.LoadDataInit();
        }
    }
}
