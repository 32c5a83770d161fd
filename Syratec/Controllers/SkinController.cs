/*
 * Serves the signed-in user's skin and cape images under api/my by fetching them from a remote
 * service, authenticating with the bearer token in Core.user and building the address from
 * Core.domain. Each action returns the bytes as a PNG named after the user, or 404 when upstream
 * does not answer 200.
 */
using TAIGO.ECore;

using Microsoft.AspNetCore.Mvc;

using ECore.Utilities;

using System.Net;

namespace Syratec.Controllers;

[Route("api/my")]
public class SkinController : Controller
{
    /// <summary>
    /// The random suffix is generated once, when the class is first used, so this URL stays fixed
    /// for the process unless reassigned.
    /// </summary>
    public static string HeadUrl { get; set; } = "/api/my/skin?random=" + StringUtils.RandomString(5, false);
    public static string RoleName { get; set; } = string.Empty;

    [HttpGet("skin")]
    public async Task<IActionResult> GetSkin()
    {
        using HttpClient httpClient = new();
        httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Core.user.bearer);
        httpClient.Timeout = TimeSpan.FromSeconds(200);

        using HttpResponseMessage response = await httpClient.GetAsync(Core.domain + "api/services/yggdrasil/skin/my");
        // Any other status, including other 2xx codes, reaches the caller as a plain 404.
        if (response.StatusCode != HttpStatusCode.OK)
        {
            return NotFound();
        }

        byte[] imageData = await response.Content.ReadAsByteArrayAsync();
        MemoryStream memoryStream = new(imageData);

        // The image is fully buffered in memory and always labelled image/png, whatever content
        // type upstream sent.
        return File(memoryStream, "image/png", Core.user.username + ".png");
    }

    [HttpGet("cape")]
    public async Task<IActionResult> GetCape()
    {
        using HttpClient httpClient = new();
        httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Core.user.bearer);
        httpClient.Timeout = TimeSpan.FromSeconds(200);

        using HttpResponseMessage response = await httpClient.GetAsync(Core.domain + "api/services/yggdrasil/cape/my");
        if (response.StatusCode != HttpStatusCode.OK)
        {
            return NotFound();
        }

        byte[] imageData = await response.Content.ReadAsByteArrayAsync();
        MemoryStream memoryStream = new(imageData);

        // The cape gets the same download name as the skin: the username plus .png.
        return File(memoryStream, "image/png", Core.user.username + ".png");
    }
}
