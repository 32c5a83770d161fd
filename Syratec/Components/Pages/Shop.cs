/*
 * Shows a product catalogue fetched from the backend and lets the user buy a product on a chosen
 * server and sub-server. OnInitializedAsync replaces the view fragment, which starts as a spinner,
 * with one of three things: an error header, an empty-list header or one card per product. A
 * card's button runs OnPayClick, which loads the servers, preselects the first match for the
 * product and its first sub-server, and stores an overlay in PayMenu. The overlay's selects update
 * those choices through captured locals. Its pay button passes the current choices to Pay, which
 * posts the order and opens the returned content externally.
 */
using ElectronSharp.API;
using Syratec.Entities;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syratec;
using System.Net;
using TAIGO.ECore;
using System;
using TAIGO.ECore.Entities;

namespace Syratec.Components.Pages;

[Route("/shop")]
[Shop.InteractiveServerModeAttribute]
public class Shop : ComponentBase
{
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// Placeholder spinner kept until OnInitializedAsync assigns a result fragment; BuildRenderTree
    /// reads this field on every render, so reassigning it and re-rendering is how the page content
    /// changes.
    /// </summary>
    private RenderFragment view = builder =>
    {
        builder.AddMarkupContent(8, "<span class=\"btn-ring btn-process\"></span>");
    };

