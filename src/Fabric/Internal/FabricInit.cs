using UnityEngine;

namespace Fabric.Internal
{
    /// <summary>
    /// The FabricInit class is an empty wrapper MonoBehavior that does nothing.  The
    /// reason that we need it at all is because Fabric.dll cannot be a MonoBehavior.
    /// There are Unity build bugs that make that very difficult (if not impossible)
    /// to do.  The fix is to have this empty wrapper class which is defined in another
    /// DLL, to allow for the scene object to be present and then call the code in
    /// Fabric.dll.
    /// </summary>
    public class FabricInit : MonoBehaviour { }
}
