using System.Reflection;

// The editor's version is stamped into every quiz it saves (StoreMetaData.ProductVersion); Quiz Show
// plays quizzes of version 3 and older the old way.
[assembly: AssemblyTitle("IQ")]
[assembly: AssemblyProduct("iQ Studio")]
[assembly: AssemblyVersion("4.0.0.0")]
