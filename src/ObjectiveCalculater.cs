/*
 * One level objective by type and colour; IsCompleted holds once CurrentCount reaches or passes
 * TargetCount.
 */
namespace BlockBlastTwo
{
    public class ObjectiveCalculater
    {
        public PlayObjectBaseLogic.PlayObjectType MainType;
        public PlayObjectBaseLogic.PlayObjectColor SubType;
        public int TargetCount;
        public int CurrentCount;

        public bool IsCompleted()
        {
            return CurrentCount >= TargetCount;
        }
    }
}