    /// <summary>
    /// Lays out the page as markup, then a container holding view, then PayMenu after it. A null
    /// RenderFragment adds nothing, so the overlay appears only after OnPayClick assigns it and
    /// disappears once the backdrop click sets it back to null.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"css/shop.css\">\n<script src=\"https://cdnjs.cloudflare.com/ajax/libs/jquery/3.7.1/jquery.min.js\"></script>\n<script src=\"js/auth.js\"></script>\n\n");
        builder.OpenElement(1, "selection");
        builder.AddAttribute(2, "class", "shop");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "view");
        builder.AddContent(5, view);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(6, "\n\n");
        builder.AddContent(7, PayMenu);
    }

    private RenderFragment PayMenu { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Runs once per component instance, in the interactive circuit only because prerendering
        // is off. Any status other than 200 shows the loading-error header and stops before
        // parsing; ComponentBase re-renders when this task completes, picking up the new view.
        Response response = await ServerV2.Get("api/modules/shop/products", false);
        if (response.StatusCode != HttpStatusCode.OK)
        {
            view = builder =>
            {
                builder.AddMarkupContent(9, "<header class=\"news-title-error\">\n                    ❌ Loading error, try again later\n                </header>");
            };
            return;
        }
        var products = response.Content.toObject<List<Product>>();
        // An empty list gets its own header, so the user sees a message instead of an empty
        // container.
        if (!products.Any())
        {
            view = builder =>
            {
                builder.AddMarkupContent(10, "<header class=\"news-title-error\">\n                    ❌ Produtos ainda não adicionados\n                </header>");
            };
            return;
        }

        view = builder =>
        {
            // Each iteration has its own product variable, so every card's button callback pays
            // for the product shown on that card, not the last one in the list.
            foreach (Product product in products)
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "product");
                builder.OpenElement(13, "img");
                builder.AddAttribute(14, "class", "image");
                builder.AddAttribute(15, "src", product.image_name);
                builder.CloseElement();
                builder.AddMarkupContent(16, "\n                    ");
                builder.OpenElement(17, "p");
                builder.AddAttribute(18, "class", "product-text");
                builder.AddContent(19, product.name);
                builder.CloseElement();
                builder.AddMarkupContent(20, "\n                    ");
                builder.OpenElement(21, "button");
                builder.AddAttribute(22, "class", "button");
                builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await OnPayClick(product)));
                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "class", "product-price");
                builder.AddContent(26, "R$ ");
                // The price is written as text after the currency prefix, so a price of 25 shows
                // as R$ 25.
                builder.AddContent(27, product.price);
                builder.CloseElement();
                builder.AddMarkupContent(28, "\n                        ");
                builder.AddMarkupContent(29, "<div class=\"product-buy-text\">Pagar</div>\n                        <img class=\"buy-image\" src=\"images/shop-button.png\">");
                builder.CloseElement();
                builder.CloseElement();
            }
        };
    }

    /// <summary>
    /// Builds the payment overlay for one product. It returns without showing anything when the
    /// servers request fails, no server is returned, none matches the product, or the first
    /// matching server has no sub-servers.
    /// </summary>
    private async Task OnPayClick(Product product)
    {
        Response r = await ServerV2.GetWithAuth("api/servers");
        if (r.StatusCode != HttpStatusCode.OK) return;
        List<ClientServer> servers = r.Content.toObject<List<ClientServer>>();
        if (!servers.Any()) return;

        // filtered is a deferred query over servers, so it is re-run each time the overlay renders
        // and each time a server is chosen. Its order follows the servers response, not
        // product.servers. For example, servers a, b, c and product.servers c, b give b then c, so
        // b is preselected.
        var filtered = servers.Where(e => product.servers.Contains(e.id));
        ClientServer selectedServer = filtered.FirstOrDefault();
        if (selectedServer == null) return;
        var subservers = selectedServer.servers;

        ClientSubserver selectedSubserver = subservers.FirstOrDefault();
        if (selectedSubserver == null) return;

        // The overlay lambda and its callbacks capture selectedServer, selectedSubserver and
        // subservers as variables, not values. Changes made by the selects are therefore what the
        // pay button passes to Pay and what the next render draws.
        PayMenu = builder =>
        {
            builder.OpenElement(30, "section");
            builder.AddAttribute(31, "class", "pay-menu");
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "smoke");
            // Clicking the backdrop clears PayMenu; because the EventCallback is bound to this
            // component, it re-renders afterwards and the overlay is removed.
            builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { PayMenu = null; }));
            builder.CloseElement();
            builder.AddMarkupContent(35, "\n                ");
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "form");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "overlap-group");
            builder.AddMarkupContent(40, "<p class=\"text-wrapper-5\">⚠\uFE0F Você precisa acessar o servidor selecionado pelo menos uma vez!</p>\n                        ");
            builder.OpenElement(41, "button");
            builder.AddAttribute(42, "class", "button btn");
            builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Pay(product, selectedServer, selectedSubserver)));
            builder.AddMarkupContent(44, "<span class=\"btn-ring\"></span>\n                            ");
            builder.OpenElement(45, "div");
            builder.AddAttribute(46, "class", "text-wrapper");
            builder.AddContent(47, "R$ ");
            builder.AddContent(48, product.price);
            builder.CloseElement();
            builder.AddMarkupContent(49, "\n                            ");
            builder.AddMarkupContent(50, "<div class=\"group\"><div class=\"overlap-group-2\"><div class=\"text-wrapper-2\">Pagar</div>\n                                    <img class=\"img\" src=\"images/shop-button.png\"></div></div>");
            builder.CloseElement();

            // The sub-server picker is only shown when there is a choice; with one sub-server it
            // stays preselected. Keyed by the selected server, so a server change renders a new
            // picker that shows the first sub-server, the one then selected.
            if (subservers.Count() > 1)
            {
                builder.OpenElement(51, "select");
                builder.SetKey(selectedServer);
                builder.AddAttribute(52, "class", "input-subserver");
                builder.AddAttribute(53, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs x) => { selectedSubserver = subservers.First(e => e.id == x.Value.ToString()); }));
                // Options are labelled by 1-based position while their values carry the ids. With
                // three sub-servers, the labels run from SubServer #1 to #3 over subservers[0] to
                // subservers[2].
                for (int i = 1; i <= subservers.Count(); i++)
                {
                    builder.OpenElement(54, "option");
                    builder.AddAttribute(55, "value", subservers[i - 1].id);
                    builder.AddContent(56, "SubServer #");
                    builder.AddContent(57, i);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // This select sets no selected option, so the browser shows its first option. That is
            // filtered's first entry and therefore matches the preselected server.
            builder.OpenElement(58, "select");
            builder.AddAttribute(59, "class", "input-server");
            // Changing the server replaces the sub-server list and the selected server, and
            // preselects that server's first sub-server, the option its select shows first.
            builder.AddAttribute(60, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) => { var selected = filtered.First(s => s.id == e.Value.ToString()); subservers = selected.servers; selectedServer = selected; selectedSubserver = subservers.First(); }));
            foreach (var server in filtered)
            {
                builder.OpenElement(61, "option");
                builder.AddAttribute(62, "value", server.id);
                builder.AddContent(63, server.name);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(64, "\n                        ");
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "product");
            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "overlap-2");
            builder.OpenElement(69, "img");
            builder.AddAttribute(70, "class", "image");
            builder.AddAttribute(71, "src", product.image_name);
            builder.CloseElement();
            builder.AddMarkupContent(72, "\n                                ");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "overlap-group-3");
            builder.OpenElement(75, "p");
            builder.AddAttribute(76, "class", "p");
            builder.AddContent(77, product.name);
            builder.CloseElement();
            builder.AddMarkupContent(78, "\n                                    ");
            builder.OpenElement(79, "p");
            builder.AddAttribute(80, "class", "text-wrapper-3");
            builder.AddContent(81, product.description);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(82, "\n                        ");
            builder.AddMarkupContent(83, "<div class=\"text-wrapper-4\">Para adquirir um produto</div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        };
    }

    /// <summary>
    /// Carries the three ids for the buy request; Pay fills it with an int product id and string
    /// server and sub-server ids.
    /// </summary>
    class BuyRequest<T, R, K>
    {
        public T product_id;
        public R server_id;
        public K sub_server_id;

        public BuyRequest(T productId, R serverId, K subServerId)
        {
            product_id = productId;
            server_id = serverId;
            sub_server_id = subServerId;
        }
    }

    private async Task Pay(Product product, ClientServer server, ClientSubserver subServer)
    {
        // Starts the button animation through JS before the request, so progress is visible while
        // the buy call is awaited.
        await JSRuntime.InvokeVoidAsync("BtnAnimation");
        var body = new BuyRequest<int, string, string>(product.id, server.id, subServer.id);
        Response r = await ServerV2.PostWithAuth("api/modules/shop/buy", body);

        if (r.StatusCode == HttpStatusCode.OK)
        {
            // The content of a 200 response is treated as an address and opened with the system's
            // default handler through Electron. Any other status leaves the overlay as it is, with
            // no message.
            await Electron.Shell.OpenExternalAsync(r.Content);
        }
    }

    /// <summary>
    /// Selects interactive server rendering with prerendering turned off, so lifecycle methods run
    /// only once the interactive connection is up, not also during a static prerender.
    /// </summary>
    private sealed class InteractiveServerModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveServerRenderMode(false);
    }
}
