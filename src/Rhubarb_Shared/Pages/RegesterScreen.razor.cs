/*
 * Implements the /Register page: a Bootstrap card holding an EditForm bound to an
 * RUserRegistration model. The form has fields for username, email, password and password
 * confirmation. OnInitialized redirects away when the client is offline or already logged in. On a
 * valid submit, OnValidSubmit checks that the two passwords match, calls the API and stores a
 * localisation key in msg. That key then replaces the password field's label in error styling.
 * RenderField draws each labelled input, and every call is wrapped in its own render-tree region
 * so its fixed sequence numbers stay distinct.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Rhubarb_Shared.Elements;
using RhubarbCloudClient;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Rhubarb_Shared.Pages
{
    [Microsoft.AspNetCore.Components.Route("/Register")]
    public class RegesterScreen : ComponentBase
    {
        /// <summary>
        /// True while a submit is running; it blocks re-entry, disables the submit button and swaps
        /// the logo for the loading cube.
        /// </summary>
        bool loading;
        public RhubarbCloudClient.Model.RUserRegistration registrationModel
            = new RhubarbCloudClient.Model.RUserRegistration();
        /// <summary>
        /// The confirmation value lives on the component, not on the model, so the model's data
        /// annotations never validate it.
        /// </summary>
        public string confPassword;
        /// <summary>
        /// When error is true, msg holds a localisation key that is shown in place of the password
        /// label.
        /// </summary>
        bool error;
        string msg;
        /// <summary>
        /// Runs only after DataAnnotations validation passes. The loading flag returns early on a
        /// second submit made while the first one is still waiting for the API.
        /// </summary>
        private async Task OnValidSubmit()
        {
            if (loading)
            {
                return;
            }
            loading = true;
            // A mismatch stops before any API call and resets loading so the user can resubmit.
            if(confPassword != registrationModel.Password)
            {
                error = true;
                msg = "Programs.Login.MatchPassword";
                loading = false;
                return;
            }
            var data = await client.RegisterAccount(registrationModel);
            // error is set on every API outcome, so the returned key is always shown. A null
            // response or null Data falls back to "API.Email.Sent", which counts as success.
            error = true;
            msg = data?.Data ?? "API.Email.Sent";
            loading = false;
            // Only the exact success key leads to the login page; any other returned key stays on
            // screen as the error label.
            if(msg == "API.Email.Sent")
            {
                NavToLogin();
            }
        }

        [Inject]
        private NavigationManager nav { get; set; }
        [Inject]
        private Localisation loc { get; set; }
        [Inject]
        private RhubarbAPIClient client { get; set; }

        void NavToLogin() => nav.NavigateTo("Login");

        /// <summary>
        /// Both checks run in order: an offline client is sent to "/", and a logged-in client is
        /// sent to "/Client".
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            if (!client.IsOnline)
            {
                nav.NavigateTo("/");
            }
            if (client.IsLogin)
            {
                nav.NavigateTo("/Client");
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "defaultOnSmallScreen container py-5 h-100");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "defaultOnSmallScreen row d-flex justify-content-center align-items-center h-100");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "defaultOnSmallScreen col-12 col-md-8 col-lg-6 col-xl-5");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "defaultOnSmallScreen card");
            builder.AddAttribute(8, "style", "border-radius: 1rem;");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "card-body p-5 text-center");
            // The EditForm validates registrationModel and calls OnValidSubmit only when
            // validation succeeds.
            builder.OpenComponent<EditForm>(11);
            builder.AddAttribute(12, "Model", registrationModel);
            builder.AddAttribute(13, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
            // The method group RenderForm is used as the child fragment, so the EditContext
            // argument is ignored.
            builder.AddAttribute(14, "ChildContent", (RenderFragment<EditContext>)(context => RenderForm));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the form body: validator, logo or loader, title, four fields, submit button,
        /// legal notice and a link to the login page.
        /// </summary>
        private void RenderForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "hideOnSmallScreen");
            // The loader and the logo use different sequence numbers so the diff treats them as
            // separate nodes when loading flips.
            if (loading)
            {
                builder.OpenComponent<Loading>(3);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<RhubarbLogo>(4);
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "mb-md-5 mt-md-4 pb-5");
            builder.OpenElement(7, "h3");
            builder.AddAttribute(8, "class", "fw-bold mb-2 text-uppercase");
            builder.AddContent(9, loc.GetLocalString("Programs.Login.Register"));
            builder.CloseElement();

            // Each region gives RenderField's sequence numbers, which run from 0 to 15, their own
            // scope, so repeating those numbers across the four calls does not confuse the diff.
            builder.OpenRegion(10);
            RenderField(builder, "typeUserNameX", null, loc.GetLocalString("Programs.Login.Username"), false,
                registrationModel.UserName, value => registrationModel.UserName = value, () => registrationModel.UserName, true);
            builder.CloseRegion();

            builder.OpenRegion(11);
            RenderField(builder, "typeEmailX", "email", loc.GetLocalString("Programs.Login.Email"), false,
                registrationModel.Email, value => registrationModel.Email = value, () => registrationModel.Email, true);
            builder.CloseRegion();

            builder.OpenRegion(12);
            RenderField(builder, "typePasswordX", "password",
                error ? loc.GetLocalString(msg) : loc.GetLocalString("Programs.Login.Password"), error,
                registrationModel.Password, value => registrationModel.Password = value, () => registrationModel.Password, true);
            builder.CloseRegion();

            builder.OpenRegion(13);
            // validate is false here because confPassword is not part of the annotated model;
            // mismatches are caught in OnValidSubmit instead.
            RenderField(builder, "typePasswordConfX", "password", loc.GetLocalString("Programs.Login.ConfirmPassword"), false,
                confPassword, value => confPassword = value, () => confPassword, false);
            builder.CloseRegion();

            builder.OpenElement(14, "button");
            // Blazor leaves out a boolean attribute when its value is false, so the button is only
            // disabled while loading.
            builder.AddAttribute(15, "disabled", loading);
            builder.AddAttribute(16, "class", "btn btn-outline-dark btn-lg px-5");
            builder.AddAttribute(17, "type", "submit");
            builder.AddContent(18, loc.GetLocalString("Programs.Login.RegisterButton"));
            builder.CloseElement();

            // Static notice linking to the terms of service and privacy policy, each opened in a
            // new tab.
            builder.AddMarkupContent(19, "<div class=\"mb-0\" style=\"font-size:12px;\"><p><br>By registering, you agree to RhubarbVR's <a href=\"https://vrplatform.example/terms\" class=\"text-black-50 fw-bold\" target=\"_blank\">Terms of Service</a> and <a class=\"text-black-50 fw-bold\" href=\"https://vrplatform.example/privacy\" target=\"_blank\">Privacy Policy</a></p></div>");
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.OpenElement(21, "p");
            builder.AddAttribute(22, "class", "mb-0");
            builder.AddContent(23, loc.GetLocalString("Programs.Login.LoginText"));
            builder.AddMarkupContent(24, "<text>&nbsp; &nbsp;</text>");
            builder.OpenElement(25, "a");
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavToLogin));
            builder.AddAttribute(27, "class", "text-black-50 fw-bold");
            builder.AddContent(28, loc.GetLocalString("Programs.Login.LoginButton"));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders a label and an InputText bound two-way through setter and expression. It
        /// optionally adds a ValidationMessage for the same expression. Its sequence numbers are
        /// fixed, so callers must wrap each call in its own region.
        /// </summary>
        private void RenderField(RenderTreeBuilder builder, string id, string type, string label, bool labelIsError,
            string value, Action<string> setter, Expression<Func<string>> expression, bool validate)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "form-outline form-white mb-4");

            builder.OpenElement(2, "label");
            // In error mode the label gets the alert-danger class and its background is reset to
            // initial.
            builder.AddAttribute(3, "class", labelIsError ? "form-label; alert-danger" : "form-label");
            builder.AddAttribute(4, "style", labelIsError ? "text-align: left; width: 100%; background:initial" : "text-align: left; width: 100%");
            builder.AddAttribute(5, "for", id);
            builder.AddContent(6, label);
            builder.CloseElement();

            builder.OpenComponent<InputText>(7);
            // With a null type the input keeps InputText's default type, which is how the username
            // field is rendered.
            if (type != null)
            {
                builder.AddAttribute(8, "type", type);
            }
            builder.AddAttribute(9, "id", id);
            builder.AddAttribute(10, "class", "form-control form-control-lg");
            builder.AddAttribute(11, "Value", value);
            // ValueChanged writes edits through setter, and ValueExpression tells the EditForm
            // which field changed so validation messages attach to it.
            builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            builder.AddAttribute(13, "ValueExpression", expression);
            builder.CloseComponent();

            // The ValidationMessage uses the same expression as the input, so it shows annotation
            // errors for that model property.
            if (validate)
            {
                builder.OpenComponent<ValidationMessage<string>>(14);
                builder.AddAttribute(15, "For", expression);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
    }
}
