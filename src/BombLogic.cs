/*
 * Subclass of PlayObjectBaseLogic whose GetIsBoost returns true.
 */
namespace BlockBlastTwo
{
    public class BombLogic : PlayObjectBaseLogic
    {
        public override bool GetIsBoost()
        {
            return true;
        }
    }
}
