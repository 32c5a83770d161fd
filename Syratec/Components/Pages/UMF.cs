using ElectronSharp.API;
using Syratec.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using Microsoft.JSInterop;
using System.Net.Http.Json;

namespace Syratec.Components.Pages;

/// <summary>
/// Loading screen with no layout chrome; header, description and the spinner flag come from the
/// query string.
/// </summary>
[Route("/umf")]
[Microsoft.AspNetCore.Components.Layout(typeof(EmptyLayout))]
[UMF.InteractiveServerModeAttribute]
public class UMF : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }

    private string header { get; set; }
    private string description { get; set; }
    private bool loadingAnim { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"css/minecraft.css\">\n");
        __builder.OpenElement(1, "div");
        __builder.AddAttribute(2, "class", "app");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "loading");
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "class", "overlap-group-wrapper");
        __builder.OpenElement(7, "div");
        __builder.AddAttribute(8, "class", "overlap-group");
        __builder.AddMarkupContent(9, "<img class=\"logowh\" src=\"images/logo-3.png\">\n                ");
        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "header");
        __builder.AddContent(12, header);
        __builder.CloseElement();
        __builder.AddMarkupContent(13, "\n                ");
        __builder.OpenElement(14, "div");
        __builder.AddAttribute(15, "class", "description");
        __builder.AddContent(16, description);
        __builder.CloseElement();
        // The spinner is only drawn when the loadingAnim query value parses as true.
        if (loadingAnim)
        {
            __builder.AddMarkupContent(17, "<span class=\"btn-ring btn-process\"></span>");
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Each value is read separately; a missing key leaves its field at the default, so null
        // text or no spinner.
        Uri uri = NavManager.ToAbsoluteUri(NavManager.Uri);
        if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("header", out StringValues x))
        {
            // A repeated key is joined into one comma-separated string by the StringValues
            // conversion.
            header = x;
        }
        if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("description", out StringValues z))
        {
            description = z;
        }
        if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("loadingAnim", out StringValues k))
        {
            // bool.Parse accepts only "true" or "false" (any case); any other value throws during
            // initialization.
            loadingAnim = bool.Parse(k);
        }
    }

    /// <summary>
    /// Interactive server rendering without prerendering, so the query is read once on the live
    /// circuit.
    /// </summary>
    private sealed class InteractiveServerModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(false);
    }
}
