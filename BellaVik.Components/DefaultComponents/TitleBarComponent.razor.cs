using Microsoft.AspNetCore.Components;

namespace BellaVik.Components.DefaultComponents;

/// <summary>
/// The bar at the top of a page; it shows whatever the page puts inside it.
/// </summary>
public partial class TitleBarComponent : ComponentBase
{
    [Parameter] public RenderFragment ChildContent { get; set; }
}
