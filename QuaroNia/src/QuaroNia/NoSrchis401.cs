namespace QuaroNia
{
    public class NoSrchis401 : WpfFormsLib.forms.generic_nbo
    {
        //это ресурсный класс, доступные по умолчанию для перекрытия 
        protected override string getFilePrefix()
        {
            return "NO_SRCHIS";
        }

        protected override string getVersForm()
        {
            return "4.01";
        }
        //начало
        public override void beginInfo(System.Xml.XmlTextWriter w)
        {
            
            // ИдОтпр gets a start immediately followed by an end, so nothing is written between
            // them, unlike Документ below.
            start(w, "ИдОтпр");
            end(w);

            // Документ is left open when beginInfo returns. The single end call in endInfo is what
            // pairs with it, so anything written between the two calls nests inside it.
            start(w, "Документ");

            writeAttrFoundedById(w, "ДатаДок1");
           

           processAtribsOnlyFirstPanelById("атрибы дока", w);

           writeExtraDocAtribs(w);

           writeSvNp(w);

           
           start(w, "ОписПерСвед");
           end(w);

           start(w, "СодПерСвед");
           end(w);
       }

        public override void endInfo(System.Xml.XmlTextWriter w)
        {
            end(w);
        }

        protected override string getRefContentPeriods()
        {
            // Two period codes, each on its own CRLF-separated line and followed by its
            // description.
            return "34 – год\r\n50 - последний налоговый период при реорганизации (ликвидации) организации";
        }

    }
}
