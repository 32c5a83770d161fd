/*
 * Login page shown in the empty layout. It binds username, password and an optional two-factor
 * code into a SubmitForm, and the button runs LoginAsync, which validates the fields, posts them
 * through ServerV2 and branches on the HTTP status. On success it stores the access token in a
 * file, hands the session to Core.Authorization and redirects the Electron window to the root
 * route. Any other status shows a message through the page's FadeAnimation function and re-enables
 * the button. A 422 reply sets the _2Fa flag, which makes the next render show the code field.
 */
using ElectronSharp.API;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using TAIGO.ECore;
using TAIGO.ECore.Entities;
using TAIGO.ECore.Utilities;
using ECore.Utilities;

namespace Syratec.Components.Pages.Authorization;

/// <summary>
/// With EmptyLayout, NavMenu, which reads Core.user, is not rendered on this page.
/// </summary>
[Layout(typeof(Layout.EmptyLayout))]
[Route("/login")]
[Login.InteractiveServerModeAttribute]
public class Login : ComponentBase
{
    private const string ScopeId = "b-0axapdurkf";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The Loading, Unloading and FadeAnimation functions that LoginAsync and Log call by name
        // must exist globally on the page, or the interop calls fail.
        builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"css/globals.css\" b-0axapdurkf>\n<script src=\"js/auth.js\" b-0axapdurkf></script>\n<script src=\"https://cdnjs.cloudflare.com/ajax/libs/jquery/3.7.1/jquery.min.js\" b-0axapdurkf></script>\n\n");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "login");
        builder.AddAttribute(3, ScopeId);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "overlap");
        builder.AddAttribute(6, ScopeId);

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "form");
        builder.AddAttribute(9, ScopeId);

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "overlap-group");
        builder.AddAttribute(12, ScopeId);

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "have-not-account");
        // Opens an external address through the Electron shell instead of routing inside the app.
        builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
        {
            await Electron.Shell.OpenExternalAsync("https://launcher.example");
        }));
        builder.AddAttribute(16, ScopeId);
        builder.AddMarkupContent(17, "Já tem uma conta?");
        builder.CloseElement();

        builder.AddMarkupContent(18, "\n                ");
        builder.AddMarkupContent(19, "<div class=\"header\" b-0axapdurkf>Inscrição</div>");

        // _2Fa starts false, so the code field appears only after a 422 reply and is hidden again
        // after a 401.
        if (_2Fa)
        {
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "password");
            builder.AddAttribute(22, ScopeId);
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "div");
            builder.AddAttribute(25, ScopeId);
            builder.OpenElement(26, "input");
            builder.AddAttribute(27, "class", "palavra-passe");
            builder.AddAttribute(28, "placeholder", "Palavra-passe");
            // The code binds to a nullable int. A null renders as an empty value, and the change
            // binder writes the parsed number into form._2Fa when the field's change event fires.
            builder.AddAttribute(29, "value", BindConverter.FormatValue(form._2Fa));
            builder.AddAttribute(30, "onchange", EventCallback.Factory.CreateBinder(this, (int? value) => form._2Fa = value, form._2Fa));
            // Tells the renderer that the change event updates the value attribute, so it keeps
            // the browser's typed value consistent when diffing.
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(31, ScopeId);
            builder.CloseElement();
            builder.AddMarkupContent(32, "\n                            <img class=\"img\" src=\"img/logo-2.png\" b-0axapdurkf>");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "email");
        builder.AddAttribute(35, ScopeId);
        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "div");
        builder.AddAttribute(38, ScopeId);
        builder.OpenElement(39, "input");
        builder.AddAttribute(40, "class", "input");
        builder.AddAttribute(41, "placeholder", "Usuário");
        builder.AddAttribute(42, "value", BindConverter.FormatValue(form.username));
        // The binding runs on change rather than on each keystroke, so form.username holds the
        // last committed text.
        builder.AddAttribute(43, "onchange", EventCallback.Factory.CreateBinder(this, (string? value) => form.username = value, form.username));
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(44, ScopeId);
        builder.CloseElement();
        builder.AddMarkupContent(45, "\n                        <img class=\"logo-2\" src=\"images/logo-1.png\" b-0axapdurkf>");
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(46, "\n\n                ");

        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "nickname");
        builder.AddAttribute(49, ScopeId);
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "div");
        builder.AddAttribute(52, ScopeId);
        builder.OpenElement(53, "input");
        builder.AddAttribute(54, "class", "alcunha");
        // Despite its nickname and alcunha classes, this box is the password field: type password
        // masks the input and the value goes into form.password.
        builder.AddAttribute(55, "type", "password");
        builder.AddAttribute(56, "placeholder", "Palavra-passe");
        builder.AddAttribute(57, "value", BindConverter.FormatValue(form.password));
        builder.AddAttribute(58, "onchange", EventCallback.Factory.CreateBinder(this, (string? value) => form.password = value, form.password));
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(59, ScopeId);
        builder.CloseElement();
        builder.AddMarkupContent(60, "\n                        <img class=\"img\" src=\"images/logo-2.png\" b-0axapdurkf>");
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(61, "\n                ");

        builder.OpenElement(62, "button");
        builder.AddAttribute(63, "class", "button");
        builder.AddAttribute(64, "id", "button");
        // Wrapping LoginAsync in an EventCallback re-renders the page after it finishes, which is
        // what reveals the code field after a 422.
        builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoginAsync));
        builder.AddAttribute(66, ScopeId);
        builder.AddMarkupContent(67, "<div class=\"text-wrapper button-text\" b-0axapdurkf>Criar uma conta</div>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(68, "\n        ");
        builder.AddMarkupContent(69, "<div class=\"overlap-wrapper\" b-0axapdurkf><div class=\"overlap-2\" b-0axapdurkf><div class=\"text-wrapper-2\" b-0axapdurkf>ragonet</div>\n                <img class=\"logo-3\" src=\"images/logo-3.png\" b-0axapdurkf></div></div>\n        ");
        // Alert container with id error-logger for script-driven messages; the fade class keeps it
        // invisible under Bootstrap styling until a show class is added.
        builder.AddMarkupContent(70, "<div id=\"error-logger\" class=\"alert alert-danger alert-dismissible fade\" role=\"alert\" b-0axapdurkf>\n            ❌\n        </div>");

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Holds the bound input values between renders; all three start null and are copied into the
    /// request body on submit.
    /// </summary>
    public class SubmitForm()
    {
        public string? username { get; set; }
        public string? password { get; set; }
        public int? _2Fa { get; set; }
    }

    private SubmitForm form = new SubmitForm();
    private bool _2Fa { get; set; } = false;

    private async Task LoginAsync()
    {
        // Loading runs first. Every exit except success later calls Unloading; the success path
        // leaves the page instead.
        await JSRuntime.InvokeVoidAsync("Loading", "button");
        // IsNullOrWhiteSpace rejects null, empty and space-only text alike, so a username of "   "
        // stops here with no request. The two-factor code is never checked here.
        if (string.IsNullOrWhiteSpace(form.username) ||
           string.IsNullOrWhiteSpace(form.password))
        {
            await Log("❌ Preencha todos os campos do formulário!");
            await JSRuntime.InvokeVoidAsync("Unloading", "button");
            return;
        }

        // _2Fa is sent as null unless the code field was shown and filled. The response's
        // StatusCode and Content drive the switch below.
        var resp = await ServerV2.Post("api/login", new
        {
            username = form.username,
            password = form.password,
            _2Fa = form._2Fa
        });

        switch (resp.StatusCode)
        {
            case HttpStatusCode.OK:
                // The body is read as a JSON object with jti, access_token and username keys. The
                // username returned by the server, not the typed one, is passed on.
                var data = JObject.Parse(resp.Content);

                string? jti = data["jti"].Value<string>();
                string? access_token = data["access_token"].Value<string>();
                string? realUsername = data["username"].Value<string>();

                // Both paths use the process working directory, not the executable's folder. Any
                // old token file is removed before the new token is written.
                FileUtils.FileDelete(Path.Combine(Directory.GetCurrentDirectory(), "access_token.taigo"));
                await File.WriteAllTextAsync(Path.Combine(Directory.GetCurrentDirectory(), "access_token.taigo"), access_token);

                // Receives the server's username, the typed password and the jti. It is awaited,
                // so the redirect runs only after it completes.
                await Core.Authorization(realUsername, form.password, jti);
                await ElectronHelper.Redirect("/");
                // Returns without Unloading, since the redirect takes the window off this page.
                return;

            case HttpStatusCode.BadRequest:
                // A 400 shows the raw response body after the mark; for example, a body of
                // "Invalid data" shows "❌ Invalid data".
                await Log("❌ " + resp.Content);
                break;

            case HttpStatusCode.NotFound:
                await Log("❌ Não existe nenhum usuário com esse nome.");
                break;

            case HttpStatusCode.TooManyRequests:
                await Log("❌ A conta está bloqueada para fazer login. Experimente depois de 1 hora");
                break;

            case HttpStatusCode.UnprocessableEntity:
                await Log("❌ Digite o código de autenticação 2Fa e a senha correta");
                // A 422 makes the next render show the code input, so the user can click again
                // with the code filled in.
                _2Fa = true;
                break;

            case HttpStatusCode.Unauthorized:
                await Log("❌ O nome de usuário ou senha está incorreto");
                // A 401 hides the code input but leaves form._2Fa unchanged, so any typed code is
                // still sent on the next attempt.
                _2Fa = false;
                break;

            default:
                // Covers every other status, including server errors.
                await Log("❌ Произошла ошибка. Попробуйте позже");
                break;
        }
        await JSRuntime.InvokeVoidAsync("Unloading", "button");
    }

    private async Task Log(string title)
    {
        // Each message, including its ❌ prefix, is passed whole to the FadeAnimation function.
        await JSRuntime.InvokeVoidAsync("FadeAnimation", title);
    }

    [Inject]
    NavigationManager NavigationManager { get; set; }

    [Inject]
    IJSRuntime JSRuntime { get; set; }


    private sealed class InteractiveServerModeAttribute : RenderModeAttribute
    {
        /// <summary>
        /// Uses the shared InteractiveServer mode, which keeps prerendering on, unlike the
        /// attribute on NavMenu.
        /// </summary>
        private static IComponentRenderMode ModeImpl { get; } = RenderMode.InteractiveServer;
        
        public override IComponentRenderMode Mode
        {
            get
            {
                return ModeImpl;
            }
        }
    }
}
