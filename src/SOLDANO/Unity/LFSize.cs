/*
 * Width and height that AppGuide.GetSize reads from native JSON as viewport fractions.
 */
namespace SOLDANO.Unity {
    public class LFSize{
        public float width { get; set; }
        public float height { get; set; }
    }
}
