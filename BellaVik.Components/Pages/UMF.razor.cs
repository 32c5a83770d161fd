/*
 * Reads header, description and loadingAnim from the current URL's query string once at
 * initialization and exposes them as public properties.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.JSInterop;

namespace BellaVik.Components.Pages;

public partial class UMF : ComponentBase
{
    [Inject] NavigationManager NavManager { get; set; }
    [Inject] IJSRuntime JSRuntime { get; set; }
    
    public string header { get; set; }
    public string description { get; set; }
    public bool loadingAnim { get; set; }

    protected override void OnInitialized()
    {
        var baseUri = NavManager.ToAbsoluteUri(NavManager.Uri);

        if (QueryHelpers.ParseQuery(baseUri.Query).TryGetValue("header", out var headerValue))
        {
            // A missing key leaves the property at its default of null. If the key repeats, the
            // implicit StringValues conversion joins the values with commas.
            header = headerValue;
        }
        if (QueryHelpers.ParseQuery(baseUri.Query).TryGetValue("description", out var descriptionValue))
        {
            description = descriptionValue;
        }
        if (QueryHelpers.ParseQuery(baseUri.Query).TryGetValue("loadingAnim", out var loadingAnimValue))
        {
            // Any value that bool.TryParse rejects, such as yes or 1, yields false. An absent key
            // also leaves false through the default.
            loadingAnim = bool.TryParse(loadingAnimValue, out var parsedLoadingAnim) ? parsedLoadingAnim : false;
        }
    }
}
