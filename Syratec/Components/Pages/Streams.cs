/*
 * Lists live streams fetched from the backend as clickable cards, each of which opens its stream
 * outside the app. StreamsView starts as a spinner. OnInitializedAsync replaces it with an error
 * header, an empty-list header or the cards, and BuildRenderTree shows whichever fragment is
 * current.
 */
using ElectronSharp.API;
using Syratec.Entities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Net;
using TAIGO.ECore;
using TAIGO.ECore.Entities;

namespace Syratec.Components.Pages;

[Route("/streams")]
[Streams.InteractiveServerModeAttribute]
public class Streams : ComponentBase
{
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// Placeholder spinner kept until the request finishes; reassigning this field, then
    /// re-rendering, is how the view changes.
    /// </summary>
    private RenderFragment StreamsView = builder =>
    {
        builder.AddMarkupContent(6, "<span class=\"btn-ring btn-process\"></span>");
    };

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"css/streams.css\">\n\n");
        builder.OpenElement(1, "selection");
        builder.AddAttribute(2, "class", "streams");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "view");
        builder.AddContent(5, StreamsView);
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // A non-200 status shows the loading-error header and stops before the body is parsed; the
        // component re-renders when this task completes.
        Response response = await ServerV2.Get("api/modules/streamers", false);
        if (response.StatusCode != HttpStatusCode.OK)
        {
            StreamsView = builder =>
            {
                builder.AddMarkupContent(7, "<header class=\"streams-title-error\">\n                    ❌ Loading error, try again later\n                </header>");
            };
            return;
        }
        var streams = response.Content.toObject<List<LiveStream>>();
        // An empty list gets the no-news header instead of an empty container.
        if (!streams.Any())
        {
            StreamsView = builder =>
            {
                builder.AddMarkupContent(8, "<header class=\"streams-title-error\">\n                    ❌ Ainda não há novidades\n                </header>");
            };
            return;
        }

        StreamsView = builder =>
        {
            // Each card captures its own stream, so a click opens that card's url in the system's
            // default handler through Electron.
            foreach (LiveStream stream in streams)
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "video");
                builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Electron.Shell.OpenExternalAsync(stream.url)));
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "flame-1");
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "smoke-2");
                builder.OpenElement(16, "img");
                builder.AddAttribute(17, "class", "stream-background");
                builder.AddAttribute(18, "src", stream.image_url);
                builder.CloseElement();
                builder.AddMarkupContent(19, "\n                            <div class=\"smoke-1\"></div>\n                            ");
                builder.OpenElement(20, "span");
                builder.AddAttribute(21, "class", "stream-header");
                builder.AddContent(22, stream.title);
                builder.CloseElement();
                builder.AddMarkupContent(23, "\n                            ");
                builder.OpenElement(24, "span");
                builder.AddAttribute(25, "class", "streamer-name");
                builder.AddContent(26, stream.username);
                builder.CloseElement();
                builder.AddMarkupContent(27, "\n                            <img class=\"live\" src=\"images/live.png\">\n                            ");
                builder.OpenElement(28, "img");
                builder.AddAttribute(29, "class", "stream-service");
                // The icon path is built from the stream type's text, so a type whose text is X
                // needs images/X.png to exist; no fallback image is set.
                builder.AddAttribute(30, "src", "images/" + stream.type.ToString() + ".png");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        };
    }

    /// <summary>
    /// Interactive server rendering without prerendering, so the streamers request is made only
    /// once per component initialization.
    /// </summary>
    private sealed class InteractiveServerModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(false);
    }
}
