/*
 * Renders a bare loading screen under EmptyLayout whose header, description and spinner come from
 * the query string. OnInitialized copies the header, description and loadingAnim parameters into
 * fields before the first render, and BuildRenderTree reads them.
 */
using ElectronSharp.API;
using Syratec.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using Microsoft.JSInterop;
using System.Net.Http.Json;

namespace Syratec.Components.Pages;

[Route("/umf")]
[Microsoft.AspNetCore.Components.Layout(typeof(EmptyLayout))]
[UMF.InteractiveServerModeAttribute]
public class UMF : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// Header and description stay null when their parameters are absent, which renders empty divs;
    /// loadingAnim stays false, which hides the spinner.
    /// </summary>
    private string header { get; set; }
    private string description { get; set; }
    private bool loadingAnim { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"css/minecraft.css\">\n");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "app");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "loading");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "overlap-group-wrapper");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "overlap-group");
        builder.AddMarkupContent(9, "<img class=\"logowh\" src=\"images/logo-3.png\">\n                ");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "header");
        builder.AddContent(12, header);
        builder.CloseElement();
        builder.AddMarkupContent(13, "\n                ");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "description");
        builder.AddContent(16, description);
        builder.CloseElement();
        if (loadingAnim)
        {
            builder.AddMarkupContent(17, "<span class=\"btn-ring btn-process\"></span>");
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnInitialized()
    {
        // Uri.Query keeps its leading question mark, which QueryHelpers.ParseQuery accepts.
        Uri uri = NavManager.ToAbsoluteUri(NavManager.Uri);
        if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("header", out StringValues headerValue))
        {
            // StringValues converts to string by joining repeated values with commas, so
            // ?header=a&header=b shows a,b.
            header = headerValue;
        }
        if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("description", out StringValues descriptionValue))
        {
            description = descriptionValue;
        }
        if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("loadingAnim", out StringValues loadingAnimValue))
        {
            // bool.Parse accepts true or false in any letter case; any other text, such as 1,
            // throws FormatException.
            loadingAnim = bool.Parse(loadingAnimValue);
        }
    }

    /// <summary>
    /// Interactive server rendering without prerendering, so the query is read only once, when the
    /// interactive component initializes.
    /// </summary>
    private sealed class InteractiveServerModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(false);
    }
}
