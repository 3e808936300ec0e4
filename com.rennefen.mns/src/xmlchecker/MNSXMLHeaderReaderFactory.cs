/*
 * Chooses the header reader for an XML file from the upper-cased start of its file name, ignoring
 * the directory, and passes each reader the shared format cache. Prefixes are tested top to bottom
 * and the first match wins. The narrow prefixes must therefore stay above the broad UT_, SR_ and
 * ON_ catch-all, which is also why UT_UVKNRSD still gets the base reader. A name that matches
 * nothing gets the base reader too.
 */
using System;
using java.io;
using com.rennefen.mns.formatchecker;
using com.rennefen.mns.xmlchecker;
namespace com.rennefen.mns.xmlchecker
{
	public class MNSXMLHeaderReaderFactory
	{
		public static MNSXMLHeaderReader createHeaderReader(string filename, MNSFormatCache cache)
		{
			File file = new File(filename);
			// ToUpper makes the match case-insensitive, so on_sfakt_x.xml is routed the same as
			// ON_SFAKT_X.XML.
			string upperCase = file.getName().ToUpper();
			if (upperCase.StartsWith("ON_ZVLRPOK"))
			{
				return new TCZayavHeaderReader(cache);
			}
			if (upperCase.StartsWith("ON_OPDOCNO_"))
			{
				return new SFOpisHeaderReader(cache);
			}
			if (upperCase.StartsWith("ON_INSCHET_"))
			{
				return new INSCHETHeaderReader(cache);
			}
			if (upperCase.StartsWith("ON_SFAKT_") || upperCase.StartsWith("ON_KORSFAKT_") || upperCase.StartsWith("DP_") || upperCase.StartsWith("IU_"))
			{
				return new MNSXMLHeaderReaderNoPeriod(cache);
			}
			if (upperCase.StartsWith("ON_UVVOZTOV_") || upperCase.StartsWith("ON_UVVIOZTOV_") || upperCase.StartsWith("ON_UVVIOZTOV2_") || upperCase.StartsWith("ON_OTCHOPTOV_") || upperCase.StartsWith("ON_UVOSTTOV_"))
			{
				// This is the same reader as the catch-all below, but its searched tag names are
				// set to СведЮЛ and СведИП instead of its defaults.
				return new UT229HeaderReader(cache, "СведЮЛ", "СведИП");
			}
			if (upperCase.StartsWith("ON_SCHFDOPPOK_") || upperCase.StartsWith("ON_KORSCHFDOPPOK_") || upperCase.StartsWith("ON_NSCHFDOPPOK_") || upperCase.StartsWith("ON_NSCHFDOPPOKMARK_") || (upperCase.StartsWith("ON_NSCHFDOPPOKPROS_") || upperCase.StartsWith("ON_NKORSCHFDOPPOK_")))
			{
				return new KNDInfPokHeaderReader(cache);
			}
			if (upperCase.StartsWith("UT_POSTUCHIO_"))
			{
				return new UT_IZMSVIOHeaderReader(cache);
			}
			if (upperCase.StartsWith("UT_IZMSVIO_"))
			{
				return new UT_POSTUCHIOHeaderReader(cache);
			}
			if (upperCase.StartsWith("UT_UVKNRSD"))
			{
				return new MNSXMLHeaderReader(cache);
			}
			if (upperCase.StartsWith("VO_FVBG"))
			{
				return new BankGarantHeaderReader(cache);
			}
			if (upperCase.StartsWith("UT_") || upperCase.StartsWith("SR_") || upperCase.StartsWith("ON_") || upperCase.StartsWith("NO_PERZV_") || upperCase.StartsWith("KO_PERAVTUSTRRAS_"))
			{
				return new UT229HeaderReader(cache);
			}
			return new MNSXMLHeaderReader(cache);
		}

	}
}
