/*
 * Subclass of PlayObjectBaseLogic that reports itself a boost through GetIsBoost.
 */
namespace BlockBlastTwo
{
    public class ColorDestroyLogic : PlayObjectBaseLogic
    {
        public override bool GetIsBoost()
        {
            return true;
        }
    }
}
