// Stands in for parts of the sensor SDK that the app imports but calls nothing from; each class only makes its namespace exist.

namespace DelsysAPI
{
    public static class ApiInfo
    {
        public static string Version
        {
            get { return typeof(ApiInfo).Assembly.GetName().Version?.ToString() ?? "0.0"; }
        }
    }
}

namespace DelsysAPI.Scripting.Lua
{
    public static class LuaNamespace
    {
    }
}

namespace DelsysAPI.ExportTypes
{
    public static class ExportTypesNamespace
    {
    }
}

namespace DelsysAPI.Configurations.EmgDc
{
    public static class EmgDcNamespace
    {
    }
}

namespace DelsysAPI.AnalogDevices
{
    public static class AnalogDevicesNamespace
    {
    }
}

namespace DelsysAPI.AnalogData
{
    public static class AnalogDataNamespace
    {
    }
}
