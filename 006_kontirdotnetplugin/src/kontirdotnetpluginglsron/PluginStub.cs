/*
 * Declares one public class with no members, so it holds no state or behavior.
 */
namespace kontirdotnetpluginglsron
{
    public class PluginStub
    {
    }
}
