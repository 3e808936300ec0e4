/*
 * Pairs a condition-bearing element with its formula text and a code type that defaults to normal;
 * ToString prints all three on one line.
 */
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.panelext
{
    public class CheckKeeper
    {
       public  ICondiReq CondiReq { get; set; }
       public string formula { get; set; } 
       public override string ToString()
       {
           string s =  string.Format("{0}, type={1}, formula={2}", CondiReq , codeType.ToString() , formula   ) ; 
           return s;
       }
       public CodeType codeType { get; set; } = CodeType.normal;
    }
}
