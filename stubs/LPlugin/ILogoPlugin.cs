// Stand-in for the host's plug-in interface assembly (LPlugin.dll), which no registry serves.
// It holds only the members that ArpRest implements and calls.
namespace LPlugin
{
    /// <summary>
    /// What the host calls on a plug-in it has created.
    /// </summary>
    public interface ILogoPlugin
    {
        string OnEvent(string request);
        string ExecuteAction(string request);
        string GetApiKey(string request);
        string GetConfig(string request);
        string GetDescription();
        string GetExtension(string request);
        int GetVersion();
        string GetWidgets();
        void SetHost(LogoPluginHost host);
        string ShowWidget(string request);
    }

    /// <summary>
    /// What a plug-in calls on the host: both take and answer JSON text.
    /// </summary>
    public interface ILogoPluginHost
    {
        string GetConfig(string request);
        string ExecuteAction(string request);
    }
}
