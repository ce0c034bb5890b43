/*
 * Returns a zone's influence value for any world position.
 */
using UnityEngine;

namespace Garvedex
{
    public interface IInfluenceZone
    {
        float GetInfluenceForPosition(Vector3 position);
    }
}
