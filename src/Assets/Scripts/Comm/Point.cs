/*
 * Holds a plain pair of double X and Y coordinates in public fields.
 */
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 测试使用Point类
    /// </summary>
    public class Point
    {
        public double X;
        public double Y;

        public Point(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
