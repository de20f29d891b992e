/*
 * Runs ShopService against a shop server already running locally with known accounts, products and
 * cost centers, covering sign-in, token refresh, user lookup, carts, products, cost centers and
 * request URIs. Most tests start with SignIn, which also routes every Message event into the
 * shared Messages list, so assertions can check the text of the last call. BehindBadGateway swaps
 * the release shop URL for an in-process TLS listener that answers 502 with an HTML page, and
 * restores the URL afterward. Settings and environment variables are process-wide, so test
 * parallelization is disabled for the whole assembly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarraTix.Tests
{
    /// <summary>
    /// ShopService's jobs against the running shop stand-in (stubs/ShopServer).
    /// </summary>
    public class ShopServiceTests
    {
        /// <summary>
        /// Each test gets a fresh instance, so this list holds only the current test's messages and
        /// Last() is the message from the most recent call.
        /// </summary>
        private readonly List<string> Messages = new List<string>();

        private async Task<ShopService> SignIn(string username, string password)
        {
            ShopService shopService = new ShopService { Username = username };
            shopService.Message += (s, e) => Messages.Add(e.Message);
            // A failed sign-in fails the test at once, so the rest of each test always runs with a
            // valid token.
            Assert.True(await shopService.GetAccessToken(username, password));
            return shopService;
        }

        private async Task<Cart> NewCart(ShopService shopService)
        {
            // The cart is created first and then fetched as the current cart, which is how the
            // test learns its Id and entries.
            Assert.True(await shopService.CreateUserCart());
            return await shopService.GetCustomerCurrentCart();
        }

        /// <summary>
        /// Points the shop settings, while the body runs, at a local server that answers every
        /// request with 502 and an HTML page, as a proxy in front of a shop that is down does. It
        /// serves the stand-in's trusted localhost certificate.
        /// </summary>
        private static async Task BehindBadGateway(Func<Task> body)
        {
            // The certificate files come from GARRATIX_SHOP_DIR, or from .garratix-shop under HOME
            // when that variable is unset, so the listener presents the same localhost certificate
            // as the shop server.
            string state = Environment.GetEnvironmentVariable("GARRATIX_SHOP_DIR") ?? Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".garratix-shop");
            string pfx = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pfx");
            // openssl packs certificate and key into a PKCS#12 file with an empty password and
            // SHA1/3DES protection; the next line loads it with that empty password.
            Process.Start("openssl", $"pkcs12 -export -in {state}/localhost.crt -inkey {state}/localhost.key -out {pfx} -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1").WaitForExit();
            X509Certificate2 certificate = new X509Certificate2(pfx, "");
            // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint when
            // the setting is rewritten.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The accept loop runs on a background task for as long as the body runs; stopping the
            // listener in the finally makes the pending AcceptTcpClient throw, which ends the
            // loop.
            Task.Run(() =>
            {
                // Content-Length 41 is exactly the length of the HTML body, and Connection: close
                // matches closing each connection after its single response.
                byte[] page = Encoding.ASCII.GetBytes("HTTP/1.1 502 Bad Gateway\r\nContent-Type: text/html\r\nContent-Length: 41\r\nConnection: close\r\n\r\n<html><body>502 Bad Gateway</body></html>");
                while (true)
                {
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (SslStream ssl = new SslStream(client.GetStream()))
                    {
                        ssl.AuthenticateAsServer(certificate);
                        StreamReader reader = new StreamReader(ssl);
                        // Reading lines up to the first empty one consumes the request headers
                        // before replying; any request body is ignored.
                        while (reader.ReadLine().Length > 0) { }
                        ssl.Write(page);
                    }
                }
            });
            // The previous value is kept so the finally block can put it back even when the body
            // throws.
            object shopServer = Properties.Settings.Default["ShopServerUrlRelease"];
            Properties.Settings.Default["ShopServerUrlRelease"] = "localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            try
            {
                await body();
            }
            finally
            {
                Properties.Settings.Default["ShopServerUrlRelease"] = shopServer;
                listener.Stop();
            }
        }

        [Fact]
        public async Task GetAccessToken_RightAndWrongPassword()
        {
            ShopService shopService = await SignIn("10001", "kunde1");
            Assert.Equal("bearer", shopService.AccessToken.TokenType);
            // A fresh token must expire in the future, otherwise later calls would run with an
            // already expired token.
            Assert.True(shopService.AccessToken.TokenExpiryDate > System.DateTime.Now);

            ShopService wrong = new ShopService();
            wrong.Message += (s, e) => Messages.Add(e.Message);
            // A wrong password returns false, leaves AccessToken null and reports a fixed error
            // message.
            Assert.False(await wrong.GetAccessToken("10001", "falsch"));
            Assert.Null(wrong.AccessToken);
            Assert.Equal("Error while Requesting LoginData", Messages.Last());
        }

        [Fact]
        public async Task RefreshAccessToken_RightAndInvalid()
        {
            ShopService shopService = await SignIn("10001", "kunde1");
            ShopServiceAccessToken first = shopService.AccessToken;

            // Refreshing yields a different token, which GetCurrentUser then shows still works.
            Assert.True(await shopService.RefreshAccessToken(first.RefreshToken));
            Assert.NotEqual(first.Token, shopService.AccessToken.Token);
            Assert.NotNull(await shopService.GetCurrentUser());

            int count = Messages.Count;
            // The first refresh token, now used, is rejected, and this failure raises no message,
            // as the unchanged count shows.
            Assert.False(await shopService.RefreshAccessToken(first.RefreshToken));
            Assert.Equal(count, Messages.Count);
        }

        [Fact]
        public async Task GetCurrentUser_CustomerAndSalesRep()
        {
            Customer customer = await (await SignIn("10001", "kunde1")).GetCurrentUser();
            Assert.Equal("10001", customer.Uid);
            Assert.Equal("Anna Berger", customer.Name);
            Assert.Equal("de", customer.Language.IsoCode);

            ShopService salesRep = await SignIn("vertrieb", "vertrieb1");
            int count = Messages.Count;
            // A plain sales-rep account gets null with no message, while the account
            // '10007_vertrieb' resolves to customer 10007.
            Assert.Null(await salesRep.GetCurrentUser());
            Assert.Equal(count, Messages.Count);
            Assert.Equal("10007", (await (await SignIn("10007_vertrieb", "vertrieb1")).GetCurrentUser()).Uid);
        }

        [Fact]
        public async Task GetCustomerCurrentCart_MissingThenCreatedThenRead()
        {
            ShopService shopService = await SignIn("10002", "kunde2");

            // Customer 10002 starts with no cart, so the first read returns null and reports it
            // before a cart is created.
            Assert.Null(await shopService.GetCustomerCurrentCart());
            Assert.Equal("Kein Warenkorb im Shop gefunden", Messages.Last());

            Cart cart = await NewCart(shopService);
            Assert.NotNull(cart.Id);
            Assert.Empty(cart.Entries);
            Assert.True((await shopService.GetCustomerCarts()).ContainsKey(cart.Id));
        }

        [Fact]
        public async Task AddScanPositionsToCart_MergesByNumberAndCostCenterAndFillsQuantity()
        {
            ShopService shopService = await SignIn("10003", "kunde3");
            Cart cart = await NewCart(shopService);
            // Expected merge: the two 4712/KS300 lines become one of quantity 5, while 4712 with
            // an empty cost center stays separate. 4711 with quantity 0 becomes 10, the quantity
            // GetProduct reports for it, and 4713 with quantity 0 becomes 1.
            var positions = new List<ScanPosition>
            {
                new ScanPosition { Number = "4712", Quantity = 2, CostCenter = "KS300" },
                new ScanPosition { Number = "4712", Quantity = 3, CostCenter = "KS300" },
                new ScanPosition { Number = "4712", Quantity = 1, CostCenter = "" },
                new ScanPosition { Number = "4711", Quantity = 0, CostCenter = "KS300" },
                new ScanPosition { Number = "4713", Quantity = 0, CostCenter = "" }
            };

            Assert.True(await shopService.AddScanPositionsToCart(cart.Id, positions));

            // The list is changed in place: five positions go in and four come out, one per cart
            // entry.
            Assert.Equal(4, positions.Count);
            Assert.All(positions, p => Assert.True(p.TransmittedToShop));
            OrderEntry[] entries = (await shopService.GetCustomerCurrentCart()).Entries;
            // Entries come back in the order the merged positions were added, and a missing cost
            // center yields an empty number.
            Assert.Equal(new[] { "4712/5/KS300", "4712/1/", "4711/10/KS300", "4713/1/" },
                entries.Select(e => e.Product.Code + "/" + e.Quantity + "/" + e.CostCenter?.Number));
            Assert.Equal(0.5f, entries[0].TotalPrice.Value, 3);
            Assert.Equal("Montage", entries[0].CostCenter.Name);
        }

        [Fact]
        public async Task DeleteProductsFromCart_RemovesEntriesAndReportsMissingOnes()
        {
            ShopService shopService = await SignIn("10003", "kunde3");
            Cart cart = await NewCart(shopService);
            await shopService.AddScanPositionsToCart(cart.Id, new List<ScanPosition>
            {
                new ScanPosition { Number = "4711", Quantity = 1, CostCenter = "" },
                new ScanPosition { Number = "4712", Quantity = 1, CostCenter = "" },
                new ScanPosition { Number = "4713", Quantity = 1, CostCenter = "" }
            });

            // Entry numbers 0 and 2 remove the first and third added entries, leaving only 4712.
            Assert.True(await shopService.DeleteProductsFromCart(cart.Id, new[] { 0, 2 }));
            Assert.Equal(new[] { "4712" }, (await shopService.GetCustomerCurrentCart()).Entries.Select(e => e.Product.Code));

            // An entry number that does not exist makes the call return false and names that
            // number in the message.
            Assert.False(await shopService.DeleteProductsFromCart(cart.Id, new[] { 5 }));
            Assert.Equal("Product 5 was not found in our shop or not available for your selected pickup location.", Messages.Last());
        }

        [Fact]
        public async Task GetProduct_FoundAndUnknown()
        {
            ShopService shopService = await SignIn("10001", "kunde1");

            Product product = await shopService.GetProduct("4711");
            Assert.Equal("Sechskantschraube DIN 931 M8x40", product.Name);
            Assert.Equal(10, product.Quantity);
            Assert.Equal("Product 4711(Sechskantschraube DIN 931 M8x40) received successfully!", Messages.Last());

            Assert.Null(await shopService.GetProduct("9999"));
            Assert.Equal("Product not found", Messages.Last());
        }

        [Fact]
        public async Task SearchProducts_ReturnsTheProductsFoundByCode()
        {
            ShopService shopService = await SignIn("10001", "kunde1");

            Dictionary<string, Product> products = await shopService.SearchProducts("DIN 931");

            // Keys are sorted before comparing because a Dictionary's enumeration order is not
            // something to rely on.
            Assert.Equal(new[] { "4711", "4714" }, products.Keys.OrderBy(k => k));
            Assert.Equal("Produkte erfolgreich angefragt. Folgende Produkte wurden empfangen: 4711, 4714", Messages.Last());
        }

        [Fact]
        public async Task GetCostCenters_OfTheSignedInCustomer()
        {
            Dictionary<string, CostCenter> costCenters = await (await SignIn("10001", "kunde1")).GetCostCenters();

            Assert.Equal(new[] { "KS100", "KS200" }, costCenters.Keys);
            Assert.Equal("Lager", costCenters["KS200"].Name);
        }

        [Fact]
        public async Task UnlistedStatusWithHtmlPage_IsReportedAsError()
        {
            await BehindBadGateway(async () =>
            {
                // The token is built directly instead of signing in, because the listener answers
                // every request with 502 and never checks it.
                ShopService shopService = new ShopService(new ShopServiceAccessToken("token", "bearer", DateTime.Now.AddHours(1)));
                shopService.Message += (s, e) => Messages.Add(e.Message);

                Assert.Null(await shopService.GetProduct("4711"));
                Assert.StartsWith("Error while Retrieval of Product Data:", Messages.Last());
                // BadGateway is the HttpStatusCode name for 502, so the message ends with the
                // status rather than with the HTML page.
                Assert.EndsWith("BadGateway", Messages.Last());

                // Any cart id serves here, since the listener never looks at the request.
                Assert.False(await shopService.DeleteProductsFromCart("00100000", new[] { 0 }));
                Assert.StartsWith("Die Warenposition konnte nicht", Messages.Last());
            });
        }

        [Fact]
        public void ShopServiceRequest_PutsQueryParametersIntoGetUris()
        {
            var currentUser = new ShopServiceRequest(ShopServiceRequest.RequestType.GetCurrentUser, null);
            var search = new ShopServiceRequest(ShopServiceRequest.RequestType.SearchProducts, new Dictionary<string, string> { { "query", "DIN 931" } });

            // GetCurrentUser adds its fields list to the URI even with no parameters passed, and
            // the space in the search query is percent-encoded as %20.
            Assert.Equal("https://localhost:9002/webservices/v2/garratix/users/current?fields=uid,name,lastName,firstName,language", currentUser.Uri);
            Assert.EndsWith("/products/search?query=DIN%20931", search.Uri);
        }
    }
}
