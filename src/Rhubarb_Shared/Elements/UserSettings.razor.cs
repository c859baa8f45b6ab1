/*
 * Renders a user-settings panel containing a heading, a styled placeholder block and a localised
 * log-out button. Clicking the button only navigates to the relative "logout" route.
 * NavigationManager resolves that route against the app's base URI, and whatever handles that
 * route does the actual sign-out.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using RhubarbCloudClient;

namespace Rhubarb_Shared.Elements
{
    public class UserSettings : ComponentBase
    {
        [Inject]
        private NavigationManager nav { get; set; }
        [Inject]
        private Localisation loc { get; set; }
        [Inject]
        private RhubarbAPIClient client { get; set; }
        private void UserLogOut()
        {

            nav.NavigateTo("logout");

        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h2>dwadawda</h2>\r\n\r\n<div class=\"RWDashLarge RGray3 rounded\"></div>\r\n");
            builder.OpenElement(1, "button");
            builder.AddAttribute(2, "class", "btn btn-outline-dark btn-lg px-5");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, UserLogOut));
            // The button label comes from the "API.LogOut" localisation key, so it follows the
            // user's language.
            builder.AddContent(4, loc.GetLocalString("API.LogOut"));
            builder.CloseElement();
        }
    }
}
