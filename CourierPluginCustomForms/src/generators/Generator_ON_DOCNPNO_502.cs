/*
 * The same generator as Generator_ON_DOCNPNO under another name, with no behaviour of its own.
 */
using MelveLin.util;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using CourierPluginNalogPFR;

namespace CourierPluginCustomForms.generators
{
	public class Generator_ON_DOCNPNO_502 : Generator_ON_DOCNPNO
	{
		public Generator_ON_DOCNPNO_502( CourierExtDocForm form, CourierDocument document ) : base( form, document ) {}
	}
}
