// Stand-in for the billing server that payit calls: GET {hheader}/myapi.php?ationid=payit&...
// Billing is not rebuilt here: it prints the parameters of each request and always answers "unpaid", never paid.
var app = WebApplication.Create(args);
app.MapGet("/myapi.php", (HttpRequest request) =>
{
    foreach (var p in request.Query)
    {
        Console.WriteLine(p.Key + "=" + p.Value);
    }
    return "unpaid";
});
app.Run("http://127.0.0.1:8080");
