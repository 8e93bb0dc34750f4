/*
 * Checks the running site end to end over HTTP, posting URL-encoded forms and reading pages as
 * text without following redirects, so each redirect is asserted through its Location header.
 * Helpers create a unique user, log it in and post an ad with a random type, which the site's
 * GetSelectedData endpoint then returns as JSON. A second HttpClient stands for a second user with
 * a separate session. Admin tests log in with the fixed admin name and password in AdminLogin.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public record Ad(int Id, int? Uid, string Type, string Description);

// Drives the site that test.sh started, as a browser would; each test has its own cookies and data.
public class SiteTests
{
    HttpClient client = NewClient();

    /// <summary>
    /// With AllowAutoRedirect off, a redirect comes back as a 3xx response carrying its Location,
    /// and the handler's default cookie container keeps the login session across requests.
    /// </summary>
    static HttpClient NewClient() => new HttpClient(new HttpClientHandler { AllowAutoRedirect = false })
    {
        BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080")
    };

    /// <summary>
    /// The N format is 32 hex digits without hyphens; keeping the first ten makes names short while
    /// keeping clashes between tests unlikely.
    /// </summary>
    static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 10);

    /// <summary>
    /// Reads the body whatever the status, so error pages and redirects come back as text instead
    /// of throwing.
    /// </summary>
    static async Task<string> Get(string url, HttpClient c) => await (await c.GetAsync(url)).Content.ReadAsStringAsync();

    Task<string> Get(string url) => Get(url, client);

    static Task<HttpResponseMessage> Post(string url, string form, HttpClient c) =>
        c.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));

    Task<HttpResponseMessage> Post(string url, string form) => Post(url, form, client);

    async Task<string> PostText(string url, string form) => await (await Post(url, form)).Content.ReadAsStringAsync();

    async Task<string> Location(Task<HttpResponseMessage> response) => (await response).Headers.Location?.ToString();

    /// <summary>
    /// An empty body means no ad matched; System.Text.Json matches names case-sensitively by
    /// default, so the JSON must use Id, Uid, Type and Description as written.
    /// </summary>
    static Ad FindAd(string json) => json == "" ? null : JsonSerializer.Deserialize<Ad>(json);

    async Task<string> SignUpAndLogin(HttpClient c)
    {
        var name = Unique();
        // The signup response is not checked here; the login assertion below shows that the
        // account exists.
        await Post("/User/Signup", $"UserName={name}&Password=pw", c);
        Assert.Equal("true", await (await Post("/Home/Checklogin", $"UserName={name}&Password=pw", c)).Content.ReadAsStringAsync());
        return name;
    }

    // Signs up, logs in and posts an ad of a new type; returns the ad as the site finds it by type.
    async Task<Ad> LoginAndPostAd(HttpClient c = null)
    {
        c ??= client;
        await SignUpAndLogin(c);
        var type = Unique();
        // The text field becomes the ad's Description, as FindAdByType checks: type abc gives
        // about abc, with the + decoding to a space.
        await Post("/Ad/Create", $"Type={type}&text=about+{type}", c);
        return FindAd(await Get("/Home/GetSelectedData?Type=" + type, c));
    }

    async Task AdminLogin() =>
        Assert.Equal("/Admin/Afterlogin", await Location(Post("/Admin/Checklogin", "UserName=testadmin&Password=testpassword")));

    [Fact]
    public async Task HomePageListsAds()
    {
        var ad = await LoginAndPostAd();
        Assert.Contains($"/Ad/Details/{ad.Id}", await Get("/Home/Index"));
    }

    [Fact]
    public async Task FindAdByType()
    {
        var ad = await LoginAndPostAd();
        Assert.Equal("about " + ad.Type, ad.Description);
        Assert.Null(FindAd(await Get("/Home/GetSelectedData?Type=" + Unique())));
    }

    [Fact]
    public async Task SignUpThenLogin()
    {
        var name = Unique();
        Assert.Equal("/Home/login", await Location(Post("/User/Signup", $"UserName={name}&Password=pw")));
        Assert.Equal("true", await PostText("/Home/Checklogin", $"UserName={name}&Password=pw"));
        Assert.Contains("<h2>Ads</h2>", await Get("/Ad/Index"));
    }

    [Fact]
    public async Task WrongPasswordIsRefusedAndLogoutEndsTheSession()
    {
        var name = await SignUpAndLogin(client);
        Assert.Equal("false", await PostText("/Home/Checklogin", $"UserName={name}&Password=wrong"));
        // After logout, both a page view and a form post to the ad pages redirect to login.
        Assert.Equal("/Home/login", await Location(client.GetAsync("/Home/logout")));
        Assert.Equal("/Home/login", await Location(client.GetAsync("/Ad/Index")));
        Assert.Equal("/Home/login", await Location(Post("/Ad/Create", "Type=a&text=b")));
    }

    [Fact]
    public async Task CheckUserName()
    {
        var name = await SignUpAndLogin(client);
        // A taken name gives a JSON string message, while a free name gives an empty body.
        Assert.Equal("\"The username already exists\"", await Get("/User/CheckUserName?UserName=" + name));
        Assert.Equal("", await Get("/User/CheckUserName?UserName=" + Unique()));
    }

    [Fact]
    public async Task ContactCheckAndAboutPages()
    {
        Assert.Contains("action=\"/Home/check\"", await Get("/Home/Contact"));
        Assert.Contains("Thank you", await PostText("/Home/check", "Email=a&Message=b"));
        Assert.Contains("About us</h2>", await Get("/Home/Aboutus"));
    }

    [Fact]
    public async Task AdListsNeedLoginAndMyAdsShowOnlyOwnAds()
    {
        Assert.Equal("/Home/login", await Location(client.GetAsync("/Ad/Index")));
        Assert.Equal("/Home/login", await Location(client.GetAsync("/Ad/show_my_ads/1")));
        var mine = await LoginAndPostAd();
        var other = await LoginAndPostAd(NewClient());
        var myAds = await Get($"/Ad/show_my_ads/{mine.Uid}");
        // The own-ads list shows an Edit link for this user's ad and leaves out the other ad; the
        // full list shows other users' ads with Details but no Edit link.
        Assert.Contains($"/Ad/Edit/{mine.Id}", myAds);
        Assert.DoesNotContain($"/Ad/Details/{other.Id}", myAds);
        var all = await Get("/Ad/Index");
        Assert.Contains($"/Ad/Details/{other.Id}", all);
        Assert.DoesNotContain($"/Ad/Edit/{other.Id}", all);
    }

    [Fact]
    public async Task PostedAdBelongsToItsPoster()
    {
        var ad = await LoginAndPostAd();
        // The listing links each ad to its poster's ads, which shows that the Uid came from the
        // logged-in user.
        Assert.Contains($"/Ad/show_my_ads/{ad.Uid}\"", await Get("/Ad/Index"));
    }

    [Fact]
    public async Task UploadedPicturesLandInFiles()
    {
        var name = Unique();
        // Two files go under the form field files: a .jpg holding the text picture and a one-byte
        // .aspx.
        var form = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes("picture")), "files", name + ".jpg" } };
        form.Add(new ByteArrayContent(new byte[1]), "files", name + ".aspx");
        // AppContext.BaseDirectory is the test output folder, normally bin/configuration/framework
        // under the tests project, so four levels up is the folder holding src.
        name = Path.Combine(AppContext.BaseDirectory, "../../../../src/Files", name);
        // The same form is sent twice, first without a session, which only redirects to login.
        Assert.Equal("/Home/login", await Location(client.PostAsync("/Ad/Save", form)));
        await SignUpAndLogin(client);
        Assert.Contains("Post an ad", await (await client.PostAsync("/Ad/Save", form)).Content.ReadAsStringAsync());
        Assert.Equal("picture", File.ReadAllText(name + ".jpg"));
        // The .jpg must be stored with its content, while the .aspx must not be written.
        Assert.False(File.Exists(name + ".aspx"));
    }

    [Fact]
    public async Task AdDetails()
    {
        var ad = await LoginAndPostAd();
        Assert.Contains($"<h2>{ad.Type}</h2>", await Get($"/Ad/Details/{ad.Id}"));
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/Ad/Details/999999999")).StatusCode);
    }

    [Fact]
    public async Task EditAd()
    {
        var ad = await LoginAndPostAd();
        var type = Unique();
        Assert.Contains($"value=\"{ad.Type}\"", await Get($"/Ad/Edit/{ad.Id}"));
        var other = NewClient();
        await SignUpAndLogin(other);
        Assert.Equal(HttpStatusCode.NotFound, (await Post($"/Ad/Edit/{ad.Id}", $"Id={ad.Id}&Type={type}", other)).StatusCode);
        // The owner's form leaves out Uid; the record equality below compares all four properties,
        // so Id and Uid must stay the same while Type and Description change.
        await Post($"/Ad/Edit/{ad.Id}", $"Id={ad.Id}&Type={type}&text=changed");
        Assert.Equal(ad with { Type = type, Description = "changed" }, FindAd(await Get("/Home/GetSelectedData?Type=" + type)));
    }

    [Fact]
    public async Task DeleteAd()
    {
        var ad = await LoginAndPostAd();
        var other = NewClient();
        await SignUpAndLogin(other);
        Assert.Equal(HttpStatusCode.NotFound, (await Post($"/Ad/Delete/{ad.Id}", "", other)).StatusCode);
        await Post($"/Ad/Delete/{ad.Id}", "");
        Assert.Null(FindAd(await Get("/Home/GetSelectedData?Type=" + ad.Type)));
    }

    [Fact]
    public async Task AddedCommentShowsUnderItsAd()
    {
        var ad = await LoginAndPostAd();
        var text = Unique();
        // Addcomment redirects to the commented ad's Details page, which then shows the comment as
        // well.
        Assert.Equal($"/Ad/Details/{ad.Id}", await Location(Post("/Comment/Addcomment", $"post_id={ad.Id}&text={text}")));
        Assert.Contains(text, await Get($"/Comment/ShowComments/{ad.Id}"));
        Assert.Contains(text, await Get($"/Ad/Details/{ad.Id}"));
    }

    [Fact]
    public async Task AdminLoginRefusesWrongPassword()
    {
        // A wrong password and a visit to Afterlogin without an admin login both redirect to
        // /Admin/Index.
        Assert.Equal("/Admin/Index", await Location(Post("/Admin/Checklogin", "UserName=testadmin&Password=wrong")));
        Assert.Equal("/Admin/Index", await Location(client.GetAsync("/Admin/Afterlogin")));
        await AdminLogin();
    }

    [Fact]
    public async Task AdminListsShowsAndDeletesAds()
    {
        // The ad is posted from a separate client, so this test's client holds only the admin
        // session.
        var ad = await LoginAndPostAd(NewClient());
        await AdminLogin();
        Assert.Contains($"/Admin/Delete/{ad.Id}", await Get("/Admin/Afterlogin"));
        Assert.Contains($"/Admin/Details/{ad.Id}", await Get("/Admin/Ad_View"));
        Assert.Contains($"<h2>{ad.Type}</h2>", await Get($"/Admin/Details/{ad.Id}"));
        Assert.Equal("/Admin/Afterlogin", await Location(Post($"/Admin/Delete/{ad.Id}", "")));
        Assert.DoesNotContain($"/Admin/Details/{ad.Id}", await Get("/Admin/Afterlogin"));
    }

    [Fact]
    public async Task AdminManagesUsers()
    {
        Assert.Equal("/Home/login", await Location(client.GetAsync("/User/Index")));
        var name = await SignUpAndLogin(NewClient());
        await AdminLogin();
        // Takes the id from the admin's user table: for a cell with the name followed by a link to
        // /User/Details/42, Groups[1] is 42, or empty if no row matches.
        var uid = Regex.Match(await Get("/User/Index"), $@"<td>{name}</td>\s*<td><a href=""/User/Details/(\d+)").Groups[1].Value;
        Assert.Contains($"<h2>{name}</h2>", await Get("/User/Details/" + uid));
        Assert.Contains($"value=\"{name}\"", await Get("/User/Edit/" + uid));
        await Post("/User/Edit/" + uid, $"Uid={uid}&UserName={name}x&Password=pw");
        Assert.Contains($"<h2>{name}x</h2>", await Get("/User/Delete/" + uid));
        await Post("/User/Delete/" + uid, "");
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/User/Details/" + uid)).StatusCode);
    }

    [Fact]
    public async Task ErrorPage()
    {
        Assert.Contains("<h2>Error</h2>", await Get("/Admin/Error"));
        // A plain GET to Addcomment fails with 500, and its body is the same error page.
        var failed = await client.GetAsync("/Comment/Addcomment");
        Assert.Equal(HttpStatusCode.InternalServerError, failed.StatusCode);
        Assert.Contains("<h2>Error</h2>", await failed.Content.ReadAsStringAsync());
    }
}
