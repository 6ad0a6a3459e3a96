/*
 * Builds engine object names that cannot collide by appending a fresh GUID to a fixed prefix and
 * an optional name.
 */
using System;


namespace torsaNix.Helpers
{
  class ObjectName
  {
    public static String Unique()
    {
      return String.Format("QX.{0}", Guid.NewGuid().ToString());
    }

    public static String Unique(String name)
    {
      return String.Format("QX.{0}.{1}", name, Guid.NewGuid().ToString());
    }
  }
}
