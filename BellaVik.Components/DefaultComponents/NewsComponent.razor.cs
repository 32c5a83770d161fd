using System.Net;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using TAIGO.ECore;
using TAIGO.ECore.Entities;
using Entities_RolePlay.Components.Pages;

namespace BellaVik.Components.DefaultComponents;

public partial class NewsComponent : ComponentBase
{
    [Inject] IJSRuntime JSRuntime { get; set; }
    
    RenderFragment renderFragment { get; set; }
    
    protected override async Task OnInitializedAsync()
    {
        try
        {
            var response = await ServerV2.Get("api/news");
            // On a non-OK status the fragment stays null, so the news view renders empty rather
            // than showing an error.
            if (response.StatusCode != HttpStatusCode.OK)
                return;
            
            // The response body is deserialized inside the fragment, so it is parsed on every
            // render of this component, not once here.
            renderFragment = builder =>
            {
                var listNews = Utils.toObject<List<DiscordNews>>(response.Content);
                foreach (var item in listNews)
                {
                    // Posts with a blank description are skipped entirely, so they show no date or
                    // author either.
                    if (!string.IsNullOrWhiteSpace(item.description))
                    {
                        // Sequence numbers are fixed per element so Blazor can diff repeated
                        // items. They must stay unique within this fragment.
                        builder.OpenElement(0x7, "div");
                        builder.AddAttribute(0x8, "class", "news-element");
                        builder.OpenElement(0x9, "div");
                        builder.AddAttribute(0xA, "class", "date");
                        builder.OpenElement(0xB, "span");
                        builder.AddAttribute(0xC, "class", "date-text");
                        builder.AddContent(0xD, item.published.ToLocalTime().ToString("dd.MM.yyyy HH:mm"));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(0xE, "\r\n                            ");
                        builder.OpenElement(0xF, "div");
                        builder.AddAttribute(0x10, "class", "owner");
                        builder.AddContent(0x11, item.author);
                        builder.CloseElement();
                        builder.AddMarkupContent(0x12, "\r\n                            ");
                        builder.OpenElement(0x13, "p");
                        builder.AddAttribute(0x14, "class", "description");
                        builder.AddContent(0x15, item.description);
                        builder.CloseElement();
                        builder.AddMarkupContent(0x16, "\r\n                            <div class=\"line\"></div>");
                        builder.CloseElement();
                    }
                }
            };
        }
        catch (Exception e)
        {
            // Failures of the request are only logged. The feed then stays empty.
            Logger.Error(e);
        }
    }
    
}
