/*
 * Renders one entry in a direct-message list: avatar, optional presence badge, display name and
 * custom status line. Clicking the entry navigates to that conversation's page. For user DMs,
 * OnInitializedAsync loads the user and the avatar asset, then binds two update callbacks that
 * fill dmName, userStatus and currentSession and trigger re-renders. Other DMs leave those fields
 * at their defaults, so no name or status is shown for them. The entry is highlighted when
 * CurrentDM matches the DM's Id.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using RhubarbCloudClient;
using System;
using System.Threading.Tasks;

namespace Rhubarb_Shared.Elements
{
    public class MessageComponent : ComponentBase
    {
        [Parameter]
        public RhubarbAPIClient.DMManaged Dm { get; set; }
        [Parameter]
        public string CurrentDM { get; set; }
        [Inject]
        private NavigationManager nav { get; set; }
        /// <summary>
        /// Avatar location from Dm.DMAsset(); it stays null until initialisation finishes, so the
        /// first render has no image source.
        /// </summary>
        Uri assetLoc;
        /// <summary>
        /// Presence status and custom status text, both set only by the status-update callback.
        /// </summary>
        DataModel.Enums.UserStatus userStatus;
        string currentSession;
        /// <summary>
        /// Display name, set only by the data-update callback.
        /// </summary>
        string dmName;
        public void OpenDM() {
            
            nav.NavigateTo("/Client/@messages/" + Dm.DMid);
        }
        /// <summary>
        /// True only for user DMs; it gates both the badge and the overlay in the render.
        /// </summary>
        bool ShowStatus;
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Without a Dm there is nothing to load, so initialisation ends here.
            if (Dm == null)
            {
                return;
            }
            if (Dm.IsUserDm) {
                ShowStatus = true;
                var user = await Dm.GetUser();
                // The callback updates state outside Blazor's event flow, so InvokeAsync schedules
                // StateHasChanged on the component's dispatcher instead of calling it directly.
                user.BindDataUpdate((data) =>
                {
                    dmName = data.UserName;
                    InvokeAsync(StateHasChanged);
                });
                assetLoc = await Dm.DMAsset();
                user.BindStatusUpdate((data) =>
                {
                    userStatus = data.Status;
                    currentSession = data.CustomStatusMsg;
                    InvokeAsync(StateHasChanged);
                });
            }
        }

        /// <summary>
        /// Maps a status to its badge CSS class, for example Idle gives "RhuBadgeIdle". Any value
        /// outside the five listed cases returns null, and then no badge div is rendered.
        /// </summary>
        private static string StatusBadgeClass(DataModel.Enums.UserStatus status)
        {
            switch (status)
            {
                case DataModel.Enums.UserStatus.Offline:
                    return "RhuBadgeOffline";
                case DataModel.Enums.UserStatus.Online:
                    return "RhuBadgeOnline";
                case DataModel.Enums.UserStatus.DoNotDisturb:
                    return "RhuBadgeDoNotDisturb";
                case DataModel.Enums.UserStatus.Streaming:
                    return "RhuBadgeStreaming";
                case DataModel.Enums.UserStatus.Idle:
                    return "RhuBadgeIdle";
                default:
                    return null;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // CurrentDM is a string, so it is compared against the DM Id's ToString form; an equal
            // value adds the "active" class.
            var isActive = CurrentDM == Dm.DM.Id.ToString();

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", isActive ? "btn-outline-dark border p-1 m-1 active" : "btn-outline-dark border p-1 m-1");
            builder.AddAttribute(2, "style", "border-radius:20px");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenDM));
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "RUserFriend");
            builder.OpenElement(6, "img");
            builder.AddAttribute(7, "class", "RAvatarMsgIcon");
            builder.AddAttribute(8, "src", assetLoc);
            builder.CloseElement();
            // The overlay div is added whenever status is shown, even when no badge class matched.
            if (ShowStatus)
            {
                var badge = StatusBadgeClass(userStatus);
                if (badge != null)
                {
                    builder.AddMarkupContent(9, "<div class=\"" + badge + "\"></div>");
                }
                builder.AddMarkupContent(10, "<div class=\"RhuBadgeOverLay\"></div>");
            }
            builder.OpenElement(11, "p");
            builder.AddAttribute(12, "class", "RUserName");
            builder.AddContent(13, dmName);
            builder.CloseElement();
            builder.OpenElement(14, "p");
            builder.AddAttribute(15, "class", "RSessionName");
            builder.AddContent(16, currentSession);
            builder.CloseElement();
            builder.AddMarkupContent(17, "<a class=\"RRemoveMsg\"><i class=\"bi bi-x-lg\"></i></a>");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
