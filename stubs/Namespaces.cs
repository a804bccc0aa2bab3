// Stand-in for namespaces the game's files import but use nothing from (the Facebook SDK and its
// example, UGUI extensions, the maker's App framework): each holds one empty internal marker so
// that the namespace exists and the imports resolve.
namespace Facebook.Unity { class Marker { } }
namespace Facebook.Unity.Example { class Marker { } }
namespace UnityEngine.UI.Extensions { class Marker { } }
namespace App { class Marker { } }
