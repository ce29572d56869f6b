/*
 * Stores two magnitudes, SizeX and SizeY, together with an Angle, on top of the identity kept by
 * InputLoad.
 */
using System;

namespace Melvavo.pritaro.Load
{
    public class InputForce : InputLoad
    {
        public InputForce()
        {
        }
        public InputForce(string id, string label, LoadTyp loadTyp, double sizeX, double sizeY, Source group = Source.first)
        {
            setLoad(id, label, loadTyp, sizeX, sizeY, group);
        }
        public double SizeX { get; set; }
        public double SizeY { get; set; }
        public double Angle { get; set; }

        public void setLoad(string id, string label, LoadTyp loadTyp, double sizeX, double sizeY, Source group = Source.first)
        {
            setLoad(id, label, loadTyp, group);
            setLoad(sizeX, sizeY);
        }

        /// <summary>
        /// Every call sets Angle to π/2, about 1.5708, so any Angle assigned earlier is overwritten
        /// whenever sizes are set, including by the derived load classes.
        /// </summary>
        public void setLoad(double sizeX, double sizeY)
        {
            SizeX = sizeX;
            SizeY = sizeY;
            Angle = Math.PI / 2;
        }
    }
}
