// Namespaces the editor's files import (using) while nothing of them is used; declared empty so the
// usings resolve.
namespace SlideEditor { }
namespace QData { }
namespace QFeatures { }
namespace iQTools.Library { }
namespace IQPlugins { }
namespace IQ.Controls { }
namespace Edanmo.OleStorage { }
namespace DevComponents.DotNetBar.SuperGrid { }
namespace DevComponents.DotNetBar.Rendering { }
namespace DevComponents.DotNetBar.Ribbon { }
namespace DevAge.Drawing.Gradients { }
namespace VisioForge.Types.OutputFormat { }
