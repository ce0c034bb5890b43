/*
 * Gives access to a PlayerInput instance through one read-only property.
 */
namespace Garvedex
{
    public interface IInputReferenceProvider
    {
        PlayerInput Input { get; }
    }
}
