// Stand-in for Unity's inspector and serialization attributes (engine not available here).
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { public int order { get; set; } }
    /// <summary>
    /// These constructors drop their argument, whereas Unity stores it in header, height and
    /// tooltip fields.
    /// </summary>
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
}
