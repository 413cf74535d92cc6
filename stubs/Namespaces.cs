// Stand-in for the game program that loads the scripts in src/: the namespaces that the scripts
// import and use nothing of. They exist so that those using lines compile.
namespace UnityEngine { }
namespace UnityEngine.Serialization { }
namespace TMPro { }
namespace SimpleJSON { }
namespace EcoScript.Util { }
namespace Ecosim.Book { }
namespace Ecosim.Nodegraph { }
namespace Ecosim.UI.InGame { }
namespace Ecosim.SceneData.Audio { }
namespace Ecosim.SceneData.CellData { }
namespace Ecosim.SceneData.Procedure { }
namespace Ecosim.SceneData.Shipping { }
namespace Ecosim.SceneData.Sky { }
namespace Ecosim.SceneData.Story { }
namespace Ecosim.SceneData.Variable { }
namespace Ecosim.SceneData.VariableData { }
namespace Ecosim.SceneData.VariableModification { }
namespace Ecosim.SceneData.Video { }
