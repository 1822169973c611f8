/*
 * One shared HttpClient downloads a URL's body and decodes it as UTF-8. The partial-class members
 * below give each listed activity and CheckVplan its own getHTML, which forwards to that download.
 */
using System.Net.Http;
using System.Text;

namespace Test_App_Vertretungsplan_1.Resources.layout
{
    //Seite vom Server holen (HTTP GET, UTF-8); alle Klassen, die den Server fragen, teilen diese Umsetzung
    static class Server
    {
        static readonly HttpClient client = new HttpClient();

        public static string getHTML(string url)
        {
            // GetResult blocks the calling thread until the download ends. Network errors and
            // non-success statuses surface as exceptions to the caller, since nothing is caught
            // here. The response's declared charset is ignored.
            return Encoding.UTF8.GetString(client.GetByteArrayAsync(url).GetAwaiter().GetResult());
        }
    }

    public partial class BereitsDetailActivity { string getHTML(string url) { return Server.getHTML(url); } }
    public partial class EinschrDetailActivity { string getHTML(string url) { return Server.getHTML(url); } }
    public partial class NeuDetailActivity { string getHTML(string url) { return Server.getHTML(url); } }
    public partial class EinschreibungenActivity { string getHTML(string url) { return Server.getHTML(url); } }
    partial class CheckVplan { string getHTML(string url) { return Server.getHTML(url); } }
    public partial class NachhilfeActivity { string getHTML(string url) { return Server.getHTML(url); } }
    public partial class NachhilfeDetailActivity { string getHTML(string url) { return Server.getHTML(url); } }
    public partial class NachrichtenActivity { string getHTML(string url) { return Server.getHTML(url); } }
}
