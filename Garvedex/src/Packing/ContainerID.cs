/*
 * Identifies a packing container; None is zero and therefore the default.
 */
namespace Garvedex.Packing
{
    public enum ContainerID
    {
        None,
        SchoolBag,
        PurseBag
    }
}
