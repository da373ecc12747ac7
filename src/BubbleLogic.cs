/*
 * Adds nothing to PlayObjectBaseLogic; GetIsBoost keeps returning false.
 */
namespace BlockBlastTwo
{
    public class BubbleLogic : PlayObjectBaseLogic
    {
    }
}
