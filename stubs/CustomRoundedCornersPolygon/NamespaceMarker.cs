// Stand-in for the CustomRoundedCornersPolygon library (a WPF rounded-corner polygon shape).
// WheelOfFortune's wheel control imports its namespace and uses nothing from it.
namespace CustomRoundedCornersPolygon
{
  internal static class NamespaceMarker { }
}
