/*
 * Plain data holder with two public double fields, Tdew and DTsuph.
 */
namespace clDeclare {
    public class cRefData {
        public double Tdew;
        public double DTsuph;
    }
}
