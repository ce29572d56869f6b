/*
 * Defines the load categories and grouping values, and the base class that each load class here
 * extends with identity data. setLoad stores the category in Name and derives Typ from it through
 * getActionTyp; Typ is computed only there, so assigning Name directly leaves Typ unchanged.
 */
namespace Melvavo.pritaro.Load
{
    public enum Source
    {
        first = 0,
        second = 1,
    }
    enum Region
    {
        local=0,
        @global=1
    }
    public enum ActionTyp
    {
        G,
        P,
        Q,
        H,
        A,
        I,
        S,
        So,
        W,
    }
    public enum LoadTyp
    {
        selfweight,
        permanent,
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        snow,
        snowOverhanging,
        wind,
        accidental,
    }
    public class InputLoad
    {
        /// <summary>
        /// Defaults to permanent, which agrees with the default Typ of G, the first ActionTyp
        /// member.
        /// </summary>
        public LoadTyp Name { get; set; } = LoadTyp.permanent;
        public InputLoad()
        {
        }
        public InputLoad(string id, string label, LoadTyp loadTyp, Source group = Source.first)
        {
            setLoad(id, label, loadTyp, group);
        }
        public string Id { get; set; }
        public string Label { get; set; }
        public ActionTyp Typ { get; set; }
        public Source Group { get; set; }

        public void setLoad(string id, string label, LoadTyp loadTyp, Source group = Source.first)
        {
            Id = id;
            Label = label;
            Name = loadTyp;
            Typ = getActionTyp(loadTyp);
            Group = group;
        }

        /// <summary>
        /// Maps selfweight and permanent to G, accidental to A, and every other category to Q; for
        /// example snow and wind both give Q. P, H, I, S, So and W are never produced here.
        /// </summary>
        public ActionTyp getActionTyp(LoadTyp loadType)
        {
            ActionTyp actionType = ActionTyp.Q;
            if (loadType == LoadTyp.selfweight | loadType == LoadTyp.permanent)
            {
                actionType = ActionTyp.G;
            }
            else if (loadType == LoadTyp.accidental)
            {
                actionType = ActionTyp.A;
            }
            return actionType;
        }
    }
}
