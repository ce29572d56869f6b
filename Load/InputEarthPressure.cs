/*
 * Adds a private Location string to a line load; setLoad sets it, but it cannot be read from
 * outside the class.
 */
namespace Melvavo.pritaro.Load
{
    public class InputEarthPressure : InputLineLoad
    {
        public InputEarthPressure()
        {
        }
        public InputEarthPressure(string id, string reference, string label, LoadTyp loadTyp, string location, double size, double sizeEnd, string pos, string length, Source group = Source.first)
        {
            setLoad(id, reference, label, loadTyp, location, size, sizeEnd, pos, length, group);
        }
        string Location { get; set; }

        /// <summary>
        /// Sets identity and start size through the concentrated-load setup, then sets Location,
        /// SizeEnd and Length; the default Influence of false is used, so Influence always ends
        /// false here.
        /// </summary>
        public void setLoad(string id, string reference, string label, LoadTyp loadTyp, string location, double size, double sizeEnd, string pos, string length, Source group = Source.first)
        {
            setLoad(id, reference, label, loadTyp, size, pos, group);
            setLoad(reference, location, size, sizeEnd, pos, length);
        }

        public void setLoad(string reference, string location, double size, double sizeEnd, string pos, string length)
        {
            Location = location;
            setLoad(reference, size, sizeEnd, pos, length);
        }
    }
}
