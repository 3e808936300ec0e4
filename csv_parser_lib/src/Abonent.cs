/*
 * Holds one Inn string, which stays null after the empty constructor.
 */
namespace csv_parser_lib
{
    public class Abonent
    {
        public string Inn { get; set; }
        public Abonent()
        {

        }
    }//class
}
