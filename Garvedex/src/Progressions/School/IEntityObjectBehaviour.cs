/*
 * Gives access to an implementer's associated EntityObject through a read-only property.
 */
using Garvedex.Entities;

namespace Garvedex.Progressions.School
{
    public interface IEntityObjectBehaviour
    {
        public EntityObject EntityObject { get; }
    }
}
