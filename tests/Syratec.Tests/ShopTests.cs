/*
 * Checks the shop and streams pages against the test account server and reads each opened link
 * from the captured console. Pointing Core.domain at a path the server does not map makes every
 * call fail; AppTest sets the domain again for the next test. One test rewrites the server's
 * products file and restores it in finally, because the server reads that file on each request.
 */
using Bunit;
using Syratec.Components.Pages;
using TAIGO.ECore;
using Xunit;

namespace Syratec.Tests;

public class ShopTests : AppTest
{
    public ShopTests(AccountServerFixture fixture) : base(fixture)
    {
    }

    [Fact]
    public async Task Pay_opens_the_payment_link_for_the_chosen_server_and_sub_server()
    {
        await SignIn("steve", "steve-pass");
        var shop = Render<Shop>();
        shop.WaitForAssertion(() => Assert.Equal(new[] { "VIP", "Diamond kit" }, shop.FindAll(".product-text").Select(p => p.TextContent)));

        async Task<string> Pay()
        {
            await shop.Find(".pay-menu button.btn").ClickAsync(new());
            // Electron.Shell prints each opened address as its own line, so the last non-empty
            // line is the payment link.
            return Output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Last().Trim();
        }

        await shop.Find(".product button").ClickAsync(new());
        shop.WaitForAssertion(() => shop.Find(".pay-menu"));
        // The order number comes from a counter that every test on this server shares, so it is
        // matched by \d+. Without a choice, the link names survival and survival-1.
        Assert.Matches($"^open external: {Fixture.Domain}pay/\\d+\\?product_id=1&server_id=survival&sub_server_id=survival-1$", await Pay());

        shop.Find("select.input-subserver").Change("survival-2");
        Assert.EndsWith("product_id=1&server_id=survival&sub_server_id=survival-2", await Pay());

        shop.Find("select.input-server").Change("creative");
        // After creative is chosen, the sub-server select is gone, yet the link still names
        // creative-1.
        Assert.Empty(shop.FindAll("select.input-subserver"));
        Assert.EndsWith("product_id=1&server_id=creative&sub_server_id=creative-1", await Pay());

        shop.Find(".pay-menu .smoke").Click();
        Assert.Empty(shop.FindAll(".pay-menu"));

        Core.domain = Fixture.Domain + "missing/";
        await shop.Find(".product button").ClickAsync(new());
        Assert.Empty(shop.FindAll(".pay-menu"));
        // When loading fails, the menu must stay closed and no exception may reach the renderer.
        Assert.False(Renderer.UnhandledException.IsCompleted);
    }

    [Fact]
    public void Shop_says_so_when_the_products_cannot_be_loaded_or_there_are_none()
    {
        string products = Path.Combine(AppContext.BaseDirectory, "data", "products.json");
        string kept = File.ReadAllText(products);
        try
        {
            File.WriteAllText(products, "[]");
            var empty = Render<Shop>();
            empty.WaitForAssertion(() => Assert.Contains("Produtos ainda não adicionados", empty.Find(".news-title-error").TextContent));
        }
        finally
        {
            File.WriteAllText(products, kept);
        }

        Core.domain = Fixture.Domain + "missing/";
        var shop = Render<Shop>();
        shop.WaitForAssertion(() => Assert.Contains("Loading error", shop.Find(".news-title-error").TextContent));
    }

    [Fact]
    public async Task Streams_lists_the_streams_and_a_card_opens_its_url()
    {
        var streams = Render<Streams>();
        streams.WaitForAssertion(() => Assert.Equal(2, streams.FindAll(".video").Count));
        Assert.Equal("Redstone farms", streams.FindAll(".stream-header")[1].TextContent);
        Assert.Equal("images/twitch.png", streams.FindAll(".stream-service")[1].GetAttribute("src"));

        await streams.FindAll(".video")[1].ClickAsync(new());

        Assert.Contains("open external: https://www.twitch.tv/redstonepro", Output.ToString());
    }
}
