using System;

namespace MelveLin.DB
{
    /// <summary>
    /// Абонент (организация) в том виде, в каком его видит каркас АРМ.
    /// </summary>
    public interface IGenericArmAbonent
    {
        int Id { get; }
    }

    /// <summary>
    /// Блокировка документа пользователем (многопользовательский режим).
    /// </summary>
    public interface IGenericDocBlocking
    {
        int docId { get; set; }
        int userId { get; set; }
        String userLogin { get; set; }
        String userName { get; set; }
        DateTime time { get; set; }
        String operation { get; set; }
    }

    /// <summary>
    /// Сведения о блокировке документа, прочитанные из таблицы DOC_BLOCKINGS.
    /// </summary>
    public class GenericDocBlocking : IGenericDocBlocking
    {
        public int docId { get; set; }
        public int userId { get; set; }
        public String userLogin { get; set; }
        public String userName { get; set; }
        public DateTime time { get; set; }
        public String operation { get; set; }
    }
}
