/*
 * Main application layout. It wraps each routed page in page, main and display containers over a
 * background image, and puts the navigation menu before the page body. It then adds the error
 * banner that the framework script reveals when an unhandled exception occurs.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using ElectronSharp.API;
using TAIGO.ECore.Entities;
using ECore.Utilities;
using Syratec.Controllers;
using Microsoft.JSInterop;

namespace Syratec.Components.Layout;

public class MainLayout : LayoutComponentBase
{
    private const string ScopeId = "b-p36x2qfjnl";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<title b-p36x2qfjnl>Syratec</title>\n\n");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "page");
        // ScopeId attributes carry no value. They tag elements so the component's isolated CSS
        // selectors match them, and every element and markup string here repeats the same
        // identifier.
        builder.AddAttribute(3, ScopeId);

        builder.OpenElement(4, "main");
        builder.AddAttribute(5, ScopeId);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "display");
        builder.AddAttribute(8, ScopeId);
        builder.AddMarkupContent(9, "<img class=\"background\" src=\"images/background.png\" b-p36x2qfjnl>\n                ");
        builder.OpenComponent<NavMenu>(10);
        builder.CloseComponent();
        builder.AddMarkupContent(11, "\n                ");
        builder.AddContent(12, Body);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(13, "\n\n");
        // The id must stay blazor-error-ui for the framework script to find and show this banner.
        // The anchor's empty href reloads the current page.
        builder.AddMarkupContent(14, "<div id=\"blazor-error-ui\" b-p36x2qfjnl>\n    An unhandled error has occurred.\n    <a href class=\"reload\" b-p36x2qfjnl>Reload</a>\n    <a class=\"dismiss\" b-p36x2qfjnl>🗙</a></div>");
    }

    [Inject]
    NavigationManager NavigationManager { get; set; }

    [Inject]
    IJSRuntime JSRuntime { get; set; }
}
