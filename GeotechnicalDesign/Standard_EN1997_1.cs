/*
 * Reports the name "EN 1997-1" and a fixed date for this Standard. Load ignores its input,
 * UtilisationFactor returns false with 0.0, and Result returns false with a null output for every
 * id.
 */
using System;
using Import=Melvavo.pritaro.GeotechnicalDesign.Import;
using Export=Melvavo.pritaro.GeotechnicalDesign.Export;

namespace Melvavo.pritaro.GeotechnicalDesign;

internal class Standard_EN1997_1 : Standard
{
    internal override string Name()
    {
        return "EN 1997-1";
    }

    internal override DateTime Date()
    {
        return new DateTime(2014, 11, 15);
    }

    internal override void Load(Import.VerificationIn data)
    {
    }

    internal override bool UtilisationFactor(out double utilisationFactor, string id)
    {
        utilisationFactor = 0.0;
        return false;
    }

    internal override bool Result(out Export.VerificationOut vOut, string id)
    {
        vOut = null;
        return false;
    }
}
