namespace LorroTia.EvriVia.Services.WCF.Params
{
    /// <summary>
    /// The name of a client endpoint in the application's configuration and the user name and
    /// password sent with each call (none when null).
    /// </summary>
    public class EndpointAndAuthConnectionParam
    {
        public string EndpointConfiguration { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
