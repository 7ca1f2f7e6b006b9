/*
 * Creates a custom-shaped frame by wrapping the given parameter object in a new AnyFrame.
 */
namespace Assets.Scripts.Comm
{
    public class AnyFrameFactory
    {
        public static FrameBase CreateCustom(AnyFrameParameter anyFrameParameter)
        {
            return new AnyFrame(anyFrameParameter);
        }
    }
}
