/*
 * Renders the home page and, after signing in, the navigation menu against the test account
 * server. Link clicks are read from the captured console, where Electron.Shell prints each address
 * it opens.
 */
using Bunit;
using Syratec.Components.Layout;
using Syratec.Components.Pages;
using Syratec.Controllers;
using Xunit;

namespace Syratec.Tests;

public class HomeTests : AppTest
{
    public HomeTests(AccountServerFixture fixture) : base(fixture)
    {
    }

    [Fact]
    public void Home_page_shows_the_servers_news_without_blank_posts()
    {
        var home = Render<Home>();

        // News loads asynchronously, so WaitForAssertion retries until exactly two posts are
        // shown.
        home.WaitForAssertion(() => Assert.Equal(2, home.FindAll(".news-element").Count));
        // The expected text is built from the same UTC moment in the machine's local time, so the
        // check holds in any time zone.
        Assert.Equal(new DateTime(2026, 12, 10, 20, 15, 0, DateTimeKind.Utc).ToLocalTime().ToString("dd.MM.yyyy HH:mm"),
            home.Find(".date-text").TextContent);
        Assert.Equal("Admin", home.Find(".owner").TextContent);
    }

    [Fact]
    public async Task Menu_shows_the_player_and_opens_social_links_outside()
    {
        await SignIn("steve", "steve-pass");

        var menu = Render<NavMenu>();

        Assert.Equal("Steve", menu.Find(".text-wrapper-4").TextContent);
        Assert.Contains(SkinController.HeadUrl, menu.Find("#skin-head").GetAttribute("style"));
        await menu.Find("a:has(img[src='discord-white-icon.png'])").ClickAsync(new());
        Assert.Contains("open external: https://discord.com/invite/example", Output.ToString());
    }
}
