/*
 * Adds nothing to PlayObjectBaseLogic, so GetIsBoost stays false here.
 */
namespace BlockBlastTwo
{
    public class NormalCubeLogic : PlayObjectBaseLogic
    {
    }
}
