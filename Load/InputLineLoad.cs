/*
 * Describes a load running from a start size in SizeX to an end size in SizeEnd over a Length kept
 * as text, on top of the concentrated load's placement. Length holds either a number as text or
 * the word infinite.
 */
using System;

namespace Melvavo.pritaro.Load
{
    public class InputLineLoad : InputConcentratedLoad
    {
        string length;
        public InputLineLoad()
        {
        }
        public InputLineLoad(string id, string reference, string label, LoadTyp loadTyp, double size, string pos, string length, Source group = Source.first, bool influence = false)
        {
            // Passes size twice, so the start and end sizes are equal.
            setLoad(id, reference, label, loadTyp, size, size, pos, length, group, influence);
        }
        public InputLineLoad(string id, string reference, string label, LoadTyp loadTyp, double size, double sizeEnd, string pos, string length, Source group = Source.first, bool influence = false)
        {
            setLoad(id, reference, label, loadTyp, size, sizeEnd, pos, length, group, influence);
        }
        public double SizeEnd { get; set; }
        public string Length
        {
            get
            {
                return length;
            }
            set {
                try
                {
                    if (value != "infinite")
                    {
                        Convert.ToDouble(value);
                    }
                        length = value;                    
                }
                catch
                {
                    length = "infinite";
                }              
            }
        }

        public void setLoad(string id, string reference, string label, LoadTyp loadTyp, double size, double sizeEnd, string pos, string length, Source group = Source.first, bool influence = false)
        {
            // Influence is passed as false here and applied by the following call, after SizeEnd
            // and Length are set.
            setLoad(id, reference, label, loadTyp, size, pos, group, false);
            setLoad(reference, size, sizeEnd, pos, length, influence);
        }

        /// <summary>
        /// Sets SizeEnd and Length before the inner call, which sets Pos, Reference, Variations and
        /// the start size SizeX; the inner call does not touch SizeEnd or Length.
        /// </summary>
        public void setLoad(string reference, double size, double sizeEnd, string pos, string length, bool influence = false)
        {
            SizeEnd = sizeEnd;
            Length = length;
            Influence = influence;
            setLoad(reference, size, pos, influence);
        }



    }
}
