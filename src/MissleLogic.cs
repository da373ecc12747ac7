/*
 * Subclass of PlayObjectBaseLogic whose GetIsBoost returns true.
 */
namespace BlockBlastTwo
{
    public class MissleLogic : PlayObjectBaseLogic
    {
        public override bool GetIsBoost()
        {
            return true;
        }
    }
}
