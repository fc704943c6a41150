/*
 * A point in viewport fractions that AppGuide.Show serializes to JSON with the keys x and y.
 */
namespace SOLDANO.Unity {
    public class LFPoint {
        public float x { get; set; }
        public float y { get; set; }

        public LFPoint(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }
}
