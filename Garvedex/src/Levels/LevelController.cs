using UnityEngine;

namespace Garvedex.Levels
{
    /// <summary>
    /// The root of a loaded level.
    /// </summary>
    public class LevelController : MonoBehaviour
    {
        public int PlayerCount { get; set; }
    }
}
