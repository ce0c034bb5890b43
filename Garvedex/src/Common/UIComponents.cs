using UnityEngine;

namespace Garvedex.Common
{
    /// <summary>
    /// A pooled instance; the pool that owns it reuses it instead of destroying it.
    /// </summary>
    public class PooledObject : MonoBehaviour
    {
    }

    /// <summary>
    /// A sprite drawn in code: a ring or an icon with a fill amount and a tint.
    /// </summary>
    public class ProceduralSprite : MonoBehaviour
    {
        public float Fill { get; set; } = 1f;
        public Color Color { get; set; } = Color.white;
    }

    public class BillboardRotation : MonoBehaviour
    {
    }

    public class TransformCopy : MonoBehaviour
    {
    }
}

namespace Garvedex
{
    /// <summary>
    /// Shows the button glyph of an action for the controller of one player.
    /// </summary>
    public class InputGlyphBase : MonoBehaviour
    {
        public Rewired.Player RewiredPlayer { get; private set; }

        public void SetPlayer(Rewired.Player rewiredPlayer)
        {
            RewiredPlayer = rewiredPlayer;
        }
    }
}
