/*
 * Implements IFunc by returning the fixed string "r1" for any input.
 */
using CommonLib.util.eval;

namespace WpfFormsLib.classes.editor {

  public class round : IFunc {
    public object getVal(object o) {
      return "r1";
    }
  }
}
