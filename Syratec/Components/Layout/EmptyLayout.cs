/*
 * Bare layout that renders a page title, the Bootstrap stylesheet, jQuery and Bootstrap scripts,
 * and the routed page body inside a main element, with no navigation.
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

public class EmptyLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers 0 to 2 must stay unique and fixed per call so the renderer can diff
        // this tree between renders.
        builder.AddMarkupContent(0, "<title>Syratec</title>\n<link rel=\"stylesheet\" href=\"bootstrap/bootstrap.min.css\">\n<script src=\"https://ajax.googleapis.com/ajax/libs/jquery/3.7.1/jquery.min.js\"></script>\n<script src=\"https://maxcdn.bootstrapcdn.com/bootstrap/3.4.1/js/bootstrap.min.js\"></script>\n");
        builder.OpenElement(1, "main");
        builder.AddContent(2, Body);
        builder.CloseElement();
    }

    [Inject]
    NavigationManager NavigationManager { get; set; }

    [Inject]
    IJSRuntime JSRuntime { get; set; }
}
