// Stand-in for the host's side of the plug-in interface; the host itself is not rebuilt.
namespace LPlugin
{
    public class LogoPluginHost : ILogoPluginHost
    {
        public virtual string GetConfig(string request)
        {
            return "";
        }

        public virtual string ExecuteAction(string request)
        {
            return "";
        }
    }
}
