/*
 * Extends the concentrated load with a second position string PosY and two extents, Length for x
 * and LengthY for y, while the x position stays in the inherited Pos.
 */
namespace Melvavo.pritaro.Load
{
    public class InputDistributedLoad : InputConcentratedLoad
    {
        public InputDistributedLoad()
        {
        }
        public InputDistributedLoad(string id, string reference, string label, LoadTyp loadTyp, double size, string posX, string posY, double lengthX, double lengthY, Source group = Source.first)
        {
            setLoad(id, reference, label, loadTyp, size, posX, posY, lengthX, lengthY, group);
        }
        public double Length { get; set; }
        public string PosY { get; set; }
        public double LengthY { get; set; }

        /// <summary>
        /// Goes through the concentrated setup with posX stored as Pos and Influence left false,
        /// then adds the extents and PosY.
        /// </summary>
        public void setLoad(string id, string reference, string label, LoadTyp loadTyp, double size, string posX, string posY, double lengthX, double lengthY, Source group = Source.first)
        {
            setLoad(id, reference, label, loadTyp, size, posX, group);
            Length = lengthX;
            LengthY = lengthY;
            PosY = posY;
        }
        /// <summary>
        /// Leaves the identity untouched; the inner call resets Influence to false and recomputes
        /// Variations from the current Name.
        /// </summary>
        public void setLoad(string reference, double size, string posX, string posY, double lengthX, double lengthY)
        {
            setLoad(reference, size, posX);
            Length = lengthX;
            LengthY = lengthY;
            PosY = posY;
        }
    }
}
