/*
 * Holds six double values, N, Vx, Vy, Mx, My and Mz, on top of the identity and load category kept
 * by InputLoad. The combined setLoad first fills the inherited identity, which also derives Typ
 * from the load category, and then stores the six values.
 */
namespace Melvavo.pritaro.Load
{
    public class InputActionEffect : InputLoad
    {
        public InputActionEffect()
        {
        }

        public InputActionEffect(string id, string label, LoadTyp loadTyp, double eN, double eVx, double eVy, double eMx, double eMy, double eMz, Source group = Source.first)
        {
            setLoad(id, label, loadTyp, eN, eVx, eVy, eMx, eMy, eMz, group);
        }
        public double N { get; set; }
        public double Vx { get; set; }
        public double Vy { get; set; }
        public double Mx { get; set; }
        public double My { get; set; }
        public double Mz { get; set; }

        public void setLoad(string id, string label, LoadTyp loadTyp, double eN, double eVx, double eVy, double eMx, double eMy, double eMz, Source group = Source.first)
        {
            setLoad(id, label, loadTyp, group);
            setLoad(eN, eVx, eVy, eMx, eMy, eMz);
        }

        /// <summary>
        /// Replaces only the six values; Id, Label, Name, Typ and Group keep what they had, so an
        /// already identified instance can be refilled with new values.
        /// </summary>
        public void setLoad(double eN, double eVx, double eVy, double eMx, double eMy, double eMz)
        {
            N = eN;
            Vx = eVx;
            Vy = eVy;
            Mx = eMx;
            My = eMy;
            Mz = eMz;
        }
    }
}
