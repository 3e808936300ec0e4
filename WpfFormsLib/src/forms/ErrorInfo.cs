/*
 * One failed rule check: rule id, rule name as text, and the location path that runOneRate fills.
 */
namespace WpfFormsLib.forms {
    public class ErrorInfo {
        public string id;
        public string text;
        public string path;
    }
}
