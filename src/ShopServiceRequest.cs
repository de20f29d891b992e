/*
 * Describes one call to the shop's REST web services as an absolute URL, an HTTP method and an
 * optional body, all built in the constructor. The parameterless constructor loads host, site id
 * and client id from application settings. The typed constructor chains to it, fills the URL
 * template that matches the request type with those values and with entries from the caller's
 * dictionary, and picks the method. Token requests get a form-encoded body and adding a cart entry
 * gets a JSON body. GET requests get their query string appended last from the shared parameter
 * dictionary.
 */
namespace GarraTix
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text;

    public class ShopServiceRequest
    {
        /// <summary>
        /// Each member selects one URL template, HTTP method and set of required dictionary keys in
        /// the typed constructor; a value outside these falls to the default case.
        /// </summary>
        public enum RequestType
        {
            Authorization,
            RefreshAccessToken,
            GetCurrentUser,
            GetCustomerCarts,
            GetCustomerCurrentCart,
            CreateUserCart,
            AddProductToCart,
            DeleteProductFromCart,
            GetProduct,
            SearchProducts,
            GetProductStock,
            GetCostCenters,
            GetCostCenter
        }

        #region Fields

        /// <summary>
        /// Absolute URL including any query string; it stays null after the parameterless
        /// constructor alone, since only the typed constructor assigns it.
        /// </summary>
        public string Uri { get; private set; }

        /// <summary>
        /// Public field rather than property; it stays null for the default request type, which
        /// also skips query-string building.
        /// </summary>
        public HttpMethod Method;
        /// <summary>
        /// Set only for Authorization, RefreshAccessToken and AddProductToCart; null for all other
        /// types, including the POST that creates a cart.
        /// </summary>
        public HttpContent Content { get; private set; }
        public RequestType Type;

        private readonly string ShopServerUrl = "";
        private readonly string ShopSiteId = "";
        private string ClientId = "";

        /// <summary>
        /// Query parameters for GET requests, appended in insertion order as key=value pairs
        /// without escaping, so any value needing it must be escaped before Add.
        /// </summary>
        private readonly Dictionary<string, string> UriParameter;

        #endregion

        #region SAP Commerce OCC Request Definitions

        private const string CLIENT_SECRET = "<CLIENT_SECRET>";

        /// <summary>
        /// Serves both as the grant_type value and as the form field name and dictionary key for
        /// the password.
        /// </summary>
        private const string GRANT_TYPE_PASSWORD = "password";
        /// <summary>
        /// Also both the grant_type value and the form field name for the token, though the token
        /// is read from the dictionary under refreshtoken, without the underscore.
        /// </summary>
        private const string GRANT_TYPE_REFRESHTOKEN = "refresh_token";
        private const string AUTH_URL = "https://{0}/authorizationserver/oauth/token";

        /// <summary>
        /// Placeholders throughout: {0} host, {1} site id, then user, cart and entry ids in path
        /// order.
        /// </summary>
        private const string USERS = "https://{0}/webservices/v2/{1}/users/{2}";
        private const string USERS_ADDRESSES = "https://{0}/webservices/v2/{1}/users/{2}/addresses";
        private const string USERS_CARTS = "https://{0}/webservices/v2/{1}/users/{2}/carts";
        private const string USERS_CARTS_CARTID = "https://{0}/webservices/v2/{1}/users/{2}/carts/{3}";
        private const string USERS_CARTS_ADDRESSES = "https://{0}/webservices/v2/{1}/users/{2}/carts/{3}/addresses";
        private const string USERS_CARTS_ENTRIES = "https://{0}/webservices/v2/{1}/users/{2}/carts/{3}/entries";
        private const string USERS_CARTS_ENTRY = "https://{0}/webservices/v2/{1}/users/{2}/carts/{3}/entries/{4}";

        private const string USERS_ORDERS = "https://{0}/webservices/v2/{1}/users/{2}/orders";
        private const string USERS_ORDERS_ORDERID = "https://{0}/webservices/v2/{1}/users/{2}/orders/{3}";

        private const string GET_COSTCENTERS = "https://{0}/webservices/v2/{1}/costcenters";
        private const string GET_COSTCENTER = "https://{0}/webservices/v2/{1}/costcenters/{2}";

        private const string PRODUCTS_SEARCH = "https://{0}/webservices/v2/{1}/products/search";
        private const string PRODUCTS_DETAIL = "https://{0}/webservices/v2/{1}/products/{2}";
        private const string PRODUCTS_STOCK = "https://{0}/webservices/v2/{1}/products/{2}/stock";

        #endregion

        /// <summary>
        /// Gives a bare instance host, site id and client id, but no URL or method.
        /// </summary>
        public ShopServiceRequest()
        {
            ClientId = Properties.Settings.Default.ShopClientId;
            ShopServerUrl = Properties.Settings.Default.ShopServerUrlRelease;
            ShopSiteId = Properties.Settings.Default.ShopSiteId;
            UriParameter = new Dictionary<string, string>();
        }
        /// <summary>
        /// this() runs first, so ClientId, ShopServerUrl and ShopSiteId are loaded from settings
        /// before the switch formats them into Uri. Each type reads its own keys from parameters,
        /// and a missing key throws KeyNotFoundException. GetCurrentUser and GetCostCenters read
        /// none and also accept null.
        /// </summary>
        public ShopServiceRequest(RequestType type, Dictionary<string, string> parameters) : this()
        {
            Type = type;

            switch (Type)
            {
                // Password grant: reads the username and password keys and posts them form-encoded
                // together with the client id and secret.
                case RequestType.Authorization:
                    Uri = string.Format(AUTH_URL, ShopServerUrl);
                    Method = HttpMethod.Post;

                    Content = new FormUrlEncodedContent(new Dictionary<string, string>
                    {
                        { "client_id", ClientId },
                        { "client_secret", CLIENT_SECRET },
                        { "grant_type", GRANT_TYPE_PASSWORD },
                        { "username", parameters["username"] },
                        { GRANT_TYPE_PASSWORD, parameters[GRANT_TYPE_PASSWORD] }
                    });

                    break;

                case RequestType.RefreshAccessToken:
                    Uri = string.Format(AUTH_URL, ShopServerUrl);
                    Method = HttpMethod.Post;

                    Content = new FormUrlEncodedContent(new Dictionary<string, string>
                    {
                        { "client_id", ClientId },
                        { "client_secret", CLIENT_SECRET },
                        { "grant_type", GRANT_TYPE_REFRESHTOKEN },
                        { GRANT_TYPE_REFRESHTOKEN, parameters["refreshtoken"] }
                    });

                    break;

                // Uses the literal user segment current instead of a name from the dictionary, and
                // limits the returned fields through the query string.
                case RequestType.GetCurrentUser:
                    Uri = string.Format(USERS, ShopServerUrl, ShopSiteId, "current");
                    Method = HttpMethod.Get;
                    UriParameter.Add("fields", "uid,name,lastName,firstName,language");
                    break;

                case RequestType.GetCustomerCarts:
                    Uri = string.Format(USERS_CARTS, ShopServerUrl, ShopSiteId, parameters["username"]);
                    Method = HttpMethod.Get;
                    break;

                case RequestType.GetCustomerCurrentCart:
                    // Only the user comes from the dictionary; username user42 gives
                    // .../users/user42/carts/current.
                    Uri = string.Format(USERS_CARTS_CARTID, ShopServerUrl, ShopSiteId, parameters["username"], "current");
                    Method = HttpMethod.Get;
                    break;

                case RequestType.CreateUserCart:
                    Uri = string.Format(USERS_CARTS, ShopServerUrl, ShopSiteId, parameters["username"]);
                    Method = HttpMethod.Post;
                    break;

                // Needs username, cartid, productid, quantity and costcenter; the body's JSON
                // field names come from OrderEntry and Product as Newtonsoft.Json serializes them.
                case RequestType.AddProductToCart:
                    Uri = string.Format(USERS_CARTS_ENTRIES, ShopServerUrl, ShopSiteId, parameters["username"], parameters["cartid"]);
                    Method = HttpMethod.Post;

                    var entry = new OrderEntry();
                    var prod = new Product { Code = parameters["productid"] };

                    // Convert.ToInt32 throws FormatException for non-numeric text such as 2x and
                    // turns a null value into 0.
                    entry.Quantity = Convert.ToInt32(parameters["quantity"]);
                    entry.Product = prod;
                    entry.CostCenterCode = parameters["costcenter"];

                    string json;
                    json = JsonConvert.SerializeObject(entry);

                    this.Content = new StringContent(json, Encoding.UTF8, "application/json");
                    break;

                case RequestType.DeleteProductFromCart:
                    Uri = string.Format(USERS_CARTS_ENTRY, ShopServerUrl, ShopSiteId, parameters["username"], parameters["cartid"], parameters["entryid"]);
                    Method = HttpMethod.Delete;
                    break;

                case RequestType.GetProduct:
                    Uri = string.Format(PRODUCTS_DETAIL, ShopServerUrl, ShopSiteId, parameters["productid"]);
                    Method = HttpMethod.Get;
                    UriParameter.Add("fields", "availableForPickup,baseProduct,code,name,purchasable,stock,price,minOrderQuantity,url");
                    break;

                // The search text is escaped here because the query-string assembly below appends
                // values verbatim; drill bits becomes query=drill%20bits.
                case RequestType.SearchProducts:
                    Uri = string.Format(PRODUCTS_SEARCH, ShopServerUrl, ShopSiteId);
                    Method = HttpMethod.Get;
                    UriParameter.Add("query", System.Uri.EscapeDataString(parameters["query"]));
                    break;

                case RequestType.GetProductStock:
                    Uri = string.Format(PRODUCTS_STOCK, ShopServerUrl, ShopSiteId, parameters["productid"]);
                    Method = HttpMethod.Get;
                    break;

                case RequestType.GetCostCenters:
                    Uri = string.Format(GET_COSTCENTERS, ShopServerUrl, ShopSiteId);
                    Method = HttpMethod.Get;
                    break;

                case RequestType.GetCostCenter:
                    Uri = string.Format(GET_COSTCENTER, ShopServerUrl, ShopSiteId, parameters["costcenter"]);
                    Method = HttpMethod.Get;
                    break;

                // Reached only by a cast value outside the enum; Method stays null, so the query
                // block below is skipped.
                default:
                    Uri = "";
                    break;
            }

            // HttpMethod overloads ==, so this compares by method; POST and DELETE requests never
            // get a query string.
            if (Method == HttpMethod.Get)
            {
                if (UriParameter.Count > 0)
                {
                    // The empty accumulator marks the first pair: it gets ? and each later pair
                    // gets &, so GetProduct yields
                    // .../products/{id}?fields=availableForPickup,...,url.
                    string u = string.Empty;
                    foreach (var p in UriParameter)
                    {
                        if (string.IsNullOrEmpty(u))
                        {
                            u += "?";
                        }
                        else
                        {
                            u += "&";
                        }
                        u += String.Format("{0}={1}", p.Key, p.Value);
                    }
                    Uri += u;
                }
            }
        }
    }
}
