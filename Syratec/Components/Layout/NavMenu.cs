/*
 * Renders the navigation shell. A top bar holds a logo and four route links drawn as masked icon
 * buttons, and a dark backdrop follows. A second bar holds social icons plus the current player's
 * name and a 3D skin head. Route links use NavLink so the router marks the active one, while the
 * social icons call the Electron shell to open their targets outside the app window. The player
 * panel reads the shared Core.user and SkinController.HeadUrl on each render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using ElectronSharp.API;
using TAIGO.ECore;
using TAIGO.ECore.Entities;
using ECore.Utilities;
using System;
using Syratec.Controllers;
using Microsoft.JSInterop;

namespace Syratec.Components.Layout;

/// <summary>
/// With interactive server mode and prerendering off, this markup is produced only once a live
/// circuit exists, so the player name and skin address are read then.
/// </summary>
[NavMenu.InteractiveServerModeAttribute]
public class NavMenu : ComponentBase
{
    private const string ScopeId = "b-7vw30t7ffo";

    /// <summary>
    /// Every OpenElement or OpenComponent below is matched by a Close call in the reverse order of
    /// opening. The nesting is nav, navbar, buttons, then navbar-2 with social-network and player.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "nav");
        builder.AddAttribute(1, ScopeId);

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "navbar");
        builder.AddAttribute(4, ScopeId);
        builder.AddMarkupContent(5, "<img class=\"logo\" src=\"images/logo-3.png\" b-7vw30t7ffo>\n        ");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "buttons");
        builder.AddAttribute(8, ScopeId);

        builder.OpenComponent<NavLink>(9);
        builder.AddComponentParameter(10, "class", "navigation-menu");
        builder.AddComponentParameter(11, "href", "/");
        // Match All makes the home link active only when the address is exactly the root. The
        // other links keep the default prefix match, so /shop/anything still highlights the shop
        // button.
        builder.AddComponentParameter(12, "Match", NavLinkMatch.All);
        // The icon image is used as a CSS mask, so it supplies only the shape and the visible
        // colour comes from the element's own background. Both the prefixed and unprefixed
        // properties are set so WebKit-based renderers honour the mask.
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(child =>
            child.AddMarkupContent(14, "<div class=\"navigation-button\" style=\"mask-image: url(/images/home-button.png); -webkit-mask-image: url(/images/home-button.png);max-height: 36px; max-width: 37px;\" b-7vw30t7ffo><div class=\"navigation-div\" b-7vw30t7ffo></div></div>")));
        builder.CloseComponent();
        builder.AddMarkupContent(15, "\n\n            ");

        // Same pattern as the home link but without Match, for the shop route.
        builder.OpenComponent<NavLink>(16);
        builder.AddComponentParameter(17, "class", "navigation-menu");
        builder.AddComponentParameter(18, "href", "/shop");
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(child =>
            child.AddMarkupContent(20, "<div class=\"navigation-button\" style=\"mask-image: url(/images/shop-button.png); -webkit-mask-image: url(/images/shop-button.png);\" b-7vw30t7ffo><div class=\"navigation-div\" b-7vw30t7ffo></div></div>")));
        builder.CloseComponent();
        builder.AddMarkupContent(21, "\n\n            ");

        builder.OpenComponent<NavLink>(22);
        builder.AddComponentParameter(23, "class", "navigation-menu");
        builder.AddComponentParameter(24, "href", "/streams");
        builder.AddAttribute(25, "ChildContent", (RenderFragment)(child =>
            child.AddMarkupContent(26, "<div class=\"navigation-button\" style=\"mask-image: url(/images/streams-button.png); -webkit-mask-image: url(/images/streams-button.png);\" b-7vw30t7ffo><div class=\"navigation-div\" b-7vw30t7ffo></div></div>")));
        builder.CloseComponent();
        builder.AddMarkupContent(27, "\n            \n            ");

        builder.OpenComponent<NavLink>(28);
        builder.AddComponentParameter(29, "class", "navigation-menu");
        builder.AddComponentParameter(30, "href", "/settings");
        builder.AddAttribute(31, "ChildContent", (RenderFragment)(child =>
            child.AddMarkupContent(32, "<div class=\"navigation-button\" style=\"mask-image: url(/images/settings-button.png); -webkit-mask-image: url(/images/settings-button.png);\" b-7vw30t7ffo><div class=\"navigation-div\" b-7vw30t7ffo></div></div>")));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        // Backdrop placed between the two bars; its look comes only from the black-background
        // class.
        builder.AddMarkupContent(33, "\n    <div class=\"black-background\" b-7vw30t7ffo></div>\n    ");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "navbar-2");
        builder.AddAttribute(36, ScopeId);

        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "social-network");
        builder.AddAttribute(39, ScopeId);
        builder.AddMarkupContent(40, "<a class=\"sn-logo\" href b-7vw30t7ffo><img class=\"sn-logo\" src=\"youtube-app-white-icon.png\" b-7vw30t7ffo></a>\n            ");

        builder.OpenElement(41, "a");
        builder.AddAttribute(42, "class", "sn-logo");
        // Each handler is an EventCallback bound to this component, so the menu re-renders after
        // the awaited shell call. OpenExternalAsync hands the address to the operating system's
        // default handler instead of loading it in the app window.
        builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
        {
            await Electron.Shell.OpenExternalAsync("https://discord.com/invite/example");
        }));
        builder.AddAttribute(44, ScopeId);
        builder.AddMarkupContent(45, "<img class=\"sn-logo\" src=\"discord-white-icon.png\" b-7vw30t7ffo>");
        builder.CloseElement();
        builder.AddMarkupContent(46, "\n            ");

        // These anchors have no href, so they act only through their click handlers.
        builder.OpenElement(47, "a");
        builder.AddAttribute(48, "class", "sn-logo");
        builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
        {
            await Electron.Shell.OpenExternalAsync("https://launcher.example");
        }));
        builder.AddAttribute(50, ScopeId);
        builder.AddMarkupContent(51, "<img class=\"sn-logo\" src=\"world-globe-white-icon.png\" b-7vw30t7ffo>");
        builder.CloseElement();
        builder.AddMarkupContent(52, "\n            ");

        builder.OpenElement(53, "a");
        builder.AddAttribute(54, "class", "sn-logo");
        builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
        {
            await Electron.Shell.OpenExternalAsync("https://discord.com/invite/example");
        }));
        builder.AddAttribute(56, ScopeId);
        builder.AddMarkupContent(57, "<img class=\"sn-logo\" src=\"facebook-app-round-white-icon.png\" b-7vw30t7ffo>");
        builder.CloseElement();
        builder.AddMarkupContent(58, "\n            ");

        builder.OpenElement(59, "a");
        builder.AddAttribute(60, "class", "sn-logo");
        builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
        {
            await Electron.Shell.OpenExternalAsync("https://launcher.example");
        }));
        builder.AddAttribute(62, ScopeId);
        builder.AddMarkupContent(63, "<img class=\"sn-logo\" src=\"instagram-white-icon.png\" b-7vw30t7ffo>");
        builder.CloseElement();

        builder.CloseElement();
        builder.AddMarkupContent(64, "\n        ");

        // Player panel: a username box, then a CSS 3D cube of twelve face divs, six faces each
        // with an armour overlay, that draws the skin head.
        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "player");
        builder.AddAttribute(67, ScopeId);

        builder.OpenElement(68, "div");
        builder.AddAttribute(69, "class", "overlap-group-3");
        builder.AddAttribute(70, ScopeId);
        builder.OpenElement(71, "div");
        builder.AddAttribute(72, "class", "text-wrapper-4");
        builder.AddAttribute(73, ScopeId);
        // AddContent writes the name as text, so markup characters in it are escaped. Core.user
        // must already be set when this renders. The shown name changes only when the menu
        // re-renders.
        builder.AddContent(74, Core.user.username);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(75, "\n            ");

        builder.OpenElement(76, "div");
        builder.AddAttribute(77, "id", "skin-head");
        builder.AddAttribute(78, "class", "head skin-head block-head");
        builder.AddAttribute(79, "background", "dirt");
        // The skin image address is read at render time and passed as the --skin custom property,
        // so the cube's face styles can share one texture.
        builder.AddAttribute(80, "style", "--skin: url('" + SkinController.HeadUrl + "');");
        builder.AddAttribute(81, ScopeId);
        builder.AddMarkupContent(82, "<div class=\"cube\" b-7vw30t7ffo><div role=\"image\" class=\"face front\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face front armour\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face back\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face back armour\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face right\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face right armour\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face left\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face left armour\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face top\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face top armour\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face bottom\" b-7vw30t7ffo></div>\n                    <div role=\"image\" class=\"face bottom armour\" b-7vw30t7ffo></div></div>");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    [Inject]
    NavigationManager NavigationManager { get; set; }

    [Inject]
    IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// Render-mode attribute applied to the class above; it returns one cached
    /// InteractiveServerRenderMode with prerendering disabled.
    /// </summary>
    private sealed class InteractiveServerModeAttribute : RenderModeAttribute
    {
        /// <summary>
        /// Static, so all NavMenu instances share one mode object instead of building one per read.
        /// </summary>
        private static IComponentRenderMode ModeImpl { get; } = new InteractiveServerRenderMode(
            prerender: false);
        
        public override IComponentRenderMode Mode
        {
            get
            {
                return ModeImpl;
            }
        }
    }
}
