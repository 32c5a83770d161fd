/*
 * Drives the Login page as a user would, then checks what sign-in leaves behind: Core.user, the
 * token file, the address and the banner messages. The account server keeps its wrong-password
 * counts for the whole run, because the fixture starts it only once.
 */
using Bunit;
using TAIGO.ECore;
using Xunit;

namespace Syratec.Tests;

public class LoginTests : AppTest
{
    public LoginTests(AccountServerFixture fixture) : base(fixture)
    {
    }

    [Fact]
    public async Task Sign_in_keeps_the_servers_name_and_token_and_goes_home()
    {
        await SignIn("steve", "steve-pass");

        Assert.Equal("Steve", Core.user.username);
        Assert.NotEmpty(Core.user.bearer);
        // The token file lands in the current folder, which AppTest makes a new temporary one for
        // each test, so no earlier test can leave it there.
        Assert.Equal(File.ReadAllText("access_token.taigo"), Core.user.bearer);
        Assert.Equal(Navigation.BaseUri, Navigation.Uri);
    }

    [Fact]
    public async Task Two_factor_code_is_asked_for_then_accepted()
    {
        var login = await SignIn("Alex", "alex-pass");
        // Alex has a two-factor code, so the first try without one is refused and the banner asks
        // for it.
        Assert.Contains("2Fa", Banner().Single());

        login.Find("input.palavra-passe").Change("424242");
        await login.Find("#button").ClickAsync(new());

        Assert.Equal("Alex", Core.user.username);
        Assert.Equal(Navigation.BaseUri, Navigation.Uri);
    }

    [Theory]
    [InlineData("steve", "wrong", "O nome de usuário ou senha está incorreto")]
    [InlineData("nobody", "steve-pass", "Não existe nenhum usuário com esse nome")]
    [InlineData(" ", "steve-pass", "Preencha todos os campos")]
    public async Task Refused_sign_in_shows_why_and_frees_the_button(string username, string password, string message)
    {
        await SignIn(username, password);

        Assert.Contains(message, Banner().Single());
        Assert.Equal("Unloading", JSInterop.Invocations.Last().Identifier);
        Assert.False(File.Exists("access_token.taigo"));
    }

    [Fact]
    public async Task Three_wrong_passwords_in_a_row_lock_the_account()
    {
        // The server counts failures per stored name and answers 429 once the count reaches 3,
        // before it checks the password. A correct password on the fourth try is therefore
        // refused, and Herobrine stays locked for the rest of the run.
        for (int i = 0; i < 3; i++)
        {
            await SignIn("Herobrine", "wrong");
        }
        await SignIn("Herobrine", "herobrine-pass");

        Assert.Contains("bloqueada", Banner().Last());
        Assert.False(File.Exists("access_token.taigo"));
    }
}
