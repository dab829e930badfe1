namespace ArpRest.LogoApp.Enums
{
    /// <summary>
    /// The host's REST service that the plugin talks to; it picks the REST version and the theme
    /// defaults.
    /// </summary>
    public enum RestServiceType
    {
        LogoObjectsRestService,
        NetOpenXRestService
    }
}
