/*
 * Pairs an object's main type with its colour, the sub type.
 */
namespace BlockBlastTwo
{
    public class MainAndSub
    {
        public PlayObjectBaseLogic.PlayObjectType Main;
        public PlayObjectBaseLogic.PlayObjectColor Sub;
    }
}
