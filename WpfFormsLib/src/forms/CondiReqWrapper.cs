using WpfFormsLib.classes.nabivalka.panelext;

namespace WpfFormsLib.forms {
    public class CondiReqWrapper {

        public ICondiReq condiReq;
        public CondiReqType codeType;
        public CondiReqWrapper(ICondiReq condiReq1, bool js) {
            condiReq = condiReq1;
            // Any value other than js counts as a C# (sharp) condition.
            codeType = js ? CondiReqType.js : CondiReqType.sharp;
        }
    }
}
