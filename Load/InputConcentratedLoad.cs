/*
 * Describes a load of one magnitude with a Pos string and a Reference string, built on InputForce.
 * The full setLoad runs the InputForce setup first, which sets Name, and only then the placement
 * step, because the placement step derives Variations from Name; in the other order Variations
 * would reflect the previous or default category.
 */
namespace Melvavo.pritaro.Load
{
    public class InputConcentratedLoad : InputForce
    {
        public InputConcentratedLoad()
        {
        }

        public InputConcentratedLoad(string id, string reference, string label, LoadTyp loadTyp, double size, string pos, Source group = Source.first, bool influence = false)
        {
            setLoad(id, reference, label, loadTyp, size, pos, group, influence);
        }

        public string Pos { get; set; }
        public string Reference { get; set; }
        public bool Variations { get; set; }
        public bool Influence { get; set; }

        public void setLoad(string id, string reference, string label, LoadTyp loadTyp, double size, string pos, Source group = Source.first, bool influence = false)
        {
            setLoad(id, label, loadTyp, size, 0, group);
            setLoad(reference, size, pos, influence);
        }

        /// <summary>
        /// Recomputes Variations from the current Name and stores size as SizeX with SizeY 0, which
        /// also resets Angle to π/2 through InputForce.
        /// </summary>
        public void setLoad(string reference, double size, string pos, bool influence = false)
        {
            Pos = pos;
            Reference = reference;
            Influence = influence;
            Variations = getvariations(Name);
            setLoad(size, 0);
        }
        /// <summary>
        /// True unless the category is selfweight, permanent, wind or accidental; for example snow
        /// or B gives true, wind gives false.
        /// </summary>
        public bool getvariations(LoadTyp loadType)
        {
            bool variations = true;
            if (loadType == LoadTyp.selfweight | loadType == LoadTyp.permanent | loadType == LoadTyp.wind | loadType == LoadTyp.accidental)
            {
                variations = false;
            }
            return variations;
        }

    }
}
