// SoloFields.cs imports this namespace and uses nothing from it; no library of the suite holds it.
namespace iQ4Campus.IQLib
{
}
