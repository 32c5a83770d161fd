/*
 * Covers the settings page and its MineCraft and mods tabs, plus the loading screen. Each value a
 * tab keeps goes to a file in the current folder, which AppTest makes new for each test. That is
 * why a tab rendered again reads back what the last one wrote, and why no test sees another's
 * files. The folder dialog is answered through Console.In, and opened links show up in the
 * captured console.
 */
using BellaVik.Components.DefaultComponents;
using BellaVik.Components.Pages;
using Bunit;
using TAIGO.ECore.Services;
using Xunit;

namespace Syratec.Tests;

public class SettingsTests : AppTest
{
    public SettingsTests(AccountServerFixture fixture) : base(fixture)
    {
    }

    private IRenderedComponent<SettingsMineCraftComponent> MineCraftTab()
    {
        var tab = Render<SettingsMineCraftComponent>();
        // The modpack options come from the server asynchronously; once they appear, the tab has
        // finished loading.
        tab.WaitForAssertion(() => Assert.NotEmpty(tab.FindAll("select.select option")));
        return tab;
    }

    [Fact]
    public async Task Memory_slider_writes_memory_data_and_a_new_tab_shows_that_step()
    {
        // total is the memory the runtime can use, in MB. Slider step 8 must store total / 18 * 8,
        // divided first in whole numbers: for example, 16384 MB gives 910 * 8 = 7280.
        long total = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1024 / 1024;

        await MineCraftTab().Find("#input").ChangeAsync(new() { Value = "8" });

        Assert.Equal((total / 18 * 8).ToString(), File.ReadAllText("memory.data"));
        var again = MineCraftTab();
        Assert.Equal("8", again.Find("#input").GetAttribute("value"));
        Assert.Equal($"{total / 18 * 8}MB", again.Find(".memory-text").TextContent);

        // Step 0 stores 0, and a new tab then shows AUTO instead of a size.
        await again.Find("#input").ChangeAsync(new() { Value = "0" });
        Assert.Equal("0", File.ReadAllText("memory.data"));
        Assert.Equal("AUTO", MineCraftTab().Find(".memory-text").TextContent);
    }

    [Fact]
    public async Task Install_path_is_asked_for_and_a_cancelled_dialog_keeps_it()
    {
        string games = Path.Combine(Directory.GetCurrentDirectory(), "games");
        var tab = MineCraftTab();

        // The dialog reads one line from Console.In. A path chooses that folder and writes
        // directory.data; an empty line cancels, so the stored path stays.
        Console.SetIn(new StringReader(games + "\n"));
        await tab.Find(".path").ClickAsync(new());
        tab.WaitForAssertion(() => Assert.Equal(games, tab.Find(".path").TextContent));
        Assert.Equal(games, DirectoryService.GetDirPath());

        Console.SetIn(new StringReader("\n"));
        await tab.Find(".path").ClickAsync(new());
        Assert.Equal(games, DirectoryService.GetDirPath());

        await tab.Find(".screen-button").ClickAsync(new());
        // The screen button opens the minecraft folder under the chosen path.
        Assert.Contains("open external: " + Path.Combine(games, "TAIGO.ECore", "minecraft"), Output.ToString());
    }

    [Fact]
    public async Task Modpack_select_offers_the_first_servers_assemblies_and_stores_the_choice()
    {
        var tab = MineCraftTab();
        Assert.Equal(new[] { "Survival Classic", "Survival Plus" },
            tab.FindAll("select.select option").Select(o => o.GetAttribute("value")));

        await tab.Find("select.select").ChangeAsync(new() { Value = "Survival Plus" });

        // The choice is stored under the id survival, the server whose assemblies the select
        // offered.
        Assert.Equal("Survival Plus", await AssembliesService.GetAssemblyAsync("survival"));
        Assert.Equal("Survival Plus", MineCraftTab().Find("option[selected]").GetAttribute("value"));
    }

    [Fact]
    public void Mods_tab_lists_the_jars_of_the_mods_folder_or_says_there_are_none()
    {
        Assert.Contains("Моды не установлены", Render<SettingsModsComponent>().Markup);

        string mods = Directory.CreateDirectory(Path.Combine(DirectoryService.GetDirPath(), "TAIGO.ECore", "minecraft", "mods")).FullName;
        // b.jar is written before a.jar, and notes.txt is added, to show that the list is sorted
        // by name and keeps only .jar files.
        File.WriteAllText(Path.Combine(mods, "b.jar"), "");
        File.WriteAllText(Path.Combine(mods, "a.jar"), "");
        File.WriteAllText(Path.Combine(mods, "notes.txt"), "");

        Assert.Equal(new[] { "a.jar", "b.jar" }, Render<SettingsModsComponent>().FindAll(".mod").Select(m => m.TextContent));
    }

    [Fact]
    public async Task Settings_tabs_switch_and_back_goes_home()
    {
        // The page starts on the MineCraft tab; clicking the second tab replaces it with the mods
        // tab.
        Navigation.NavigateTo("/settings");
        var settings = Render<Settings>();
        Assert.Single(settings.FindComponents<SettingsMineCraftComponent>());

        await settings.FindAll(".tab")[1].ClickAsync(new());
        Assert.Single(settings.FindComponents<SettingsModsComponent>());
        Assert.Empty(settings.FindComponents<SettingsMineCraftComponent>());

        await settings.FindAll(".tab")[0].ClickAsync(new());
        Assert.Single(settings.FindComponents<SettingsMineCraftComponent>());

        await settings.Find("button.settings").ClickAsync(new());
        Assert.Equal(Navigation.BaseUri, Navigation.Uri);
    }

    [Fact]
    public void Loading_screen_shows_the_query_and_its_spinner_only_when_asked()
    {
        // Each render follows a navigation, so the page sees that query; the spinner appears only
        // with loadingAnim=true.
        Navigation.NavigateTo("/umf?header=A&description=B&loadingAnim=true");
        var umf = Render<Syratec.Components.Pages.UMF>();
        Assert.Equal("A", umf.Find(".header").TextContent);
        Assert.Equal("B", umf.Find(".description").TextContent);
        Assert.Single(umf.FindAll(".btn-ring.btn-process"));

        Navigation.NavigateTo("/umf?header=A&loadingAnim=false");
        Assert.Empty(Render<Syratec.Components.Pages.UMF>().FindAll(".btn-ring"));
    }
}
