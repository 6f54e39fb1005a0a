// Stands in for the Unity engine: the engine namespaces that the code imports, with what it uses of them.
namespace UnityEngine.Device
{
    /// <summary>The device's view of Application; the code only names it.</summary>
    public static class Application
    {
    }
}

namespace UnityEngine.Assertions
{
    /// <summary>The engine's assertions; the code only imports their namespace.</summary>
    public static class Assert
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>The engine's UI base; the code only imports its namespace.</summary>
    public abstract class Graphic : Behaviour
    {
    }
}
