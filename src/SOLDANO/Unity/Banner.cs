using UnityEngine;

namespace SOLDANO.Unity {
    /// <summary>
    /// Only added as a component by SOLDANO.Init. Nothing calls it.
    /// </summary>
    public class Banner : MonoBehaviour {
    }
}
