/*
 * Consumable whose bite and consume hooks are empty, so only the base-class step counting runs.
 */
namespace Garvedex
{
    public class AbilityConsumable : Consumable
    {
        protected override void ConsumeInternal()
        {
        }

        protected override void BiteInternal()
        {
        }
    }
}
