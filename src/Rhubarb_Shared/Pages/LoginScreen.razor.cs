/*
 * Renders the /Login page as a hand-built Blazor render tree around an EditForm bound to
 * loginModel, and runs a two-step sign-in. OnInitialized first redirects away when the API client
 * is offline or already logged in. On submit, client.Login is called, and a reply message of
 * API.NeedsCode sets CodeScreen, which swaps the email and password fields for a code field on the
 * next render. The handlers write the loading, error, CodeScreen and msg fields, and BuildForm
 * reads them on each render.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Rhubarb_Shared.Elements;
using RhubarbCloudClient;
using RhubarbCloudClient.Model;

namespace Rhubarb_Shared.Pages;

[Route("/Login")]
public class LoginScreen : ComponentBase
{
    [Inject] private NavigationManager nav { get; set; }
    [Inject] private Localisation loc { get; set; }
    [Inject] private RhubarbAPIClient client { get; set; }

    /// <summary>
    /// The inputs write Email, Password or Code straight into this object through their
    /// ValueChanged callbacks, so the same object is validated and sent to client.Login.
    /// </summary>
    public RAccountLogin loginModel = new RAccountLogin();

    /// <summary>
    /// True while a request is awaited; it stops both handlers from re-entering, disables the
    /// submit button and swaps the logo for the Loading component.
    /// </summary>
    bool loading = false;
    /// <summary>
    /// When error is true, msg is shown in place of the password or code label, passed to
    /// loc.GetLocalString as a key.
    /// </summary>
    bool error = false;
    bool CodeScreen = false;
    string msg;

    const string LabelStyle = "text-align: left; width: 100%";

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

        builder.OpenComponent<EditForm>(11);
        builder.AddAttribute(12, "Model", loginModel);
        // EditForm invokes OnValidSubmit only after the DataAnnotationsValidator added in
        // BuildForm finds no errors on loginModel.
        builder.AddAttribute(13, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        // The EditContext argument is ignored; every render of the form content goes through
        // BuildForm.
        builder.AddAttribute(14, "ChildContent", (RenderFragment<EditContext>)(context => BuildForm));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Sequence numbers restart at 0 because this runs as its own render fragment, and paired
    /// branches use distinct numbers (3 and 4, 19 and 20), so switching, for example when
    /// CodeScreen turns true, is diffed as different content.
    /// </summary>
    void BuildForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "hideOnSmallScreen");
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
        builder.AddContent(9, loc.GetLocalString("Programs.Login.Login"));
        builder.CloseElement();

        // On the code screen the email field is dropped, but loginModel.Email keeps its earlier
        // value, so the second Login call still carries it.
        if (!CodeScreen)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "form-outline form-white mb-4");
            RenderLabel(builder, 12, "form-label", LabelStyle, "typeEmailX", loc.GetLocalString("Programs.Login.Email"));
            RenderTextInput(builder, 13, "email", "typeEmailX", loginModel.Email, value => loginModel.Email = value, () => loginModel.Email);
            builder.CloseElement();
        }

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "form-outline form-white mb-4");
        // The error label takes precedence over both normal labels and stays tied to typePasswordX
        // even on the code screen.
        if (error)
            RenderLabel(builder, 16, "form-label; alert-danger", LabelStyle + "; background:initial", "typePasswordX", loc.GetLocalString(msg));
        else if (CodeScreen)
            RenderLabel(builder, 17, "form-label", LabelStyle, "typeCodeX", loc.GetLocalString("Programs.Login.Code"));
        else
            RenderLabel(builder, 18, "form-label", LabelStyle, "typePasswordX", loc.GetLocalString("Programs.Login.Password"));

        // A null type leaves the attribute off, so the code field is not masked like the password
        // field.
        if (CodeScreen)
            RenderTextInput(builder, 19, null, "typeCodeX", loginModel.Code, value => loginModel.Code = value, () => loginModel.Code);
        else
            RenderTextInput(builder, 20, "password", "typePasswordX", loginModel.Password, value => loginModel.Password = value, () => loginModel.Password);
        builder.CloseElement();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "fbtn-group");
        if (!CodeScreen)
        {
            builder.OpenElement(23, "p");
            builder.AddAttribute(24, "class", "small mb-5 pb-lg-2");
            builder.AddAttribute(25, "style", LabelStyle);
            builder.OpenElement(26, "a");
            builder.AddAttribute(27, "class", "text-black-50");
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ForgotPassword));
            builder.AddContent(29, loc.GetLocalString("Programs.Login.Forgot password"));
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.OpenElement(30, "button");
        builder.AddAttribute(31, "disabled", loading);
        builder.AddAttribute(32, "class", "btn btn-outline-dark btn-lg px-5");
        builder.AddAttribute(33, "type", "submit");
        builder.AddContent(34, loc.GetLocalString("Programs.Login.LoginButton"));
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(35, "div");
        builder.OpenElement(36, "p");
        builder.AddAttribute(37, "class", "mb-0");
        builder.AddContent(38, loc.GetLocalString("Programs.Login.RegisterText"));
        builder.AddMarkupContent(39, "<text>&nbsp; &nbsp;</text>");
        builder.OpenElement(40, "a");
        builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavToRegister));
        builder.AddAttribute(42, "class", "text-black-50 fw-bold");
        builder.AddContent(43, loc.GetLocalString("Programs.Login.RegisterButton"));
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The region keeps the inner sequence numbers 0 to 4 from clashing with the caller's
    /// numbering; the caller's region number tells the labels apart.
    /// </summary>
    static void RenderLabel(RenderTreeBuilder builder, int region, string cssClass, string style, string forId, string text)
    {
        builder.OpenRegion(region);
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "class", cssClass);
        builder.AddAttribute(2, "style", style);
        builder.AddAttribute(3, "for", forId);
        builder.AddContent(4, text);
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Binds InputText two-way through value, setValue and field, then adds a ValidationMessage for
    /// the same expression, which is what links the model's validation results to this input.
    /// </summary>
    void RenderTextInput(RenderTreeBuilder builder, int region, string type, string id, string value, Action<string> setValue, Expression<Func<string>> field)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<InputText>(0);
        if (type != null)
            builder.AddAttribute(1, "type", type);
        builder.AddAttribute(2, "id", id);
        builder.AddAttribute(3, "class", "form-control form-control-lg");
        builder.AddAttribute(4, "Value", value);
        builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddAttribute(6, "ValueExpression", field);
        builder.CloseComponent();
        builder.OpenComponent<ValidationMessage<string>>(7);
        builder.AddAttribute(8, "For", field);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // No return follows this redirect, so the login check still runs afterwards.
        if (!client.IsOnline)
            nav.NavigateTo("/", false);

        if (client.IsLogin)
            nav.NavigateTo("/Client", false);
    }

    /// <summary>
    /// Forces error to true, so whatever reply comes back is shown in the red label as a
    /// localisation key. Because this is an EventCallback, the page renders the Loading state
    /// during the await and renders again once it completes.
    /// </summary>
    async Task ForgotPassword()
    {

        if (loading)
            return;

        loading = true;

        var response = await client.SendForgotPassword(loginModel.Email);
        error = true;
        msg = response;

        loading = false;

    }

    void NavToRegister()
    {
        nav.NavigateTo("Register");
    }

    /// <summary>
    /// Example: a first submit returns an error with MSG API.NeedsCode; error is set and then
    /// cleared because CodeScreen is false, and CodeScreen becomes true. If a later submit with
    /// Code filled returns API.NeedsCode again, CodeScreen is already true, so the message stays
    /// shown as an error.
    /// </summary>
    async Task OnValidSubmit()
    {

        if (loading)
            return;

        loading = true;

        var response = await client.Login(loginModel);

        if (response.Error)
        {
            error = true;
            msg = response.MSG;
        }

        if(msg == "API.NeedsCode" && !CodeScreen)
        {
            error = false;
            msg = null;
            CodeScreen = true;
        }

        loading = false;
    }
}
