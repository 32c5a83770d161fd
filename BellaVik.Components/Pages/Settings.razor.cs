/*
 * Routes /settings to a page that shows a single settings panel, SettingsMineCraftComponent at
 * first. SetMineCraftSettings and SetModsSettings replace that panel by assigning a new fragment.
 */
using ElectronSharp.API.Entities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using BellaVik.Components.DefaultComponents;
using TAIGO.ECore.Utilities;

namespace BellaVik.Components.Pages;

[Route("/settings")]
public partial class Settings : ComponentBase
{
    [Inject] IJSRuntime JSRuntime { get; set; }

    RenderFragment renderFragment { get; set; } = builder =>
    {
        builder.OpenComponent<SettingsMineCraftComponent>(0);
        builder.CloseComponent();
    };

    void SetMineCraftSettings()
    {
        renderFragment = builder =>
        {
            builder.OpenComponent<SettingsMineCraftComponent>(0);
            builder.CloseComponent();
        };
    }

    void SetModsSettings()
    {
        // Because the component type at sequence 0 differs, rendering disposes the previous panel
        // and creates a new one instead of updating it.
        renderFragment = builder =>
        {
            builder.OpenComponent<SettingsModsComponent>(0);
            builder.CloseComponent();
        };
    }
}
