/*
 * Wraps a shop's HTTP API in async calls that log in or refresh a token, read and create customer
 * carts, look up and search products, read cost centers, and add or delete cart entries. Outcomes
 * are reported through the Message event and a null or false return value rather than by throwing.
 * Each service call builds a ShopServiceRequest and passes it to GetHttpRequestPayload, which
 * sends it with the stored token and turns failed responses into a small JSON error object. The
 * caller then reads the payload as a ShopServiceError before deserializing the expected model.
 * AccessToken and Username are shared state: GetAccessToken sets both, RefreshAccessToken replaces
 * only the token, and the other calls send nothing while no token is held, so a login or a token
 * passed to the constructor must come first. ShopServiceAccessToken maps the token response and
 * round-trips through a semicolon-separated string, and ShopServiceError classifies known error
 * texts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Resources;
using System.Reflection;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GarraTix.Models.Logging;

namespace GarraTix
{
    /// <summary>
    /// Holds one session's AccessToken and Username; besides these and the resource manager, no
    /// state carries from one call to the next.
    /// </summary>
    public class ShopService
    {
        private enum UriTypes { Authorization, GetCustomerCurrentCart, CreateCustomerCart, GetArticle };
        /// <summary>
        /// Supplies the localized texts for the GarraTix.StringResources resources in this
        /// assembly; every text raised through Message is looked up here by key.
        /// </summary>
        private readonly System.Resources.ResourceManager LocalRM;

        /// <summary>
        /// Message is the only channel for status and error texts, since the service methods return
        /// only null or false on failure.
        /// </summary>
        public delegate void MessageEventHandler(object sender, MessageEventArgs e);
        public event MessageEventHandler Message;

        /// <summary>
        /// Sent as the Authorization header on GET, POST and DELETE requests while non-null;
        /// overwritten when a login or refresh payload has no error, and checked by the other calls
        /// before they send anything.
        /// </summary>
        public ShopServiceAccessToken AccessToken
        {
            get;
            set;
        }

        /// <summary>
        /// Set by GetAccessToken before its request is sent, even if the login then fails, and sent
        /// as the username parameter by the cart, user and add/delete calls.
        /// </summary>
        public string Username
        {
            get;
            set;
        }

        /// <summary>
        /// Starts without a token, so every call except GetAccessToken and RefreshAccessToken
        /// returns its empty result, with no message, until a token is obtained.
        /// </summary>
        public ShopService()
        {
            LocalRM = new System.Resources.ResourceManager("GarraTix.StringResources", Assembly.GetExecutingAssembly());
            AccessToken = null;
        }

        /// <summary>
        /// Restores a token held elsewhere, for example one rebuilt from ShopServiceAccessToken's
        /// string form; a null argument keeps the null from the parameterless constructor, and
        /// Username is not set here.
        /// </summary>
        public ShopService(ShopServiceAccessToken accessToken) : this()
        {
            if (accessToken != null)
            {
                this.AccessToken = accessToken;
            }
        }

        /// <summary>
        /// Raises Message synchronously; with no subscribers the text is dropped.
        /// </summary>
        protected virtual void OnMessage(MessageEventArgs e)
        {
            Message?.Invoke(this, e);
        }


        /// <summary>
        /// Gets the payload from the service for the given uri
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private async Task<string> GetHttpRequestPayload(ShopServiceRequest request)
        {
            // Holds the request body with password and refresh token values masked, for the log
            // line at the end; it stays empty for GET requests and requests without content.
            string loggedRequestContent = "";

            // Each call builds its own handler and HttpClient with the system proxy, so the
            // Authorization header set below applies to this request alone.
            IWebProxy proxy = WebRequest.GetSystemWebProxy();
            HttpClientHandler clientHandler = new HttpClientHandler();

            if (proxy != null)
                clientHandler.Proxy = proxy;

            var httpClient = new HttpClient(clientHandler);
            // No-cache asks intermediaries not to answer from a cache, and the ten-minute timeout
            // bounds the send, which by default also buffers the response body.
            httpClient.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue() { NoCache = true };
            httpClient.Timeout = new TimeSpan(0, 10, 0);

            HttpRequestMessage requestMessage = new HttpRequestMessage(request.Method, request.Uri);

            // Only POST and DELETE attach the request's content; GET gets the same token header
            // without a body, and any other method is sent without Authorization.
            if (request.Method == HttpMethod.Post || request.Method == HttpMethod.Delete)
            {
                if (AccessToken != null)
                {
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(AccessToken.TokenType, AccessToken.Token);
                }
                if (request.Content != null)
                {
                    requestMessage.Content = request.Content;
                    // The body is read synchronously before sending so it can be logged; the regex
                    // keeps each password or refresh token key and its separator and replaces the
                    // value up to the next &, quote, comma or brace, so password=secret&x=1
                    // becomes password=***&x=1 and "refresh_token": "abc" becomes "refresh_token":
                    // "***".
                    loggedRequestContent = Regex.Replace(request.Content.ReadAsStringAsync().Result,
                        @"((?:password|refresh_?token)[""']?\s*[=:]\s*[""']?)[^&""',}]*", "$1***", RegexOptions.IgnoreCase);
                }
            }
            else if (request.Method == HttpMethod.Get)
            {
                if (AccessToken != null)
                {
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(AccessToken.TokenType, AccessToken.Token);
                }
            }
            Console.WriteLine("GetHttpRequestPayload - " + requestMessage.RequestUri);

            string payload = "";
            HttpResponseMessage response = null;
            // The timing starts before the send, so the logged duration covers the request, the
            // body read and the error handling below.
            DateTime logStartDate = DateTime.Now;
            // Exceptions other than HttpRequestException, such as the cancellation raised when the
            // timeout passes, are not caught here and reach the caller without a log line.
            try
            {
                // The body is read before EnsureSuccessStatusCode throws, so an error response's
                // own text is still in payload when the catch runs.
                response = await httpClient.SendAsync(requestMessage);
                payload = await response.Content.ReadAsStringAsync();
                response.EnsureSuccessStatusCode();
            }
            catch (HttpRequestException)
            {
                // A null response means SendAsync itself threw, as when the host cannot be
                // reached, and the fixed error 1 object is returned; otherwise the status code
                // selects a body in the error/error_description shape that ShopServiceError reads.
                if (response != null)
                {
                    switch (response.StatusCode)
                    {
                        // Bad request is the only status whose server body is kept, so the shop's
                        // own error text reaches ShopServiceError; only an empty body is replaced.
                        case System.Net.HttpStatusCode.BadRequest:
                            Console.WriteLine("GetHttpRequestPayload - Bad request: " + requestMessage.RequestUri);
                            if (payload.Length == 0)
                            {
                                payload = "{ \"error\": \"400\", \"error_description\": \"Bad request\" }";
                            }
                            break;
                        // The 401, 403, 404, 500 and 503 branches discard the server body for a
                        // fixed object whose error field is the status number; GetCurrentUser
                        // compares against the "403" text.
                        case System.Net.HttpStatusCode.Unauthorized:
                            Console.WriteLine("GetHttpRequestPayload - Unauthorized: " + requestMessage.RequestUri);
                            payload = "{ \"error\": \"401\", \"error_description\": \"Unauthorized\" }";
                            break;
                        case System.Net.HttpStatusCode.Forbidden:
                            Console.WriteLine("GetHttpRequestPayload - Forbidden: " + requestMessage.RequestUri);
                            payload = "{ \"error\": \"403\", \"error_description\": \"Forbidden\" }";
                            break;
                        case System.Net.HttpStatusCode.NotFound:
                            Console.WriteLine("GetHttpRequestPayload - NotFound: " + requestMessage.RequestUri);
                            payload = "{ \"error\": \"404\", \"error_description\": \"Not found\" }";
                            break;
                        case System.Net.HttpStatusCode.InternalServerError:
                            Console.WriteLine("GetHttpRequestPayload - InternalServerError: " + requestMessage.RequestUri);
                            payload = "{ \"error\": \"500\", \"error_description\": \"Internal server error\" }";
                            break;
                        case System.Net.HttpStatusCode.ServiceUnavailable:
                            Console.WriteLine("GetHttpRequestPayload - ServiceUnavailable: " + requestMessage.RequestUri);
                            payload = "{ \"error\": \"503\", \"error_description\": \"Service unavailable\" }";
                            break;
                        default:
                            // Other status codes get the same error object with their number and
                            // name, so a body of another shape, such as a proxy's HTML page, is
                            // never handed to the callers' JSON parsing.
                            Console.WriteLine("HttpRequestException: " + response.StatusCode.ToString() + " " + requestMessage.RequestUri);
                            // A 409 response, for example, yields { "error": "409",
                            // "error_description": "Conflict" }.
                            payload = "{ \"error\": \"" + (int)response.StatusCode + "\", \"error_description\": \"" + response.StatusCode.ToString() + "\" }";
                            break;
                    }
                }
                else
                {
                    // Error "1" is not an HTTP status, so ErrorType finds no known case for it and
                    // callers show its description text.
                    payload = "{ \"error\": \"1\", \"error_description\": \"Keine Internet-Verbindung\" }";
                }
            }
            DateTime logEndDate = DateTime.Now;

            // Every call that does not throw is logged to the file target with its URI, elapsed
            // seconds and masked body; 2.5 seconds between the timestamps is written as Dauer 2.5
            // s, with the current culture's decimal separator.
            Logger.Log(Logger.LogTarget.File, String.Format("GetHttpRequestPayload: {0}, Dauer {1} s {2}", requestMessage.RequestUri, (logEndDate-logStartDate).TotalSeconds, loggedRequestContent));

            // Empty only when a success response had no body, because every failure path above
            // fills in a JSON error object.
            return payload;
        }


        
        /// <summary>
        /// Gets the access token for the given username and password
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public async Task<bool> GetAccessToken(string username, string password)
        {
            bool result = false;
            // Username is recorded before the request, so it changes even when the login fails.
            Username = username;
            string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.Authorization, new Dictionary<string, string> { { "username", username }, { "password", password } }));
            if (payload != null && payload.Length > 0)
            {
                // Every payload is first read as a ShopServiceError; a token response has no error
                // or errors field, so HasError is false and the same text is then read as a token.
                var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                if (error.HasError())
                {
                    // An invalid refresh token error raises no message; any other error shows all
                    // its descriptions joined by semicolons.
                    if (error.ErrorType() != ShopServiceError.ErrorTypes.RefreshTokenNotValid)
                        OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileRequestingLoginData"), error.ErrorDescriptions)));
                }
                else
                {
                    // Replaces the stored token with the parsed response; expires_in sets
                    // TokenExpiryDate relative to the moment of parsing, and the refresh token is
                    // whatever this response carries, or empty.
                    AccessToken = JsonConvert.DeserializeObject<ShopServiceAccessToken>(payload);
                    if (AccessToken != null)
                    {
                        OnMessage(new MessageEventArgs(LocalRM.GetString("strLoginDataRetrievalSuccessful")));
                        result = true;
                    }
                    else
                    {
                        OnMessage(new MessageEventArgs(LocalRM.GetString("strErrorWhileRequestingLoginData")));
                    }
                }
            }
            // True only when a token object was stored; an empty payload returns false without a
            // message.
            return result;
        }

        /// <summary>
        /// Gets a new access token using the refresh token
        /// </summary>
        /// <param name="refreshToken"></param>
        /// <returns></returns>
        public async Task<bool> RefreshAccessToken(string refreshToken)
        {
            bool result = false;
            
            // Only the refresh token is sent, under the refreshtoken key; Username stays as it
            // was, so the cart calls keep the name from the last login.
            string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.RefreshAccessToken, new Dictionary<string, string> { { "refreshtoken", refreshToken } }));
            if (payload != null && payload.Length > 0)
            {
                var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                if (error.HasError())
                {
                    // A rejected refresh token is silent here as well, and AccessToken is left
                    // unchanged on every error path.
                    if (error.ErrorType() != ShopServiceError.ErrorTypes.RefreshTokenNotValid)
                        OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileRequestingLoginData"), error.ErrorDescriptions)));
                }
                else
                {
                    // As in GetAccessToken, the whole token object is replaced, including the
                    // refresh token from this response.
                    AccessToken = JsonConvert.DeserializeObject<ShopServiceAccessToken>(payload);
                    if (AccessToken != null)
                    {
                        OnMessage(new MessageEventArgs(LocalRM.GetString("strLoginDataRetrievalSuccessful")));
                        result = true;
                    }
                    else
                    {
                        OnMessage(new MessageEventArgs(LocalRM.GetString("strErrorWhileRequestingLoginData")));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets all customer carts.
        /// </summary>
        /// <returns></returns>
        public async Task<Dictionary<string, Cart>> GetCustomerCarts()
        {
            Dictionary<string, Cart> carts = null;
            // Without a token no request is made, and null comes back with no message.
            if (AccessToken != null && AccessToken.Token != null)
            {
                string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.GetCustomerCarts, new Dictionary<string, string>{ { "username", Username } }));
                if (payload != null && payload.Length > 0)
                {
                    var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                    if (error.HasError())
                    {
                        OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strBasketRetrievalNotSuccessfulWithMessage"), error.ErrorDescriptions)));
                    }
                    else
                    {
                        // The success body is a JSON object whose property names become the
                        // dictionary keys, each mapped to a Cart.
                        Dictionary<string, Cart> retrievedCarts = JsonConvert.DeserializeObject<Dictionary<string, Cart>>(payload);
                        if (retrievedCarts != null && retrievedCarts.Count > 0)
                        {
                            carts = retrievedCarts;
                            // The wording depends on the count: three carts give the plural text
                            // with "3", and one cart gives the singular text.
                            if (retrievedCarts.Count > 1)
                            {
                                OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strBasketsSuccessfullyReceived"), retrievedCarts.Count.ToString())));
                            }
                            else
                            {
                                OnMessage(new MessageEventArgs(LocalRM.GetString("strBasketSuccessfullyReceived")));
                            }
                        }
                        else
                        {
                            // An empty object or a null result gives the not-successful message
                            // and a null return, not an empty dictionary.
                            OnMessage(new MessageEventArgs(LocalRM.GetString("strBasketRetrievalNotSuccessful")));
                        }
                    }
                }
            }
            return carts;
        }

        /// <summary>
        /// Gets the current customer cart.
        /// </summary>
        /// <returns>Cart</returns>
        public async Task<Cart> GetCustomerCurrentCart()
        {
            Cart cart = null;
            if (AccessToken != null && AccessToken.Token != null)
            {
                string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.GetCustomerCurrentCart, new Dictionary<string, string> { { "username", Username } }));
                if (payload != null && payload.Length > 0)
                {
                    var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                    if (error.HasError())
                    {
                        // A reply whose description is exactly "No cart created yet." is reported
                        // as no basket available rather than as a failure; the cart stays null
                        // either way.
                        if (error.ErrorType() == ShopServiceError.ErrorTypes.NoCartCreatedYet)
                        {
                            OnMessage(new MessageEventArgs(LocalRM.GetString("strNoBasketInShopAvailable")));
                        }
                        else
                        {
                            OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strBasketRetrievalNotSuccessfulWithMessage"), error.ErrorDescriptions)));
                        }
                    }
                    else
                    {
                        cart = JsonConvert.DeserializeObject<Cart>(payload);
                        if (cart != null)
                        {
                            OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strBasketXSuccessfullyReceived"), cart.Id)));
                        }
                        else
                        {
                            OnMessage(new MessageEventArgs(LocalRM.GetString("strBasketRetrievalNotSuccessful")));
                        }
                    }
                }
            }
            // Null when there is no token, the reply is an error, the body is empty or the body
            // parses to null.
            return cart;
        }


        /// <summary>
        /// Creates new cart for the customer
        /// </summary>
        /// <returns></returns>
        public async Task<bool> CreateUserCart()
        {
            bool created = false;
            if (AccessToken != null && AccessToken.Token != null)
            {
                // The request carries only the username, and the success body is not parsed.
                string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.CreateUserCart, new Dictionary<string, string> { { "username", Username } }));
                if (payload != null && payload.Length > 0)
                {
                    var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                    // Any payload without an error or errors field counts as a created cart.
                    if (error.HasError())
                    {
                        OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileCreatingTheBasket"), error.ErrorDescriptions)));
                    }
                    else
                    {
                        OnMessage(new MessageEventArgs(LocalRM.GetString("strBasketSuccessfullyCreated")));
                        created = true;
                    }
                }
            }
            return created;
        }


        /// <summary>
        /// Gets complete user information using the bearer token.
        /// </summary>
        /// <returns>Customer</returns>
        public async Task<Customer> GetCurrentUser()
        {
            Customer customer = null;
            if (AccessToken != null && AccessToken.Token != null)
            {
                string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.GetCurrentUser, new Dictionary<string, string> { { "username", Username } }));
                if (payload != null && payload.Length > 0)
                {
                    var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                    if (error.HasError())
                    {
                        // The fixed 403 object from GetHttpRequestPayload has error "403", so a
                        // forbidden reply returns null without a message; other errors are
                        // reported.
                        if (error.Error != "403") { OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileRequestingUserDataWithMessage"), error.ErrorDescriptions))); }
                    }
                    else
                    {
                        customer = JsonConvert.DeserializeObject<Customer>(payload);
                        if (customer == null)
                        {
                            OnMessage(new MessageEventArgs(LocalRM.GetString("strErrorWhileRequestingUserData")));
                        }
                    }
                }
            }
            return customer;
        }

        /// <summary>
        /// Gets product by number.
        /// </summary>
        /// <param name="productId"></param>
        /// <returns>Product</returns>
        public async Task<Product> GetProduct(string productId)
        {
            Product product = null;
            if (AccessToken != null && AccessToken.Token != null)
            {
                // The product id is sent as given. AddScanPositionsToCart also uses this call for
                // quantity lookups, so these messages appear during adds as well.
                string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.GetProduct, new Dictionary<string, string> { { "productid", productId } }));
                if (payload != null && payload.Length > 0)
                {
                    var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                    if (error.HasError())
                    {
                        // A description matching product with code '...' not found reports the
                        // searched id rather than the server text, so productId AR0211 gives the
                        // not-found text with AR0211.
                        if (error.ErrorType() == ShopServiceError.ErrorTypes.ProductNotFound)
                        {
                            OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strProductNotFound"), productId)));
                        }
                        else
                        {
                            OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileRetrievalOfProductDataWithMessage"), error.ErrorDescriptions)));
                        }
                    }
                    else
                    {
                        product = JsonConvert.DeserializeObject<Product>(payload);
                        if (product != null)
                        {
                            OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strProductSuccessfullyReceivedWithNumber"), product.Code, product.Name)));
                        }
                        else
                        {
                            OnMessage(new MessageEventArgs(LocalRM.GetString("strErrorWhileRetrievalOfProductData")));
                        }
                    }
                }
            }
            return product;
        }



        /// <summary>
        /// Searches the product catalogue for productds in the named query.
        /// 
        /// Search using: 
        /// - field syntax: name:'okidoki'
        /// - multiple field search: name:'iron man', brand_id:'parker', code:'AR0211'
        /// - price search: price:[0 TO 100]
        /// Multiple parameters are being interepreted as conjunctions (AND)
        /// </summary>
        /// <param name="searchValue"></param>
        /// 
        public async Task<Dictionary<string, Product>> SearchProducts(string searchValue)
        {
            Dictionary<string, Product> products = null;
            if (AccessToken != null && AccessToken.Token != null)
            {
                // searchValue is sent unchanged as the query parameter; the field syntax in the
                // summary is not parsed here.
                string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.SearchProducts, new Dictionary<string, string> { { "query", searchValue } }));
                if (payload != null && payload.Length > 0)
                {
                    var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                    if (error.HasError())
                    {
                        OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileSearchingProductsWithMessage"), error.ErrorDescriptions)));
                    }
                    else
                    {
                        // The found products are keyed by their code.
                        var json = JObject.Parse(payload);
                        products = new Dictionary<string, Product>();
                        // The success body must hold a products array; two products with code
                        // AR0211 leave one entry, the later one.
                        foreach (Product product in json["products"].ToObject<Product[]>())
                        {
                            products[product.Code] = product;
                        }
                        // The message lists all codes joined by ", ", for example "AR0211,
                        // AR0212".
                        OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strProductSuccessfullyReceived"), String.Join(", ", products.Keys))));
                    }
                }
                else
                {
                    // Unlike most calls, an empty payload is reported here as a search error.
                    OnMessage(new MessageEventArgs(LocalRM.GetString("strErrorWhileSearchingProducts")));
                }
            }
            return products;
        }

        /// <summary>
        /// Gets all cost centers
        /// </summary>
        /// <returns></returns>
        public async Task<Dictionary<string, CostCenter>> GetCostCenters()
        {
            CostCenters costCenters = null;
            if (AccessToken != null && AccessToken.Token != null)
            {
                // This request takes no parameters, so null is passed instead of a dictionary.
                string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.GetCostCenters, null));
                if (payload != null && payload.Length > 0)
                {
                    var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                    if (error.HasError())
                    {

                        OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileRequestingCostCentersWithMessage"), error.ErrorDescriptions)));
                    }
                    else
                    {
                        costCenters = JsonConvert.DeserializeObject<CostCenters>(payload);
                        if (costCenters == null)
                        {
                            OnMessage(new MessageEventArgs(LocalRM.GetString("strErrorWhileRequestingCostCenters")));
                        }
                    }
                }
            }
            // The wrapper's GetCostCenters builds the returned dictionary; no token, an error
            // reply, an empty body or a null parse all give null.
            if (costCenters != null)
            {
                return costCenters.GetCostCenters();
            }
            else
                return null;
        }


        /// <summary>
        /// Adds a scan position to the cart
        /// </summary>
        /// <param name="cartId"></param>
        /// <param name="scannedPositions"></param>
        /// <returns></returns>
        public async Task<bool> AddScanPositionsToCart(string cartId, List<ScanPosition> scannedPositions)
        {
            // Becomes true as soon as any one position is accepted, and later failures do not
            // reset it, so a mixed run still returns true; an empty list sends nothing and returns
            // false.
            bool added = false;
            if (AccessToken != null && AccessToken.Token != null)
            {
                // Condensing merges positions with the same number and cost center, so A/cc1 ×2,
                // A/cc1 ×3 and A/cc2 ×1 become A/cc1 ×5 and A/cc2 ×1.
                if (scannedPositions.Count > 0)
                {
                    // Tuple compares by its items, so positions with equal Number and CostCenter
                    // share one key.
                    Dictionary<Tuple<string, string>, ScanPosition> condensedScanPositions = new Dictionary<Tuple<string, string>, ScanPosition>();
                    foreach(var scannedPosition in scannedPositions)
                    {
                        if (!condensedScanPositions.ContainsKey(new Tuple<string, string>(scannedPosition.Number, scannedPosition.CostCenter)))
                        {
                            condensedScanPositions.Add(new Tuple<string, string>(scannedPosition.Number, scannedPosition.CostCenter), scannedPosition);
                        }
                        else
                        {
                            // The first ScanPosition object for a key is kept and its Quantity
                            // grows, so the caller's objects are changed in place.
                            condensedScanPositions[new Tuple<string, string>(scannedPosition.Number, scannedPosition.CostCenter)].Quantity += scannedPosition.Quantity;
                        }
                    }

                    // The caller's list is rewritten with the merged positions, so afterwards it
                    // holds one entry per number and cost center, and TransmittedToShop marks
                    // those the shop accepted.
                    scannedPositions.Clear();
                    foreach (var condensedScanPosition in condensedScanPositions)
                    {
                        scannedPositions.Add(condensedScanPosition.Value);
                    }
                }
                // Positions are sent one request at a time, and a failed position does not stop
                // the rest.
                foreach (var scannedPosition in scannedPositions)
                {
                    // A quantity of 0 is filled from the product's Quantity, or set to 1 when that
                    // is also 0; if the lookup returns null, the position is sent with 0.
                    if (scannedPosition.Quantity == 0)
                    {
                        Product product = await GetProduct(scannedPosition.Number);
                        if (product != null)
                        {
                            if (product.Quantity == 0)
                            {
                                scannedPosition.Quantity = 1;
                            }
                            else
                            {
                                scannedPosition.Quantity = product.Quantity;
                            }
                        }
                    }
                    // Each add sends the username, cart id, product number, quantity as text and
                    // cost center.
                    string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.AddProductToCart, 
                        new Dictionary<string, string> { { "username", this.Username }, { "cartid", cartId }, { "productid", scannedPosition.Number }, { "quantity", scannedPosition.Quantity.ToString() }, {"costcenter", scannedPosition.CostCenter }  }));
                    if (payload != null && payload.Length > 0)
                    {
                        var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                        if (error.HasError())
                        {
                            OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileAddingProductToBasketWithMessage"), error.ErrorDescriptions)));
                        }
                        else
                        {
                            var jCartModification = JsonConvert.DeserializeObject<CartModification>(payload);
                            if (jCartModification != null)
                            {
                                if (jCartModification.Entry.Product != null)
                                {
                                    OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strProductXSuccessFullyAddedToBasket"), jCartModification.Entry.Product.Code)));
                                }
                                else
                                {
                                    OnMessage(new MessageEventArgs(LocalRM.GetString("strProductSuccessFullyAddedToBasket")));
                                }
                                // Only positions whose response parsed to a CartModification are
                                // marked as transmitted.
                                scannedPosition.TransmittedToShop = true;
                                added = true;
                            }
                            else
                            {
                                // Here the position's number fills the with-message text in place
                                // of an error description.
                                OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileAddingProductToBasketWithMessage"), scannedPosition.Number)));
                            }
                        }
                    }
                }
            }
            return added;
        }

        /// <summary>
        /// Deletes entries from the cart
        /// </summary>
        /// <param name="cartId"></param>
        /// <param name="entryIds"></param>
        /// <returns></returns>
        public async Task<bool> DeleteProductsFromCart(string cartId, int[] entryIds)
        {
            // True if at least one deletion was accepted, even when other ids failed.
            bool deleted = false;
            if (AccessToken != null && AccessToken.Token != null)
            {
                // Ids are sent from the last array element to the first, one request each, so [0,
                // 2, 5] deletes 5, then 2, then 0.
                for (int i = entryIds.Length-1; i>=0; i--)
                {
                    string payload = await GetHttpRequestPayload(new ShopServiceRequest(ShopServiceRequest.RequestType.DeleteProductFromCart, 
                        new Dictionary<string, string> { { "username", Username }, { "cartid", cartId }, { "entryid", entryIds[i].ToString() } }));
                    if (payload != null && payload.Length > 0)
                    {
                        var error = JsonConvert.DeserializeObject<ShopServiceError>(payload);
                        if (error.HasError())
                        {
                            // An Entry not found reply names the id rather than the server's text.
                            if (error.ErrorType() == ShopServiceError.ErrorTypes.EntryNotFound)
                            {
                                OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strEntryXNotFoundInShop"), entryIds[i].ToString())));
                            }
                            else
                            {
                                OnMessage(new MessageEventArgs(String.Format(LocalRM.GetString("strErrorWhileDeletingProductFromBasketWithMessage"), error.ErrorDescriptions)));
                            }
                        }
                        else
                        {
                            OnMessage(new MessageEventArgs(LocalRM.GetString("strProductSuccessfullyDeletedFromBasket")));
                            deleted = true;
                        }
                    }
                    else
                    {
                        // A success response with an empty body also counts as a deletion, because
                        // GetHttpRequestPayload returns an empty string only in that case.
                        OnMessage(new MessageEventArgs(LocalRM.GetString("strProductSuccessfullyDeletedFromBasket")));
                        deleted = true;
                    }
                }
            }
            return deleted;
        }
    }

    /// <summary>
    /// Maps the token response through its JsonProperty names and round-trips through a
    /// semicolon-separated string using ToString and the string constructor.
    /// </summary>
    public class ShopServiceAccessToken
    {
        [JsonProperty(PropertyName = "access_token")]
        public string Token
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "token_type")]
        public string TokenType
        {
            get;
            set;
        }
        [JsonProperty(PropertyName = "refresh_token")]
        public string RefreshToken
        {
            get;
            set;
        }
        /// <summary>
        /// Write-only: it has no getter, so the seconds themselves are not kept and survive only as
        /// TokenExpiryDate.
        /// </summary>
        [JsonProperty(PropertyName = "expires_in")]
        public int ExpiresInSeconds
        {
            set
            {
                // "expires_in": 3600 gives an expiry one hour after the JSON was read. The value is
                // set when deserializing, not taken from the server's clock.
                this.TokenExpiryDate = DateTime.Now.AddSeconds(value);
            }
        }
        [JsonProperty(PropertyName = "scope")]
        public string Scope
        {
            get;
            set;
        }

        public DateTime TokenExpiryDate
        {
            get;
            set;
        }

        /// <summary>
        /// The defaults are empty strings and DateTime.MinValue, so Token is never null after this
        /// constructor.
        /// </summary>
        public ShopServiceAccessToken()
        {
            Token = "";
            TokenType = "";
            RefreshToken = "";
            TokenExpiryDate = new DateTime();
            Scope = "";
        }
        /// <summary>
        /// Expects at least four fields in ToString's order (token, type, expiry, scope), with the
        /// refresh token as an optional fifth; with fewer fields, all defaults stay.
        /// </summary>
        public ShopServiceAccessToken(string serializedToken) : this()
        {
            if (serializedToken != null && serializedToken.Length > 0)
            {
                string[] tokenparts = serializedToken.Split(';');
                if (tokenparts != null && tokenparts.Length > 3)
                {
                    Token = tokenparts[0];
                    TokenType = tokenparts[1];
                    // The expiry is read with DateTime.Parse under the current culture, so the
                    // string must be read under the culture it was written in; text it cannot read
                    // throws FormatException out of the constructor.
                    TokenExpiryDate = DateTime.Parse(tokenparts[2]);
                    Scope = tokenparts[3];
                    RefreshToken = tokenparts.Length > 4 ? tokenparts[4] : "";
                }
            }
        }
        /// <summary>
        /// Does not chain to the parameterless constructor, so it sets RefreshToken and Scope to
        /// empty strings itself.
        /// </summary>
        public ShopServiceAccessToken(string token, string tokenType, DateTime expiryDate)
        {
            Token = token;
            TokenType = tokenType;
            TokenExpiryDate = expiryDate;
            RefreshToken = "";
            Scope = "";
        }
        /// <summary>
        /// The field order must stay in step with the string constructor, which splits on ';' and
        /// reads the parts by position.
        /// </summary>
        public override string ToString()
        {
            return Token + ";" + TokenType + ";" + TokenExpiryDate.ToString() + ";" + Scope + ";" + RefreshToken;
        }
    }


    /// <summary>
    /// Sap error. reference
    /// </summary>
    public class ShopServiceError
    {
        /// <summary>
        /// Unknown is also returned when no description text is present at all.
        /// </summary>
        public enum ErrorTypes { Unknown=0, NoCartCreatedYet, ProductNotFound, EntryNotFound, RefreshTokenNotValid };

        /// <summary>
        /// Two error shapes are read: an errors array of type/message items, or a single error with
        /// error_description, which is also the shape GetHttpRequestPayload builds.
        /// </summary>
        [JsonProperty("errors")]
        public ShopServiceErrorItem[] Errors { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }

        [JsonProperty("error_description")]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// A non-empty error string or a non-empty errors array counts as an error;
        /// error_description alone does not.
        /// </summary>
        public bool HasError()
        {
            if (Error != null && Error.Length > 0)
                return true;
            if (Errors != null && Errors.Length > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Classifies by text: error_description wins when present, otherwise the first errors
        /// item's message is used; exact strings are checked first, then the product pattern, then
        /// the refresh-token pattern.
        /// </summary>
        public ErrorTypes ErrorType()
        {
            string errorDescription = "";
            if (ErrorDescription != null && ErrorDescription.Length > 0)
            {
                errorDescription = ErrorDescription;
            }
            if (errorDescription.Length == 0 && Errors != null && Errors.Length > 0)
            {
                errorDescription = Errors[0].Message;
            }

            switch (errorDescription)
            {
                // These two cases need the exact text, including case and, for the first, the
                // trailing period.
                case "No cart created yet.":
                    return ErrorTypes.NoCartCreatedYet;
                case "Entry not found":
                    return ErrorTypes.EntryNotFound;
                default:
                    {
                        // Case-insensitive and unanchored, so "Product with code 'AR0211' not
                        // found." matches anywhere in the text.
                        string regex = @"product with code '.*' not found.";
                        Match match = Regex.Match(errorDescription, regex, RegexOptions.IgnoreCase);
                        if (match.Success) { return ErrorTypes.ProductNotFound; }
                    }
                    break;
            }

            {
                // Reached for any text not matched above, so "Invalid refresh token: abc" gives
                // RefreshTokenNotValid.
                string regex = @"Invalid refresh token: .*.";
                Match match = Regex.Match(errorDescription, regex, RegexOptions.IgnoreCase);
                if (match.Success) { return ErrorTypes.RefreshTokenNotValid; }
            }

            return ErrorTypes.Unknown;
        }

        /// <summary>
        /// Joins error_description and every errors message with ';', so description "Bad request"
        /// with messages "a" and "b" gives "Bad request;a;b"; with neither present, the result is
        /// empty.
        /// </summary>
        public string ErrorDescriptions
        {
            get
            {
                List<string> errstr = new List<string>();
                if (ErrorDescription != null && ErrorDescription.Length > 0)
                {
                    errstr.Add(ErrorDescription);
                }
                if (Errors != null && Errors.Length > 0)
                {
                    foreach (var item in Errors)
                    {
                        errstr.Add(item.Message);
                    }
                }
                return String.Join(";", errstr.ToArray());
            }
        }
    }

    /// <summary>
    /// One entry of the errors array; ShopServiceError reads only its Message.
    /// </summary>
    public class ShopServiceErrorItem
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
