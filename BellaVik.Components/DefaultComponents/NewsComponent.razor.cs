/*
 * Fetches news entries from the server's api/news endpoint once at initialization and stores a
 * render fragment that turns them into markup. The fragment is assigned only when the response
 * status is OK; otherwise it stays null and nothing is drawn. Any exception raised by the request
 * is logged rather than rethrown.
 */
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
            if (response.StatusCode != HttpStatusCode.OK)
                return;
            
            // Only the raw response content is captured here. The list is deserialized inside the
            // lambda, so parsing runs each time the fragment renders, and an error there falls
            // outside this try block.
            renderFragment = builder =>
            {
                var listNews = Utils.toObject<List<DiscordNews>>(response.Content);
                foreach (var item in listNews)
                {
                    // An entry whose description is null, empty or whitespace produces no element
                    // at all, even if it has an author and date.
                    if (!string.IsNullOrWhiteSpace(item.description))
                    {
                        builder.OpenElement(7, "div");
                        builder.AddAttribute(8, "class", "news-element");
                        builder.OpenElement(9, "div");
                        builder.AddAttribute(10, "class", "date");
                        builder.OpenElement(11, "span");
                        builder.AddAttribute(12, "class", "date-text");
                        // The publication time is converted to the machine's local zone and
                        // formatted as day.month.year with a 24-hour hour:minute.
                        builder.AddContent(13, item.published.ToLocalTime().ToString("dd.MM.yyyy HH:mm"));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(14, "\r\n                            ");
                        builder.OpenElement(15, "div");
                        builder.AddAttribute(16, "class", "owner");
                        builder.AddContent(17, item.author);
                        builder.CloseElement();
                        builder.AddMarkupContent(18, "\r\n                            ");
                        builder.OpenElement(19, "p");
                        builder.AddAttribute(20, "class", "description");
                        builder.AddContent(21, item.description);
                        builder.CloseElement();
                        builder.AddMarkupContent(22, "\r\n                            <div class=\"line\"></div>");
                        builder.CloseElement();
                    }
                }
            };
        }
        catch (Exception e)
        {
            Logger.Error(e);
        }
    }
    
}
